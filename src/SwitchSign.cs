/*
 * Pops a sign in and out by scaling it: Start deactivates it, Show resets its scale to 600×20 and
 * springs it to 200×100 over 0.7 seconds, and Hide squeezes it to 1000×0 before deactivating it.
 */
using System;
using UnityEngine;

[Serializable]
[AddComponentMenu("Dreamland/SwitchSign")]
public class SwitchSign : MonoBehaviour
{
	public Transform transformCache;
	public bool shown;

	public void Start()
	{
		useGUILayout = false;
		transformCache = transform;
		GOTools.Hide(gameObject);
	}

	public void Show()
	{
		if(shown) return;
		shown = true;
		GOTools.Show(gameObject);
		// The scale is reset on every Show, so the spring always starts from the same shape.
		transformCache.localScale = new Vector3(600,20,1);
		Tweener.ScaleTo(transformCache,new Vector3(200,100,1),0.7f,Curve.ELASTIC_OUT).Start();
	}

	public void Hide()
	{
		if(!shown) return;
		StartCoroutine(Hide(0.2f));
	}

	public System.Collections.IEnumerator Hide(float time)
	{
		// The coroutine overload is public, so it repeats the shown check for callers that start
		// it directly.
		if(!shown) yield break;
		shown = false;
		Tweener.ScaleTo(transformCache,new Vector3(1000,0,1),time,Curve.BACK_IN).Start();
		yield return new WaitForSeconds(time);
		// A Show during the wait keeps the sign up.
		if(!shown) GOTools.Hide(gameObject);
	}
}
