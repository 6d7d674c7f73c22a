/*
 * Same popup flow as the coming-soon screen, but Show also writes the current world's total stars
 * into a label. Hide fades and shrinks the popup, then notifies a parent unless the time is zero.
 */
using System.Collections;
using UnityEngine;

[AddComponentMenu("Dreamland/FinishNewStages")]
public class FinishNewStages : MonoBehaviour
{
	public Button btnOk;
	public TweenableGameObject glow;
	public TweenableGameObject container;

	public TextMesh labelStars;
	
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
		// Only y is reset here, whereas the coming-soon popup resets x.
		transform.position = new Vector3(transform.position.x, 0, transform.position.z);
		
		// Adding an empty string turns the star count into text.
		labelStars.text = Dreamland.GetCurrentWorld().GetTotalStars() + "";
		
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
		
		if (time > 0)
			gameObject.SendMessageUpwards("OnUnlockScreenHide");
		
		GOTools.Hide(glow.gameObject);
	}
}
