/*
 * An eagle patrols along x between bounds picked at random around its placement, facing its travel
 * direction by mirroring its scale. After Init it moves only while visible. On a visible contact
 * with the skater it brakes them, plays Hit and the Eagle sound, and freezes. When the scene
 * completes, it plays Fly and starts moving again.
 */
using UnityEngine;
using System;

[AddComponentMenu("DreamlandGame/Eagle")]
[Serializable]
public class Eagle : MonoBehaviour
{
	public int direction = 1;
	public float speed = 3f;
	public float range = 20f;
	private Transform transformCache;
	private Movie movie;
	private float startPoint;
	private float finishPoint;
	private Vector3 originalScale;
	private Boolean hasCollided;
	private Boolean isVisible;
	private Boolean initialized;
	private Boolean scare;
	
	public virtual void  Start ()
	{
		useGUILayout = false;
		transformCache = transform;
		originalScale = transformCache.localScale;
		movie = gameObject.GetComponent(typeof(Movie)) as Movie;
		movie.Stop ();
		movie.receiver = gameObject;
		movie.onComplete = "SceneFinishHandler";
		// Integer overload, so the range is 17 to 24. At x = 100 with range 20, the bounds are 90
		// and 110.
		range = UnityEngine.Random.Range (17, 25);
		speed = UnityEngine.Random.Range (2.8f, 3.3f);
		direction = UnityEngine.Random.value >= 0.5f ? 1 : -1;
		startPoint = transformCache.position.x - range / 2;
		finishPoint = transformCache.position.x + range / 2;
		// Faces left by negating the original x scale when starting leftward.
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
		// Init puts the eagle at a random x between the bounds, so each reset starts from a new
		// spot.
		position.x = UnityEngine.Random.Range (startPoint, finishPoint);
		transformCache.position = position;
	}
	
	public virtual void  Update ()
	{
		if (!initialized)
			return;
		if (!isVisible)
			return;
		// scare freezes horizontal movement until SceneFinishHandler clears it.
		if (!scare) {
			Vector3 position = transformCache.position;
			position.x = transformCache.position.x + speed * direction * UnityEngine.Time.deltaTime;
			transformCache.position = position;
		}
		// The direction test makes each bound flip the eagle once as it overshoots, instead of
		// flipping again each frame.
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
		// Hits count only while on screen and once per Reset.
		if(!isVisible){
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
			SoundFX.Get("Eagle").PlayOneShot();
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
	/// Movie calls this on scene completion. It switches Hit to Fly and lets Update move the eagle
	/// again.
	/// </summary>
	public virtual void  SceneFinishHandler ()
	{
		movie.PlayScene ("Fly");
		scare = false;
	}
}
