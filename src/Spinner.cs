/*
 * Runs a rotating indicator that fades in on Show and fades out on Hide. It turns its object off
 * 0.2 seconds after Hide unless Show ran again in the meantime. It starts hidden.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Dreamland/Spinner")]
public class Spinner : MonoBehaviour
{
	public bool shown = false;
	
	public Transform transformCache;
	
	public virtual void Awake ()
	{
		useGUILayout = false;
		transformCache = transform;
	}
	
	public virtual void Start ()
	{
		GOTools.Hide(gameObject);
	}
	
	public virtual void Update ()
	{
		var eulerAngles = transformCache.eulerAngles;
		// Turns at 200 degrees per second.
		eulerAngles.z = transformCache.eulerAngles.z + 200 * Time.deltaTime;
		transformCache.eulerAngles = eulerAngles;
	}
	
	public virtual void Show ()
	{
		if ( shown ) return;
		shown = true;
		
		GOTools.Show(gameObject);
		// Snaps alpha to 0 first, so the fade always starts transparent.
		Tweener.AlphaTo(gameObject, 0, 0, Curve.LINEAR).Start();
		Tweener.AlphaTo(gameObject, 1, 0.2f, Curve.LINEAR).Start();
	}
	
	public virtual void Hide ()
	{
		if ( !shown ) return;
		shown = false;
		
		Tweener.AlphaTo(gameObject, 0, 0.2f, Curve.LINEAR).Start();
		StartCoroutine(HideComplete(0.2f));
	}
	
	private IEnumerator HideComplete ( float time )
	{
		yield return new WaitForSeconds(time);
		// Skips turning the object off if Show was called during the fade.
		if ( !shown ) GOTools.Hide(gameObject);
	}
}
