/*
 * Shows a popup with an OK button that closes it. Show fades the glow in and springs the container
 * open. The button's release message calls Hide, which plays both tweens in reverse, tells a
 * parent the popup is closing, and hides the glow.
 */
using System.Collections;
using UnityEngine;

[AddComponentMenu("Dreamland/FinishComingSoon")]
public class FinishComingSoon : MonoBehaviour
{
	public Button btnOk;
	public TweenableGameObject glow;
	public TweenableGameObject container;
	
	public void Awake ()
	{
		useGUILayout = false;
	}
	
	public void Start ()
	{
		btnOk.receiver = gameObject;
		btnOk.onRelease = "Hide";
		btnOk.SetBehaviour(new BehaviourBounce());
	}
	
	public void Show ()
	{
		GOTools.Show(glow.gameObject);
		transform.position = new Vector3(0, transform.position.y, transform.position.z);

		glow.AlphaTo(0, 0);
		glow.AlphaTo(0.7f, 0.2f);
		container.ScaleTo(0, 0);
		container.ScaleTo(1, 0.3f, Curve.BACK_OUT);
	}
	
	public void Hide ()
	{
		StartCoroutine( Hide(0.2f) );
	}
	
	public IEnumerator Hide (float time)
	{
		glow.AlphaTo(0, time);
		container.ScaleTo(0, time, Curve.BACK_IN);
		
		yield return new WaitForSeconds(time);
		
		// With a time of zero, the parent is not notified, so Hide(0) can reset the popup without
		// side effects.
		if (time > 0)
			gameObject.SendMessageUpwards("OnUnlockScreenHide");
		
		GOTools.Hide(glow.gameObject);
	}
}
