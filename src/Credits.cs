/*
 * Plays a splash sequence of fading credit images, then notifies a receiver and destroys itself.
 * ShowNextCredit is a self-chaining coroutine: it fades out the previous entry, fades in the next,
 * waits, and starts itself again until the list runs out, then calls Finish. While the first
 * credit is up, LoadSponsor may append credit1, so the list can grow during playback. A click once
 * skipping is allowed runs SkipCredits, which fades the current credit and finishes early.
 * ShowInstance spawns the prefab and sets receiver and onFinish, which Finish later uses.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Dreamland/Credits")]
public class Credits : MonoBehaviour
{
	public float time;
	public TweenableGameObject credit0;
	public TweenableGameObject credit1;
	public GameObject receiver;
	public string onFinish;

	private UnityScript.Lang.Array list;
	private int current;

	private bool canSkip;

	// ======================================================================
	// init
	// ----------------------------------------------------------------------

	public virtual void Awake ()
	{
		useGUILayout = false;
		// Overrides any value set in the inspector, so every credit stays up for 3 seconds.
		time = 3;

		credit0 = GOTools.Get("Credit0", "TweenableGameObject") as TweenableGameObject;
		credit1 = GOTools.Get("Credit1", "TweenableGameObject") as TweenableGameObject;
		credit0.AlphaTo(0, 0, Curve.LINEAR);
		credit1.AlphaTo(0, 0, Curve.LINEAR);

		list = new UnityScript.Lang.Array();
		list.Push(credit0);

		// Starting at -1 lets the first ShowNextCredit call show index 0 with no previous credit
		// to fade out.
		current = -1;
		canSkip = false;
	}

	public virtual void Start ()
	{
		StartCoroutine_Auto( ShowNextCredit() );

		Tracker.LogEvent("splash", true);
	}
	
	public virtual void Update ()
	{
		// current != 0 blocks skipping while the first credit (and the sponsor load behind it) is
		// running.
		if ( Input.GetMouseButtonUp(0) && current != 0 && canSkip ) StartCoroutine_Auto( SkipCredits() );
	}

	// ======================================================================
	// methods        
	// ----------------------------------------------------------------------

	public virtual IEnumerator ShowNextCredit ()
	{
		// Guards against a chained call arriving after the index has already passed the end.
		if ( current >= list.length ) yield break;

		TweenableGameObject credit = null;
		TweenableGameObject oldCredit = null;

		if ( current >= 0 ) oldCredit = list[current] as TweenableGameObject;

		current ++;
		if ( current < list.length ) credit = list[current] as TweenableGameObject;

		if ( oldCredit != null ) oldCredit.AlphaTo(0, 0.3f, Curve.LINEAR);

		// Skipping stays off during the 0.3 s cross-fade so SkipCredits never reads an entry that
		// is mid-transition.
		canSkip = false;

		yield return new WaitForSeconds(0.3f);

		if ( credit != null )
		{
			credit.AlphaTo(1, 0.3f, Curve.LINEAR);

			StartCoroutine_Auto( AllowSkip() );

			// Only the first credit waits for the sponsor load, so it stays up for 0.3 s plus load
			// time plus time; any sponsor credit is pushed before the next index is checked.
			if ( current == 0 ) yield return StartCoroutine_Auto( LoadSponsor() );

			yield return new WaitForSeconds(time);

			StartCoroutine_Auto( ShowNextCredit() );
		}
		else
		{
			Finish ();
		}
	}

	public virtual IEnumerator AllowSkip ()
	{
		yield return new WaitForSeconds(0.3f);

		canSkip = true;
	}

	public virtual void Finish ()
	{
		GOTools.Send(receiver, onFinish);

		Destroy(gameObject);
	}

	public static void ShowInstance (GameObject receiver, string onFinish)
	{
		GameObject PREFAB = (GameObject)Resources.Load("Prefabs/Credits");
		GameObject go = (GameObject)Instantiate(PREFAB);
		Credits c = (go.GetComponent("Credits")) as Credits;
		c.receiver = receiver;
		c.onFinish = onFinish;
	}

	public virtual IEnumerator LoadSponsor ()
	{
		yield return new WaitForSeconds(0.3f);

		yield return Dreamland.loader.StartCoroutine_Auto(Dreamland.loader.LoadSponsorData());

		// If the data did not load, credit1 is never added and the sequence ends after the first
		// credit.
		if ( !Loader.sponsorDataLoaded ) yield break;

		Tracker.LogEvent("sponsor", false);

		if ( Loader.useLocalSponsorImage )
		{
			list.Push( credit1 );
		}
		else if ( Loader.sponsorImage != null )
		{
			credit1.gameObject.renderer.material.mainTexture = Loader.sponsorImage;
			list.Push( credit1 );
		}
	}

	public virtual IEnumerator SkipCredits ()
	{
		canSkip = false;

		// current points at the visible credit here because canSkip is true only after a fade-in
		// has started.
		TweenableGameObject credit = list[current] as TweenableGameObject;

		Tracker.EndTimedEvent( "splash", "id:" + current );

		credit.AlphaTo(0, 0.3f, Curve.LINEAR);

		yield return new WaitForSeconds(0.3f);

		Finish();
	}
}
