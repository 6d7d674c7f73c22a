/*
 * Shows one stage cell in the level grid and reacts to taps on it. SetIndex binds the cell to a
 * stage of the current world. SetState then switches the icon, number label and score bubbles to
 * match that stage's state. Start routes the Button's press and release to OnPress and OnRelease,
 * whose behaviour depends on the state: an opened stage bounces and starts the game, a locked one
 * only plays a sound, and a blocked one opens the shop. UpdateState reapplies the state after a
 * delay and plays a pop animation.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
[AddComponentMenu("Dreamland/LevelSelect/StageItem")]
public class  StageItem  : MonoBehaviour{
	public int index;
	public int worldIndex;
	public Button button;
	public Movie movie1;
	public Movie movie2;
	public TextMesh label;
	public GameObject icon;
	public GameObject bubbles;
	public Stage stage;
	public ParticleEmitter cloudCookie;
	public StageState state;
	
	
	
	public virtual void  Start (){
		useGUILayout = false;
		button = GetComponent("Button") as Button;
		button.receiver = this.gameObject;
		button.onPress="OnPress";
		button.onRelease="OnRelease";
		button.targetRenderer = icon.renderer;
	}
	
	public virtual IEnumerator  OnPress (){
		if (state != StageState.OPENED) {
			yield break;
		}    
		
		// Scales the icon up by a fifth of its rest size of 136 by 132, then springs it back after
		// 0.1 seconds.
		Tween pressTween  = Tweener.ScaleTo(icon.transform, new Vector3(163.2f, 158.4f, 0), 0.1f, Curve.EXPO_OUT);
		pressTween.Start();
		yield return new WaitForSeconds(0.1f);
		
		Tween releaseTween  = Tweener.ScaleTo(icon.transform, new Vector3(136, 132, 0), 1, Curve.ELASTIC_OUT);
		releaseTween.Start();
	}
	
	public virtual void  OnRelease (){
		switch (state) {
			case StageState.OPENED:
				Dreamland.LockInteraction();
				
				SoundItem tapDreamSound  = SoundFX.Get("TapDream");
				tapDreamSound.PlayOneShot();
				
				cloudCookie.Emit(100);
				
				Tween fadeTween  = Tweener.AlphaTo(icon, 0, 0.2f, Curve.LINEAR);
				fadeTween.Start();
				// StartGame runs as a coroutine, so the music fade and the icon fade can begin
				// before Dreamland.StartGame is called.
				StartCoroutine_Auto(StartGame());
				
				break;
			case StageState.LOCKED:
				SoundItem lockedTapSound  = SoundFX.Get("Tap");
				lockedTapSound.PlayOneShot();
				
				break;
			case StageState.BLOCKED:
				SoundItem blockedTapSound  = SoundFX.Get("Tap");
				blockedTapSound.PlayOneShot();
				
				Dreamland.GoToShop("levelItem");
				
				break;
		}
	}
	
	public virtual void  SetIndex ( int index  ){
		this.index = index;
		stage = Dreamland.GetCurrentWorld().stages[index];
		
		SetState(stage.state);
	}
	
	public virtual void  SetAsOpened (){
		GOTools.Show(icon.gameObject);
		// The texture offset picks the opened-state region of the icon texture; SetAsLocked uses a
		// different region.
		icon.renderer.material.mainTextureOffset = new Vector2(0.5f, 0.5f);
		icon.transform.localPosition = new Vector3(0, 5, 0);
		
		GOTools.Show(label.gameObject);
		PrintIndex(index + 1);
		
		GOTools.Show(bubbles);
		
		ComputePerformance();
	}
	
	public virtual void  SetAsLocked (){
		GOTools.Show(icon.gameObject);
		icon.renderer.material.mainTextureOffset = new Vector2(0.75f, 0.25f);
		icon.transform.localPosition = new Vector3(0, 0, 0);
		
		GOTools.Hide(bubbles);
		button.SetBehaviour(new BehaviourBounce());
		
		GOTools.Hide(label.gameObject);
	}
	
	public virtual void  SetAsBlocked (){
		GOTools.Hide(icon.gameObject);
		
		GOTools.Hide(bubbles);
		
		GOTools.Hide(label.gameObject);
	}
	
	public virtual void  ComputePerformance (){
		// Needs at least three TweenableGameObject children. With a performance of 2, bubbles 0
		// and 1 show at full scale and bubble 2 is scaled to 0 at once.
		Component[] children  = bubbles.GetComponentsInChildren(typeof(TweenableGameObject));
		int perf  = stage.GetHighScorePerformance();
		for (int i  = 0; i < 3; i++) {
			TweenableGameObject bubble  = children[i] as TweenableGameObject;
			if (i < perf) {
				bubble.ScaleTo(1, 0, Curve.LINEAR);
			}
			else {
				bubble.ScaleTo(0, 0, Curve.LINEAR);
			}
		}
	}
	
	public virtual IEnumerator  StartGame (){
		Tracker.LogEvent("selectLevel", false, "id:" + index);
		
		SoundItem mainTheme  = SoundFX.Get("MainTheme");
		Tween volumeTween  = Tweener.VolumeTo(mainTheme.source, 0, 0.5f, Curve.LINEAR);
		volumeTween.Start();
		// Waits 0.3 seconds, so the game starts before the 0.5-second volume fade finishes.
		yield return new WaitForSeconds(0.3f);
		
		Dreamland.selectedStage = index;
		Dreamland.StartGame();
	}
	
	private void  BlowAnimation (){
		Vector3 originalScale  = icon.transform.localScale;
		// Snaps the icon to 30 by 30, then eases it back to its previous scale.
		icon.transform.localScale = new Vector3(30, 30, 1);
		
		Tween tween  = Tweener.ScaleTo(icon.transform, originalScale, 0.5f, Curve.BACK_OUT);
		tween.Start();
		
		cloudCookie.Emit(100);
	}
	
	private void  PrintIndex ( int index  ){
		string text  = index + "";
		label.text = text;
		label.renderer.material.color = new Color(0.30588236f, 0.72156864f, 1, 1);
	}
	
	public virtual IEnumerator  UpdateState ( float   delay  ){
		yield return new WaitForSeconds(delay);
		
		SetState(stage.state);
		BlowAnimation();
	}
	
	/// <summary>
	/// States other than the three handled here leave the visuals unchanged but still update the
	/// state field.
	/// </summary>
	public virtual void  SetState ( StageState   state  ){
		this.state = state;
		
		switch (state) {
			case StageState.OPENED:
				SetAsOpened();
				break;
			case StageState.LOCKED:
				SetAsLocked();
				break;
			case StageState.BLOCKED:
				SetAsBlocked();
				break;
		}
	}
}
