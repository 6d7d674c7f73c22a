/*
 * Runs a modal popup that reports on a purchase. Show scales it in and puts it in the waiting
 * state, then the shop calls SetAsSuccess or SetAsFail, and every button runs the close path. The
 * shown flag stops repeated Show and Hide calls. Hide checks the flag again after its delay, so a
 * Show during the fade keeps the popup up. While it waits, all buttons are hidden and
 * ButtonUpdater.disableInteraction stays true until a result arrives.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Dreamland/ShopScreen/ShopPopup")]
public class ShopPopup : MonoBehaviour
{
	public TweenableGameObject glow;
	public TweenableGameObject container;
	public TweenableGameObject spinner;
	public TweenableGameObject messageTitle;
	public TweenableGameObject processing;
	public TextMesh message;
	public Button btnClose;
	public Button btnOk;
	public Button btnTryAgain;
	
	public bool shown = false;
	public PurchaseItem currentItem;
	
	public virtual void Awake ()
	{
		useGUILayout = false;
		
		btnClose.receiver = gameObject;
		btnClose.onRelease = "OnBtnCloseClick";
		btnClose.SetBehaviour(new BehaviourBounce());
		
		btnOk.receiver = gameObject;
		btnOk.onRelease = "OnBtnCloseClick";
		btnOk.SetBehaviour(new BehaviourBounce());
		
		// Try Again uses the same close handler as Close and Ok.
		btnTryAgain.receiver = gameObject;
		btnTryAgain.onRelease = "OnBtnCloseClick";
		btnTryAgain.SetBehaviour(new BehaviourBounce());
		
		// Hide returns early unless shown is true, so this lets the Hide(0) from ShopScreen.Start
		// run and leave the popup hidden.
		shown = true; // to force hide.
		var localPosition = transform.localPosition;
		localPosition.x = 0;
		transform.localPosition = localPosition;
	}
	
	public virtual void Update ()
	{
		var eulerAngles = spinner.transform.eulerAngles;
		// Spins at 500 degrees per second, scaled by frame time.
		eulerAngles.z = spinner.transform.eulerAngles.z + 500 * Time.deltaTime;
		spinner.transform.eulerAngles = eulerAngles;
	}
		
	public virtual void Show (object item)
	{
		if ( shown ) return;
		shown = true;
				
		GOTools.Show(gameObject);
		// If the argument is not a PurchaseItem, currentItem is null and the log line below
		// throws.
		currentItem = item as PurchaseItem;
		
		float time = 0.3f;
		glow.AlphaTo(0.7f, time, Curve.LINEAR);
		container.ScaleTo(1, time, Curve.BACK_OUT);
		
		SetAsWaiting();
		
		// Opens a timed event that EndTimedEvent closes in SetAsSuccess or SetAsFail.
		Tracker.LogEvent("buyItem", true, "id:" + currentItem.storeId);
	}
	
	public virtual IEnumerator Hide (float time)
	{
		if ( !shown ) yield break;
		shown = false;
		
		glow.AlphaTo(0, time, Curve.LINEAR);
		container.ScaleTo(0, time, Curve.BACK_IN);
		
		yield return new WaitForSeconds(time);		
		// A Show during the wait sets shown again, so stop here instead of hiding the popup under
		// it.
		if ( shown ) yield break;
			
		// Lets a ShopScreen on this object or an ancestor unlock its product list.
		gameObject.SendMessageUpwards("OnPopupClose");
		GOTools.Hide(gameObject);
	}
	
	public virtual IEnumerator Hide ()
	{
		// Runs the real fade as its own coroutine and returns an empty enumerator, so the caller's
		// coroutine ends at once.
		StartCoroutine(Hide(0.3f));
		return UnityScript.Lang.UnityRuntimeServices.EmptyEnumerator;
	}
	
	public virtual void OnBtnCloseClick ()
	{
		StartCoroutine(Hide());
	}
	
	public virtual void SetAsWaiting ()
	{
		ButtonUpdater.disableInteraction = true;
		
		message.text = string.Empty;
		messageTitle.AlphaTo(0, 0.1f, Curve.LINEAR);
		// This zero-length tween snaps alpha to 0, so the fade-in below always starts from
		// transparent.
		processing.AlphaTo(0, 0, Curve.LINEAR);
		processing.AlphaTo(1, 0.2f, Curve.LINEAR);
		spinner.AlphaTo(1, 0.2f, Curve.LINEAR);
		
		GOTools.Hide(btnClose.gameObject);
		GOTools.Hide(btnOk.gameObject);
		GOTools.Hide(btnTryAgain.gameObject);
	}
	
	public virtual void SetAsSuccess ()
	{
		ButtonUpdater.disableInteraction = false;

		// Shifts the title texture to the region shown for success; SetAsFail uses a different
		// offset.
		messageTitle.renderer.material.mainTextureOffset = new Vector2(0.625f, 0);
		processing.AlphaTo(0, 0.1f, Curve.LINEAR);
		messageTitle.AlphaTo(0, 0, Curve.LINEAR);
		messageTitle.AlphaTo(1, 0.2f, Curve.LINEAR);
		spinner.AlphaTo(0, 0.2f, Curve.LINEAR);
		
		GOTools.Hide(btnClose.gameObject);
		GOTools.Show(btnOk.gameObject);
		GOTools.Hide(btnTryAgain.gameObject);
		
		message.text = currentItem.purchaseMessage;
		
		Tracker.EndTimedEvent("buyItem", "id:" + currentItem.storeId + ",status:success");
	}
	
	public virtual void SetAsFail ()
	{
		ButtonUpdater.disableInteraction = false;
				
		messageTitle.renderer.material.mainTextureOffset = new Vector2(0.625f, 0.625f);
		processing.AlphaTo(0, 0.1f, Curve.LINEAR);
		messageTitle.AlphaTo(0, 0, Curve.LINEAR);
		messageTitle.AlphaTo(1, 0.2f, Curve.LINEAR);
		spinner.AlphaTo(0, 0.2f, Curve.LINEAR);
		
		GOTools.Show(btnClose.gameObject);
		GOTools.Hide(btnOk.gameObject);
		GOTools.Show(btnTryAgain.gameObject);
		
		message.text = "Your request could not\nbe completed.";
		
		Tracker.EndTimedEvent("buyItem", "id:" + currentItem.storeId + ",status:fail");
	}
}
