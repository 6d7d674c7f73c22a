/*
 * A crow flies back and forth along x, mirroring its scale at each end of a random range around
 * its start position. Once Init or Reset has run, it moves only while visible. On contact with the
 * skater it brakes them, plays Hit and the Crow sound, and stays still until the Hit scene ends.
 * The Movie's completion callback then switches it to Fly and lets it move again.
 */
using UnityEngine;
using System;

[AddComponentMenu("DreamlandGame/Crow")]
[Serializable]
public class Crow : MonoBehaviour
{
	public int direction = 1;
	public float speed = 1f;
	public float range = 10f;
	private Transform transformCache;
	private Movie movie;
	private float startPoint;
	private float finishPoint;
	private Vector3 originalScale;
	private Boolean hasCollided;
	private Boolean isVisible;
	private Boolean initialized;
	private Boolean scare;
	private Collider colliderCache;
	
	public virtual void  Start ()
	{
		useGUILayout = false;
		transformCache = transform;
		colliderCache = collider;
		originalScale = transformCache.localScale;
		movie = gameObject.GetComponent(typeof(Movie)) as Movie;
		movie.Stop ();
		movie.receiver = gameObject;
		movie.onComplete = "SceneFinishHandler";
		// The integer overload yields 8 to 12. With x = 50 and range 10, the crow patrols from 45
		// to 55.
		range = UnityEngine.Random.Range (8, 13);
		speed = UnityEngine.Random.Range (0.8f, 1.3f);
		direction = UnityEngine.Random.value >= 0.5f ? 1 : -1;
		startPoint = transformCache.position.x - range / 2;
		finishPoint = transformCache.position.x + range / 2;
		// A negative x scale mirrors the crow to face the way it is moving.
		if (direction == -1) {
			Vector3 scale = transformCache.localScale;
			scale.x = originalScale.x * direction;
			transformCache.localScale = scale;
		}
	}
	
	public virtual void  Init ()
	{
		initialized = true;
		movie.Play ();
		Vector3 position = transformCache.position;
		// Each Init places the crow at a random point inside its patrol span.
		position.x = UnityEngine.Random.Range (startPoint, finishPoint);
		transformCache.position = position;
	}
	
	public virtual void  Update ()
	{
		if (!initialized)
			return;
		if (!isVisible)
			return;
		// While the Hit scene plays, the crow stays in place.
		if (!scare) {
			Vector3 position = transformCache.position;
			position.x = transformCache.position.x + speed * direction * UnityEngine.Time.deltaTime;
			transformCache.position = position;
		}
		// Checking direction makes the turn happen once, when the crow crosses a bound, not on
		// every frame spent beyond it.
		if (transformCache.position.x < startPoint && direction < 0) {
			direction = 1;
			Vector3 scale = transformCache.localScale;
			scale.x = originalScale.x * direction;
			transformCache.localScale = scale;
		}
		if (transformCache.position.x > finishPoint && direction > 0) {
			direction = -1;
			Vector3 scale = transformCache.localScale;
			scale.x = originalScale.x * direction;
			transformCache.localScale = scale;
		}
	}
	
	public virtual void  OnTriggerEnter (Collider collider)
	{
		// Contacts while off screen are ignored, and hasCollided allows one hit until Reset.
		if (!isVisible) {
			return;
		}
		if (hasCollided) {
			return;
		}
		if (collider == Game.skater.colliderCache) {
			Game.skater.Brake ();
			movie.PlayScene ("Hit");
			scare = true;
			hasCollided = true;
			SoundFX.Get("Crow").PlayOneShot();
		}
	}
	
	public virtual void  Reset ()
	{
		if (PurchaseSettings.removeAnimals) {
			GOTools.Hide (gameObject);
		} else {
			hasCollided = false;
			Init ();
		}
	}
	
	public virtual void  OnBecameVisible ()
	{
		isVisible = true;
		if (!initialized)
			return;
		movie.Play ();
	}
	
	public virtual void  OnBecameInvisible ()
	{
		isVisible = false;
		movie.Stop ();
	}

	/// <summary>
	/// Runs when any scene completes. After Hit, this switches to Fly and clears scare, so Update
	/// resumes motion.
	/// </summary>
	public virtual void  SceneFinishHandler ()
	{
		movie.PlayScene ("Fly");
		scare = false;
	}
}
