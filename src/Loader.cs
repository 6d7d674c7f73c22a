/*
 * Downloads an ad sheet image and sponsor data over HTTP with coroutines, and keeps the results in
 * static fields so that a later call skips a download already done. Both loaders run the shared
 * Load coroutine, which stores its request in the www field and waits until it finishes or times
 * out; the caller then reads that same field. LoadSponsorData can set useLocalSponsorImage, which
 * makes a later LoadAdSheets skip its request, so the order of the two calls changes what is
 * fetched.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
[AddComponentMenu("DreamlandGame/Loader")]
public class Loader : MonoBehaviour
{
	public static Texture adSheet;
	public static Texture sponsorImage;
	public static string sponsorWebview;
	public static int version;
	public static bool sponsorDataLoaded;
	public static bool useLocalSponsorImage;
	/// <summary>
	/// Holds the request most recently started by Load; the loaders read it once Load has finished.
	/// </summary>
	public WWW www;

	public void Awake()
	{
		useGUILayout = false;
		sponsorWebview = string.Empty;
	}

	public IEnumerator LoadAdSheets()
	{
		if(adSheet != null) yield break;
		if(useLocalSponsorImage)
		{
			if(Settings.debug) Debug.Log("[LOADER] using local adSheet");
			yield break;
		}
		var url = "http://ads.example/logoSheet/";
		url += "?level=" + Dreamland.GetStageIdentifier();
		url += "&uuid=" + SystemInfo.deviceUniqueIdentifier;
		url += "&device=" + Settings.device;
		url += "&os=" + WWW.EscapeURL(SystemInfo.operatingSystem);
		yield return StartCoroutine(Load(url,20));
		// Load can end on its timeout with the request still running, so give up here.
		if(!www.isDone) yield break;
		if(www.error != null) yield break;
		// The body must contain the text "PNG", as a PNG header does, before the texture is
		// accepted.
		if(www.text.IndexOf("PNG") == -1) yield break;
		if(www.texture != null) adSheet = www.texture;
		if(Settings.debug) Debug.Log("[LOADER] adSheet loaded");
	}

	public IEnumerator LoadSponsorData()
	{
		if(sponsorImage != null) yield break;
		var url = "http://ads.example/sponsor/";
		url += "?uuid=" + SystemInfo.deviceUniqueIdentifier;
		url += "&device=" + Settings.device;
		url += "&os=" + WWW.EscapeURL(SystemInfo.operatingSystem);
		yield return StartCoroutine(Load(url,10));
		if(!www.isDone) yield break;
		if(www.error != null) yield break;
		if(www.text == null) yield break;
		// A "<" means markup such as an HTML page came back instead of JSON, so parsing is
		// skipped.
		if(www.text.IndexOf("<") != -1) yield break;
		if(Settings.debug) Debug.Log(www.text);
		var json = JSONParse.JSONParse(www.text) as Hashtable;
		if(json == null) yield break;
		var sponsor = json["sponsor"] as Hashtable;
		var error = json["error"];
		if(error != null) yield break;
		if(sponsor == null) yield break;
		sponsorDataLoaded = true;
		sponsorWebview = sponsor["url"] as string;
		url = sponsor["image"] as string;
		version = RuntimeServices.UnboxInt32(json["version"]);
		// For example, version 1 with region "br" uses the local image and returns without
		// downloading.
		if(version == 1 && Settings.region == "br")
		{
			if(Settings.debug) Debug.Log("[LOADER] using local sponsor image");
			useLocalSponsorImage = true;
			yield break;
		}
		yield return StartCoroutine(Load(url,20));
		if(!www.isDone) yield break;
		if(www.error != null) yield break;
		if(www.text.IndexOf("PNG") == -1) yield break;
		if(www.texture != null) sponsorImage = www.texture;
	}

	/// <summary>
	/// The timeout is measured in real time, so a zero timeScale does not stall it; for example,
	/// with a start at 5.0 and seconds 20, the wait ends at 25.0 unless the request finishes first.
	/// </summary>
	public IEnumerator Load(string url, float seconds)
	{
		www = new WWW(url);
		if(Settings.debug) Debug.Log("[LOADER] LOADING: "+url);
		var startTime = Time.realtimeSinceStartup;
		var endTime = startTime + seconds;
		while(!(Time.realtimeSinceStartup >= endTime) && !www.isDone) yield return 0;
		if(!www.isDone && Settings.debug) Debug.Log("[LOADER] LOAD TIMEOUT: "+url);
		if(!String.IsNullOrEmpty(www.error) && Settings.debug) Debug.Log("[LOADER] LOAD ERROR: "+www.error);
		yield return 1;
	}
}
