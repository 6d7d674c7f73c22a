/*
 * Pop-up that shows how many stars the stage after the selected one needs against the current
 * world's total. Show moves it onto the view, fades the glow in and springs the container open.
 * The close button calls Hide, which plays the reverse tweens and, when given a positive duration,
 * notifies parent objects through OnUnlockScreenHide.
 */
using System.Collections;
using UnityEngine;

public class FinishUnlockScreen : MonoBehaviour{
	
	public Button btnClose;
	public TweenableGameObject glow;
	public TextMesh labelStars;
	public TextMesh labelCurrentStars;
	public TweenableGameObject container;
	public TextMesh amountFrom;
	public TextMesh amountTo;
	
	public void Awake(){
		useGUILayout = false;
	} 
	
	public void Start(){
		btnClose.receiver = gameObject;
		btnClose.onRelease = "Hide";
		btnClose.SetBehaviour(new BehaviourBounce());
	}
	
	public void Show(){
		GOTools.Show(glow.gameObject);
		
		Vector3 position = transform.position;
		position.y = 0;
		transform.position = position;
		labelStars.text = Dreamland.GetCurrentWorld().StarsNeededToUnlockStage(Dreamland.selectedStage+1) + "";
		labelCurrentStars.text = Dreamland.GetCurrentWorld().GetTotalStars() + "";
		glow.AlphaTo(0, 0, Curve.LINEAR);
		glow.AlphaTo(0.7f, 0.2f, Curve.LINEAR);
		container.ScaleTo(0, 0, Curve.LINEAR);
		container.ScaleTo(1, 0.3f, Curve.BACK_OUT);
		
		int nextBlockedStageIndex = Dreamland.GetCurrentWorld().FirstBlockedStageIndex();
		amountFrom.text = (nextBlockedStageIndex + 1) + "";
		// The two labels span ten stage numbers starting one past the first blocked index, e.g.
		// index 4 gives 5 and 14.
		amountTo.text = (nextBlockedStageIndex + 10) + "";
	}
	
	public void Hide(){
		StartCoroutine(Hide(0.2f));	
	}
	
	public IEnumerator Hide(float time){
		glow.AlphaTo(0, time, Curve.LINEAR);
		container.ScaleTo(0, time, Curve.BACK_IN);
		yield return new WaitForSeconds(time);
		// A zero duration is used to reset the panel quietly, so only a real close tells the
		// parent to show its menu.
		if(time > 0)
			gameObject.SendMessageUpwards("OnUnlockScreenHide");
		GOTools.Hide(glow.gameObject);
	}
}
