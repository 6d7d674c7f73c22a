/*
 * Runs a single loading overlay whose glow fades in and out while an image slides up into place,
 * then notifies whatever object is stored in receiver. Awake keeps the first instance, destroys
 * any later copy, and sets the glow transparent and the image 200 units below its rest position.
 * Show or ShowWithoutText fades the glow in and calls OnShowComplete. Hide must run as a
 * coroutine; it fades the glow out and calls OnHideComplete, which parks and hides the overlay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("Dreamland/Loading")]public class Loading : MonoBehaviour
{
	public static Loading instance;
	public Transform transformCache;
	public GameObject loadingGlow;
	public GameObject loadingImg;
	public Vector3 loadingImgPos;
	public GameObject receiver;
	public virtual void Awake()
	{
		// A second copy destroys itself before reaching the instance assignment, so the first
		// loaded overlay stays the singleton.
		if (instance != null)
		{
			Destroy(gameObject);
			return;
		}
		useGUILayout = false;
		transformCache = transform;
		loadingGlow = GameObject.Find("LoadingGlow");
		(Tweener.AlphaTo(loadingGlow,0,0,Curve.LINEAR)).Start(true);
		loadingImg = GameObject.Find("LoadingImg");
		// The position is captured before the offset is applied, so loadingImgPos is the rest
		// position every later move returns to.
		loadingImgPos = loadingImg.transform.localPosition;
		Vector3 position = loadingImg.transform.localPosition;
		position.y = loadingImgPos.y - 200f;
		loadingImg.transform.localPosition = position;
		instance = this;
		GOTools.Retain(gameObject);
	}
	public virtual void Show(float time,bool withText)
	{
		GOTools.Show(gameObject);
		Vector3 position = transformCache.position;
		position.y = 0;
		transformCache.position = position;
		(Tweener.AlphaTo(loadingGlow,0,0,Curve.LINEAR)).Start(true);
		((Tweener.AlphaTo(loadingGlow,1,time,Curve.LINEAR)).SetCallback(gameObject,string.Empty,string.Empty,"OnShowComplete")).Start(true);
		if (withText)
		{
			position = loadingImg.transform.position;
			position.y = loadingImgPos.y - 200f;
			loadingImg.transform.position = position;
			(Tweener.MoveY(loadingImg.transform,loadingImgPos.y,time,Curve.BACK_OUT)).Start(true);
		}
		else
		{
			// Without text the image is pushed 1000 below its rest position, five times the usual
			// 200 offset, and no slide-in tween is started.
			position = loadingImg.transform.position;
			position.y = loadingImgPos.y - 1000;
			loadingImg.transform.position = position;
		}
	}
	public virtual void Show(float time)
	{
		Show(time,true);
	}
	public virtual IEnumerator Hide(float time)
	{
		// The short delay means a Hide right after a Show starts fading only after a tenth of a
		// second.
		yield return new WaitForSeconds(0.1f);
		(Tweener.AlphaTo(loadingGlow,0,time,Curve.LINEAR)).SetCallback(gameObject,string.Empty,string.Empty,"OnHideComplete").Start(true);
		(Tweener.MoveY(loadingImg.transform,loadingImgPos.y - 200f,time,Curve.BACK_IN)).Start(true);
	}
	public virtual void ShowWithoutText(float time)
	{
		GOTools.Show(gameObject);
		Vector3 position = transform.position;
		position.y = 0;
		transform.position = position;
		(Tweener.AlphaTo(loadingGlow,0,0,Curve.LINEAR)).Start(true);
		((Tweener.AlphaTo(loadingGlow,1,time,Curve.LINEAR)).SetCallback(gameObject,string.Empty,string.Empty,"OnShowComplete")).Start(true);
		(Tweener.MoveY(loadingImg.transform,loadingImgPos.y - 200f,time,Curve.BACK_OUT)).Start(true);
	}
	public virtual void OnShowComplete()
	{
		GOTools.Send(receiver,"OnLoadingShowComplete");
		// Clearing receiver after each notification means a caller must set it again for the next
		// transition.
		receiver = null;
	}
	public virtual void OnHideComplete()
	{
		GOTools.Send(receiver,"OnLoadingHideComplete");
		receiver = null;
		Vector3 position = transformCache.position;
		// The overlay is moved to y = 3500 before it is hidden, as Destroy in the panels moves to
		// -10000.
		position.y = 3500;
		transformCache.position = position;
		GOTools.Hide(gameObject);
	}
}
