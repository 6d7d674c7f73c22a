/*
 * Animal obstacle: when the skater's cached collider enters its trigger and the session is not
 * lost, it brakes the skater and plays the Hit scene and Bunny sound once. The Movie then calls
 * SceneFinishHandler, which hides the bunny by setting its alpha to 0.
 */
using UnityEngine;
using System;

[AddComponentMenu("DreamlandGame/Bunny")]
[Serializable]
public class Bunny : MonoBehaviour
{
	public bool hit;
	public Movie movie;
	public TweenableGameObject tween;
	private Boolean initialized;
	private Boolean isVisible;
	
	public virtual void  Awake ()
	{
		useGUILayout = false;
		tween = gameObject.GetComponent(typeof(TweenableGameObject)) as TweenableGameObject;
		movie = gameObject.GetComponent(typeof(Movie)) as Movie;
		// Held stopped and disabled until Reset; onComplete names the method the Movie calls on
		// receiver when a scene ends.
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
		// The hit flag makes the collision count once until Reset clears it.
		if (hit) {
			return;
		}
		if (collider == Game.skater.colliderCache) {
			Game.skater.Brake ();
			hit = true;
			movie.PlayScene ("Hit");
			SoundFX.Get("Bunny").PlayOneShot();
		}
	}
	
	public virtual void  Reset ()
	{
		// With animals removed by purchase the bunny is only hidden and keeps its previous state.
		if (PurchaseSettings.removeAnimals) {
			GOTools.Hide (gameObject);
		} else {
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
		// Before the first Reset, becoming visible does not start the Idle scene.
		if (!initialized)
			return;
		isVisible = true;
		// Only Idle follows visibility, so a Hit scene keeps playing off screen and still reaches
		// SceneFinishHandler.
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
