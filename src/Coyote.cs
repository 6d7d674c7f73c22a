/*
 * Animal obstacle: while the session is not lost, the skater's cached collider entering its
 * trigger brakes the skater and plays the Hit scene and Coyote sound once. When a scene ends, the
 * Movie calls SceneFinishHandler, which makes the coyote invisible with alpha 0.
 */
using UnityEngine;
using System;

[AddComponentMenu("DreamlandGame/Coyote")]
[Serializable]
public class Coyote : MonoBehaviour
{
	public bool hit;
	public Movie movie;
	private Boolean initialized;
	private Boolean isVisible;

	public virtual void  Awake ()
	{
		useGUILayout = false;
		movie = gameObject.GetComponent(typeof(Movie)) as Movie;
		// Stays stopped and disabled until Reset sets the Idle scene and plays it.
		movie.Stop ();
		movie.receiver = gameObject;
		movie.onComplete = "SceneFinishHandler";
		enabled = false;
	}
	
	public virtual void  OnTriggerEnter (Collider collider)
	{
		if (Game.skater.sessionState == SessionState.LOST) {
			return;
		}
		// The hit flag stops repeat braking until Reset clears it.
		if (hit) {
			return;
		}
		if (collider == Game.skater.colliderCache) {
			Game.skater.Brake ();
			hit = true;
			movie.PlayScene ("Hit");
			SoundFX.Get("Coyote").PlayOneShot();
		}
	}
	
	public virtual void  Reset ()
	{
		if (PurchaseSettings.removeAnimals) {
			GOTools.Hide (gameObject);
		} else {
			// initialized lets OnBecameVisible restart Idle only after this first Reset.
			initialized = true;
			hit = false;
			Color color = renderer.material.color;
			color.a = 1;
			renderer.material.color = color;
			movie.SetScene ("Idle");
			movie.Play ();
		}
	}
	
	public virtual void  SceneFinishHandler ()
	{
		Color color = renderer.material.color;
		color.a = 0;
		renderer.material.color = color;
	}
	
	public virtual void  OnBecameVisible ()
	{
		if (!initialized)
			return;
		isVisible = true;
		// Visibility pauses and resumes only the Idle scene, so the Hit scene can finish and
		// trigger the fade.
		if (movie.GetCurrentSceneId () == "Idle")
			movie.Play ();
	}
	
	public virtual void  OnBecameInvisible ()
	{
		isVisible = false;
		if (movie.GetCurrentSceneId () == "Idle")
			movie.Stop ();
	}
}
