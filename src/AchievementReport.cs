/*
 * Shows pop-up notices for newly earned achievements, one at a time. The first instance becomes
 * the static instance and is passed to GOTools.Retain, and any later copy destroys itself. Add and
 * AddReport push items onto a queue and call Show, and the shown flag blocks a second notice while
 * one is on screen. AutoHide waits 2 seconds, slides the notice down, and 0.3 seconds later clears
 * the flag. It then shows the next queued item or hides the container.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
[AddComponentMenu("Dreamland/AchievementReport")]
public class AchievementReport : MonoBehaviour {

	public static AchievementReport instance;

	public Renderer icon;
	public TextMesh title;
	public TweenableGameObject container;
	public ParticleEmitter explosion;

	private UnityScript.Lang.Array queue;

	bool shown;
	
	public virtual void Awake(){
		
		// Destroying any later copy keeps the static instance pointing at the first one.
		if ( instance != null ) Destroy(this.gameObject);
		else {
			
			this.useGUILayout = false;
			
			instance = this;

			GOTools.Retain(this.gameObject);
			
			queue = new UnityScript.Lang.Array();

			Vector3 position = this.transform.position;
			position.y = 0;
			this.transform.position = position;

		}
		
	}
	
	public virtual void Start () {

		container.useRealTime = true;
		explosion.emit = false;
		GOTools.Hide(container.gameObject);

	}

	public virtual void AddReport(AchievementItem item){

		queue.Push(item);

		Show();

	}

	public virtual void Show(){

		// While a notice is up, new items simply wait in the queue until AutoHide calls Show
		// again.
		if ( this.shown ) return;

		this.shown = true;
	
		AchievementItem achievement = queue.Shift() as AchievementItem;
		
		if ( achievement == null ) return;

		GOTools.Show(container.gameObject);

		if ( achievement.icon != null ) this.icon.material.mainTexture = Resources.Load("Achievements/Icons/" + achievement.icon) as Texture;
		
		this.title.text = achievement.title;
		
		// Hide moved the container 200 units below its original y, so the y is restored before
		// each notice.
		Vector3 localPosition = container.transformCache.localPosition;
		localPosition.y = this.container.originalPosition.y;
		container.transformCache.localPosition = localPosition;

		// A zero-duration scale to 2.5 snaps the notice large, and the 0.2-second BACK_OUT tween
		// then pops it down to normal size.
		container.ScaleTo(2.5f, 0, Curve.LINEAR);
		container.ScaleTo(1,  .2f, Curve.BACK_OUT);

		
		// The gameplay camera shakes when one exists; otherwise, such as on menu screens, the UI
		// camera shakes.
		if ( Game.mainCamera != null ) Game.mainCamera.StartCoroutine(Game.mainCamera.Shake(.5f,.2f));
		else CameraUI.instance.StartCoroutine(CameraUI.instance.Shake(.2f));

		explosion.Emit(50);
		
		SoundFX.Get("AchievementReport").PlayOneShot(1);

		StartCoroutine(this.AutoHide());
	
	}
	
	public virtual IEnumerator AutoHide(){
		
		yield return new WaitForSeconds(2);

		this.Hide();

		yield return new WaitForSeconds(.3f);

		this.shown = false;

		// The next queued notice appears 2.3 seconds after the previous one began.
		if ( this.queue.length > 0 ) this.Show();
		else GOTools.Hide(this.container.gameObject);

	}

	public virtual void Hide(){
		
		container.MoveY(this.container.originalPosition.y - 200, .3f, Curve.BACK_IN);
		
	}
	
	static public void Add(AchievementItem item){

		// Null items are ignored, and nothing is queued while no instance exists.
		if ( item == null ) return;

		if ( instance != null ) instance.AddReport(item);

	}

}
