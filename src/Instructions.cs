/*
 * Drives a tutorial overlay that fades a glow in to half opacity and slides a container in from
 * below, then slides it out upward on close. Awake registers the component as the static instance
 * used by ShowInstance and HideInstance, and wires the close button to OnBtnCloseClick. Start
 * hides the overlay at once with a zero-length Hide. Each Hide ends the "tutorial" timed event,
 * waits in real time for the animation, then resets the root's height and hides the object.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Dreamland/Instructions")]
public class Instructions : MonoBehaviour
{
    public static Instructions instance; // singleton instance
    public TweenableGameObject  glow;
    public TweenableGameObject  container;
    public Button               btnClose;
    public Slider               slider;
    
    public virtual void  Awake ()
    {
        Instructions.instance = this;
        useGUILayout = false;
        
        // These tweens use real time, as does the wait in Hide, so the animations and the wait run
        // on the same clock.
        glow.useRealTime = true;
        container.useRealTime = true;
        
        btnClose.receiver = gameObject;
        btnClose.onRelease = "OnBtnCloseClick";
        btnClose.SetBehaviour(new BehaviourBounce());
	}
	
	public virtual void  Start ()
	{
	    StartCoroutine(Hide(0));
	}
	
	
	// SHOW
	public virtual void Show ()
	{
        GOTools.Show(gameObject);
        
        slider.ResetPosition();
        
        var time = 0.3f;
        var pos = transform.position;
        pos.y = 0;
        transform.position = pos;
        
        // A zero-length tween first snaps the glow to fully transparent, so each Show fades from 0
        // to 0.5 over 0.3 s, whatever state an earlier Hide left.
        glow.AlphaTo(0, 0, Curve.LINEAR);
        glow.AlphaTo(0.5f, time, Curve.LINEAR);

        // The container is first placed at -400 and then springs to 0 with BACK_OUT, so each Show
        // starts from the same offset.
        container.MoveY(-400, 0, Curve.LINEAR);
        container.MoveY(0, time, Curve.BACK_OUT);
        
        // Tracker
        Tracker.LogEvent("tutorial", true, "levelId:" + Dreamland.selectedStage);
	}
	
	// HIDE
	public virtual IEnumerator Hide (float time)
    {
        // Tracker
        Tracker.EndTimedEvent("tutorial", "levelId:" + Dreamland.selectedStage);
	
        // Animations
        glow.AlphaTo(0, time, Curve.LINEAR);
        // The container leaves upward to 600 but enters from -400 in Show, so it exits on the side
        // opposite its entry.
        container.MoveY(600, time, Curve.SINE_IN);

		yield return StartCoroutine (TimeTools.WaitForRealSeconds(time));
		
		// This runs only after the wait, so the object is not hidden while the exit tween is still
		// playing.
		CompleteHide();
	}
	
	private void CompleteHide()
	{
		var pos = transform.position;
		pos.y = 0;
		transform.position = pos;
		GOTools.Hide(gameObject);
	}
	
	/* 
	     EVENTS
	----------------------------------*/
	    
	public virtual void  OnBtnCloseClick ()
	{
	    StartCoroutine(Hide(0.2f));
	}
	
	
	/* 
	     PUBLIC INTERFACE
	----------------------------------*/
	public static void ShowInstance()
	{
        if (Instructions.instance != null)
            Instructions.instance.Show();	
	}
	
	public static void HideInstance()
	{
        if (Instructions.instance != null)
            Instructions.instance.StartCoroutine(
                Instructions.instance.Hide(0.3f));
	}
}
