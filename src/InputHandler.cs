/*
 * Watches mouse button 0 once per frame and publishes the outcome as static flags and positions
 * for other components to read in the same frame. Every flag except isPressing is reset at the top
 * of Update, so each is true only in the frame of its event. A release within 0.15 s of the press
 * counts as a tap. A release within 0.5 s also records the vertical travel in sweepLength. Init
 * creates one updater object holding this component, and later calls return early.
 */
using UnityEngine;

[System.Serializable]
[AddComponentMenu("DORLABEX/Input/InputHandler")]
public class InputHandler : MonoBehaviour {
	public static GameObject updater;
	public static bool hasTap;
	public static bool hasPressed;
	public static bool hasReleased;
	public static bool hasReleasedWithoutMove;
	public static bool hasPressedWithoutTap;
	public static bool hasReleasedWithoutTap;
	public static bool hasMoved;
	public static bool hasMovedPressed;
	public static bool isPressing;
	public static Vector2 pressPosition;
	public static Vector2 releasePosition;
	public static Vector2 mousePosition;
	public static Vector2 mouseDelta;
	public static float sweepLength;
	
	private float pressCount;
	private float tapTime;
	private float sweepTime;
	private float sweepCount;
	
	public static void Init () {
		if( InputHandler.updater!=null ) return; 
		updater = new GameObject();
		updater.name = "zzz_InputHandlerUpdater";
		updater.AddComponent(typeof(InputHandler));
	}
	
	public virtual void Awake(){
		useGUILayout = false;
		tapTime = .15f;
		updater = gameObject;
		sweepTime = .5f;
	}
	
	public virtual void Update () {
		hasTap = false;
		hasPressed = false;
		hasReleased = false;
		hasPressedWithoutTap = false;
		hasReleasedWithoutTap = false;
		hasReleasedWithoutMove = false;
		hasMoved = false;
		hasMovedPressed = false;
		sweepLength = 0;
		
		if (Input.GetMouseButtonDown (0)) { //PRESS
			hasPressed=true;
			isPressing=true;
			// pressCount is the tap deadline; 0 marks that the long-hold flag has already fired
			// for this press.
			pressCount = Time.realtimeSinceStartup + tapTime;
			pressPosition = Input.mousePosition;
			sweepCount = Time.realtimeSinceStartup + sweepTime;
		}
		
		// Fires hasPressedWithoutTap exactly once, 0.15 s into a held press.
		if( isPressing && Time.realtimeSinceStartup>=pressCount && pressCount!=0 ){
			pressCount = 0;
			hasPressedWithoutTap = true;
		}
		
		if(Input.GetMouseButtonUp(0)){ //RELEASE
			hasReleased = true;
			isPressing = false;
			if( Time.realtimeSinceStartup < pressCount ){
				hasTap = true;
				// hasPressed was already reset this frame, so clearing it only matters when the
				// press and release arrive in the same frame.
				hasPressed = false;
			}else{
				hasReleasedWithoutTap = true;
			}
			releasePosition = Input.mousePosition;
			if( Time.realtimeSinceStartup<sweepCount ){
				// Positive for an upward flick, negative for a downward one; it stays 0 for slower
				// releases.
				sweepLength = releasePosition.y - pressPosition.y;
			}
		}
		
		// The delta is previous minus current, so moving right gives a negative x.
		mouseDelta = mousePosition-(Vector2)Input.mousePosition;
		mousePosition = Input.mousePosition;
		if(mouseDelta!=Vector2.zero){
			hasMoved = true;
		}
	}
}
