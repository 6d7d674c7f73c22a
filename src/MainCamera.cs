/*
 * Follows the skater with an orthographic camera, zooms out with height and speed, and shakes a
 * wrapper object. Start reparents the camera under a new container, so shake offsets move the
 * container while FixedUpdate drives the camera's own position. FixedUpdate eases x toward the
 * skater plus a velocity lead and sets y from a smoothed ground-distance offset. Update eases a
 * zoom clamped to zoomMin..zoomMax into the main, background and foreground cameras. The Focus
 * methods and ResetToDefaultSettings change easeZoom and zoomMin, which Update reads.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
[AddComponentMenu("AcmeWorks/MainCamera")]
public class MainCamera : MonoBehaviour
{
	[System.NonSerialized]
	public Transform transformCache;
	private Vector3 originalPosition;
	private Vector3 targetPosition;

	private float targetSize;
	private float originalSize;
	
	public Camera cameraMain;
	public Camera cameraBG;
	public Camera cameraFG;
	
	public Camera cameraPerspective;
	
	private bool preparing;
	
	private float zoom;
	private float lerpZoom;
	
	private Vector3 lerpPosition;
	
	private float zoomMin;
	private float zoomMax;
	
	private bool shaking;
	private float shakeRange;
	
	private Tween tween;
	
	private float targetY;
	private Vector3 skaterPosition;
	
	private GameObject container;
	private Transform containerTransform;
	
	private bool focusing;
	
	public void Start()
	{
		useGUILayout = false;
		transformCache = transform;
		
		cameraTargetTransform = GOTools.Get("Skater", "Transform") as Transform;
		
		originalPosition = transformCache.position;
		targetPosition = originalPosition;
		
		originalSize = cameraMain.orthographicSize;
		targetSize = originalSize;
		
		lerpZoom = 0;
		zoom = 0;
		
		zoomMin = 0.0f;
		zoomMax = 5.0f;
		
		
		// The container takes the camera's old parent and then becomes its parent, so shaking the
		// container adds to the follow motion instead of overwriting it.
		container = new GameObject();
		container.name = "MainCameraContainer";
		container.transform.parent = transformCache.parent;
		transformCache.parent = container.transform;
		containerTransform = container.transform;
		
		position = transformCache.position;
		containerPosition = containerTransform.position;
		
		// This sets easeZoom; until then it is 0, and the zoom lerp in Update would not move.
		ResetToDefaultSettings();
		
	}
	
	private float easePosition;
	private float easeZoom;
	private float easeContainer;
	
	private Vector3 containerMovement;
	private float containerMovementUpdate = 0.0f;
	
	private Transform cameraTargetTransform;
	
	private Vector3 position;
	private Vector3 containerPosition;
	
	private float distance;
	private float lerpDistance;
	private float zoomMod;
	
	public void FixedUpdate () {
		
		float t = Time.fixedDeltaTime;
		
		Vector2 bonusX = Vector2.zero;
		
		float cameraX = 0.0f;
		float cameraY = 0.0f;
		
		float distanceToGround = 0.0f;
		float targetDistance = 0.0f;
		
		float distRate = 0.05f;
		
		// calculate height from the point that skater leave ground
		distanceToGround = Game.skater.transformCache.position.y - Game.skater.leaveGroundPoint.y;
		
		// new! >> no fake distance offset when skate is on ground
		if (Game.skater.stats.onGround || Game.skater.sessionState != SessionState.RUNNING)
			distanceToGround = 0.0f;
		
		// new! >> weight for smoothing
		float easeY = 1.0f;
		// On the ground the distance offset settles five times faster than in the air.
		if (Game.skater.stats.onGround)
			easeY = 5.0f;
		
		// These checks run in order, so the tighter threshold wins: groundDistance 40 gives 40 *
		// 0.05 = 2, 20 gives 20 * 0.2 = 4, and 4 gives 4 * 0.5 = 2.
		if (Game.skater.groundDistance < 30.0f)
			distRate = 0.20f;
		
		
		if (Game.skater.groundDistance < 5.0f)
			distRate = 0.5f;
			
		targetDistance = Game.skater.groundDistance * distRate;
		
		if (Game.skater.sessionState == SessionState.FINISHED)
			targetDistance = 0.0f;

		// With a fixedDeltaTime of 0.02 and easeY 5, each step closes 10% of the gap.
		distance = Mathf.Lerp(distance, targetDistance, t * easeY);
		
		// The camera leads ahead of the skater by 30% of the horizontal velocity.
		cameraX = Game.skater.stats.velocity.x * 0.3f;
		
		cameraY = -distance;
		
		lerpPosition.x = cameraTargetTransform.position.x + cameraX;
		lerpPosition.y = cameraTargetTransform.position.y + cameraY;
		lerpPosition.z = originalPosition.z;
		
		// While the run is not finished, y never drops below 5; after the finish the camera may go
		// lower.
		if (Game.skater.sessionState != SessionState.FINISHED)
			if (lerpPosition.y < 5)
				lerpPosition.y = 5;
		
		
		// x is eased at rate 5, but y is written straight from the already-smoothed distance, and
		// the position is re-read between the two writes.
		Vector3 cameraPosition = transformCache.position;
		cameraPosition.x = Mathf.Lerp(transformCache.position.x, lerpPosition.x, t * 5.0f);
		transformCache.position = cameraPosition;
		cameraPosition = transformCache.position;
		cameraPosition.y = lerpPosition.y;
		transformCache.position = cameraPosition;
		
	}

	public void Update()
	{
		if (Game.paused)
			return;

		float t = Time.deltaTime;

		float targetZoom = Game.skater.groundDistance * 0.5f;
		
		// For example, groundDistance 50 and speed 20 give 2 + 1.4 = 3.4, which lies within 0..5.
		targetZoom = (Game.skater.groundDistance * 0.04f) + (Game.skater.stats.velocityMagnitude * 0.07f);
		
		if (targetZoom < zoomMin)
			targetZoom = zoomMin;
		
		if (targetZoom > zoomMax)
			targetZoom = zoomMax;
			
		// Focusing and grinding override the clamp with zoomMin, which FocusIn can make negative,
		// so the camera zooms in past its original size; a finished game forces -0.5.
		if (focusing)
			targetZoom = zoomMin;
		
		if (Game.skater.stats.grinding)
			targetZoom = zoomMin;
		
		if (Game.state == GameState.FINISHED)
			targetZoom = -0.5f;
		
		lerpZoom = Mathf.Lerp(lerpZoom, targetZoom, t * easeZoom);
		
		zoom = lerpZoom;
		
		// The main camera's size is originalSize + zoom, while the background and foreground
		// cameras use 5 + zoom * 0.1: zoom 3.4 gives them 5.34, so those layers change at a tenth
		// of the rate.
		targetSize = (originalSize + zoom);
		cameraMain.orthographicSize = targetSize;
		
		targetSize = (5.0f + (zoom * 0.1f));
		cameraBG.orthographicSize = targetSize;
		cameraFG.orthographicSize = targetSize;
		
		if (shaking)
		{
			float	s = shakeRange;
			containerPosition.x = Random.Range(-s, s);
			containerPosition.y = Random.Range(-s, s);
			containerTransform.position = containerPosition;
			
		}
	}
	
	public void StagePrepare ()
	{
		// Starts fully zoomed out, so Update eases the zoom back in.
		lerpZoom = zoomMax;
	}
	
	public void StageStart ()
	{
		if (tween != null)
			tween.Finish();
		
		// If Update has not run since StagePrepare, this puts lerpZoom back to the earlier zoom
		// and cancels the zoomed-out start.
		lerpZoom = zoom;
	}
	
	public void Shake()	{
		StartCoroutine(Shake(0.3f, 0.3f));
	}
	
	public	IEnumerator	Shake(float shakeRange, float shakeTime)	{
		
		shaking = true;
		// The parameter hides the field, so it is copied to the field for Update to read.
		this.shakeRange = shakeRange;
		yield return new WaitForSeconds(shakeTime);
		shaking = false;

		containerPosition.x = 0;
		containerPosition.y = 0;
		containerTransform.position = containerPosition;

	}
	
	public void FocusIn()	{
		FocusIn(-0.3f);
	}
	
	public void FocusIn(float amount)	{
		
		// Calls made while already focusing are ignored, so the first amount stays in force until
		// FocusOut.
		if (focusing)
			return;
		
		focusing = true;
		
		easePosition = 40.0f;
		easeZoom = 6.0f;
		zoomMin = amount;
		
	}
	
	public void FocusOut ()	{
		
		if (!focusing)
			return;
			
		focusing = false;
		
		ResetToDefaultSettings();
		
	}
	
	public IEnumerator FocusInOut(float amount, float delay)	{
		
		// FocusOut clears any earlier focus first; setting the fields directly then bypasses
		// FocusIn's guard, so the new amount takes effect. After the delay the defaults come back.
		FocusOut();
		
		focusing = true;
		
		easePosition = 40.0f;
		easeZoom = 6.0f;
		zoomMin = amount;
		
		yield	return new WaitForSeconds(delay);
		
		FocusOut ();
		
	}
	
	public void ResetToDefaultSettings ()	{
		
		easePosition = 10.0f;
		// The zoom ease rate is 1.1 normally, against 6 while focusing.
		easeZoom = 1.1f;
		easeContainer = 0.5f;
		zoomMin = 0.0f;
		zoomMax = 5.0f;
		
	}

}
