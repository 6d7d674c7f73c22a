/*
 * Displays one digit by sending its Movie to the index given by that digit, either directly or
 * with a small hop.
 */
using System;
using UnityEngine;

using System.Collections;

[AddComponentMenu("DreamlandGame/ScoreChar")]
public class ScoreChar : MonoBehaviour
{
	public Movie movie;
	public String strChar;
	
	public Transform transformCache;
	public Vector3 startPos;
	public int value;
	
	public Renderer rendererCache;
	public Boolean charEnabled;
	
	public void Awake ()
	{
		useGUILayout = false;
		
		rendererCache = renderer;
	}
	
	public void Start ()
	{
		transformCache = transform;
		startPos = transformCache.localPosition;
		
		movie = GetComponent("Movie") as Movie;
		strChar = "0";
		
		enabled = false;
	}
	
	public void PrintChar (string str)
	{
		if (strChar == str)
			return;
		
		PrintChar(str, true);
	}
	
	public void PrintChar (string str, bool animated)
	{
		if (strChar == str)
			return;
		
		strChar = str;
		
		// str must parse as an integer, and the parsed value becomes the Movie index.
		int i = int.Parse(str);
		
		if (!animated)
			StartCoroutine( Print(i) );
		else
			StartCoroutine( PrintAnimated(i) );
	}
	
	IEnumerator Print (int i)
	{
		// value starts at 0 while strChar starts as "0", so both guards agree on the initial
		// digit.
		if (value == i)
			yield break;
		
		value = i;
		movie.GoTo(i);
	}
	
	IEnumerator PrintAnimated (int i)
	{
		if (value == i)
			yield break;
		
		value = i;
		
		// Hops 10 units up over 0.02 seconds, jumps to 10 below the start, swaps the digit, then
		// eases back to the start over 0.2 seconds, so the new digit rises into place.
		Tweener.MoveY(transformCache, startPos.y + 10, 0.02f, Curve.EXPO_IN).Start();
		yield return new WaitForSeconds(0.02f);
		
		Vector3 auxPos = transformCache.localPosition;
		auxPos.y = startPos.y - 10;
		transformCache.localPosition = auxPos;
		movie.GoTo(i);
		
		Tweener.MoveY(transformCache, startPos.y, 0.2f, Curve.EXPO_OUT).Start();
	}
}
