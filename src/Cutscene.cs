/*
 * Shows three cutscene steps one after another, fading each in for a fixed time, then starts the
 * game. ShowNextStep chains itself: it fades out the previous step, fades in the next, waits, and
 * starts a new copy, calling Finish once the index passes the end.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Dreamland/Cutscene")]
public class Cutscene : MonoBehaviour
{
	private UnityScript.Lang.Array list;
	private int current;
	private float time;

	// ======================================================================
	// init
	// ----------------------------------------------------------------------

	public virtual void Awake ()
	{
		useGUILayout = false;

		list = new UnityScript.Lang.Array();

		// Index assignment grows the Array, so its length becomes 3.
		list[0] = GOTools.Get("CutsceneStep1", "TweenableGameObject") as TweenableGameObject;
		list[1] = GOTools.Get("CutsceneStep2", "TweenableGameObject") as TweenableGameObject;
		list[2] = GOTools.Get("CutsceneStep3", "TweenableGameObject") as TweenableGameObject;

		for ( int i = 0; i < list.length; i ++ )
		{
			TweenableGameObject step = list[i] as TweenableGameObject;
			step.AlphaTo(0, 0, Curve.LINEAR);
		}

		// The back button calls Finish, which stops the step coroutine and starts the game directly.
		Button.SetupButton("CutsceneBtnBack", gameObject, "Finish", new BehaviourBounce());

		time = 3;
		// -1 means the first ShowNextStep has no previous step to fade.
		current = -1;

		StartCoroutine_Auto( ShowNextStep() );
	}

	// ======================================================================
	// methods        
	// ----------------------------------------------------------------------

	public virtual IEnumerator ShowNextStep ()
	{
		TweenableGameObject step = null;
		TweenableGameObject oldStep = null;

		if ( current >= 0 ) oldStep = list[current] as TweenableGameObject;

		current ++;
		if ( current < list.length ) step = list[current] as TweenableGameObject;

		if ( oldStep != null ) oldStep.AlphaTo(0, 0.2f, Curve.LINEAR);

		// This wait also runs before the first step, so it appears 0.2 s after Awake.
		yield return new WaitForSeconds(0.2f);

		if ( step != null )
		{
			step.AlphaTo(1, 0.2f, Curve.LINEAR);
			yield return new WaitForSeconds(time);
			StartCoroutine_Auto( ShowNextStep() );
		}
		else
		{
			Finish();
		}
	}

	public virtual void Finish ()
	{
		// Stopping coroutines ends the pending chain so a back-button press does not start the
		// game a second time.
		StopAllCoroutines();
		Dreamland.StartGame();
	}
}
