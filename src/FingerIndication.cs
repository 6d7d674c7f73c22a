/*
 * A tutorial hint: a single prefab instance that slides up, plays a finger press movie scene, then
 * a release scene, then slides down and destroys itself. The Movie reports scene completion by
 * calling SceneFinishHandler by name, which moves on to the next step. The static instance is set
 * in Awake and cleared in Hide, and LoadInstance uses it to avoid spawning a second copy.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Dreamland/FingerIndication")]
public class FingerIndication : MonoBehaviour
{
	public static FingerIndication instance;
	public Movie movie;
	public TweenableGameObject tween;
	public bool shown;

	// ======================================================================
	// init
	// ----------------------------------------------------------------------

	public virtual void Awake ()
	{
		useGUILayout = false;

		instance = this;
	}

	public virtual void Start ()
	{
		LayoutAdjustments();
		GOTools.Hide(tween.gameObject);
	}

	// ======================================================================
	// methods
	// ----------------------------------------------------------------------

	public virtual IEnumerator Show ()
	{
		yield return new WaitForSeconds(0.5f);

		GOTools.Show(tween.gameObject);
		shown = true;
		movie.receiver = gameObject;
		movie.onComplete = "SceneFinishHandler";
		// A zero-duration tween snaps it 300 units down first, so the following tween slides it up
		// into place.
		tween.MoveY(-300, 0, Curve.LINEAR);
		tween.MoveY(0, 0.3f, Curve.SINE_OUT);
		movie.SetScene("FingerPress");

		yield return new WaitForSeconds(0.5f);

		movie.PlayScene("FingerPress");

		StartCoroutine_Auto( AutoHide() );
	}

	public virtual IEnumerator AutoHide ()
	{
		yield break;
	}

	public virtual IEnumerator Hide ()
	{
		movie.Stop();
		tween.MoveY(-300, 0.3f, Curve.EXPO_IN);

		yield return new WaitForSeconds(0.3f);

		Destroy(gameObject);
		// Clearing the static after Destroy lets a later ShowInstance load a fresh prefab.
		instance = null;
	}

	// ======================================================================
	// static methods
	// ----------------------------------------------------------------------

	public static void ShowInstance ()
	{
		LoadInstance();

		// Instantiate runs Awake on the new object right away, so instance is set by this point.
		instance.StartCoroutine_Auto( instance.Show() );
	}

	public static void LoadInstance ()
	{
		if ( instance != null ) return;

		GameObject PREFAB = (GameObject)Resources.Load("Prefabs/FingerIndication");
		Instantiate(PREFAB);
	}

	// ======================================================================
	// private methods
	// ----------------------------------------------------------------------

	private void LayoutAdjustments ()
	{
		// Only on iPad is the hint moved 20 units left.
		if ( Settings.platform != Platform.IPAD ) return;

		float x = transform.position.x - 20;

		Vector3 position = transform.position;
		position.x = x;
		transform.position = position;
	}

	public virtual IEnumerator SceneFinishHandler (string sceneId)
	{
		if ( sceneId == "FingerPress" )
		{
			yield return new WaitForSeconds(2);
			movie.PlayScene("FingerRelease");
		}

		if ( sceneId == "FingerRelease" )
		{
			yield return new WaitForSeconds(1);
			StartCoroutine_Auto( Hide() );
		}
	}
}
