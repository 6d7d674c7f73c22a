/*
 * Turns a press and release into a sweep. On release it takes the direction from press to release
 * as an angle in degrees, and the distance from a smoothed trailing position to the release point;
 * hasSwept is set when that distance exceeds minSweepDistance. These results are static and reset
 * at the start of every update, so they hold only in the frame of release. The component reads
 * InputHandler's flags, and Init attaches it to the shared updater.
 */
using UnityEngine;

[System.Serializable]
[AddComponentMenu("DORLABEX/Input/GestureHandler")]
public class GestureHandler : MonoBehaviour {
	public static int SWEEP_NONE = 0;

	public static int SWEEP_UP = 1;
	public static int SWEEP_DOWN = 2;
	public static int SWEEP_LEFT = 3;
	public static int SWEEP_RIGHT = 4;
	public static int SWEEP_UP_LEFT = 5;
	public static int SWEEP_UP_RIGHT = 6;
	public static int SWEEP_DOWN_LEFT = 7;
	public static int SWEEP_DOWN_RIGHT = 8;

	public static bool hasSwept;
	public static float sweepAngle;
	public static float sweepDistance;
	public static float sweepDirection;
	public static float minSweepDistance;

	public float sensibility;
	public Vector3 lerpPosition;
	public Vector3 pressPosition;

	public static void Init () {
		InputHandler.Init();
		InputHandler.updater.AddComponent(typeof(GestureHandler));
	}
	
	public virtual void Awake(){
		useGUILayout = false;
		sensibility = 2;
		minSweepDistance = 5;
	}
	
	public virtual void Update () {
		hasSwept = false;
		sweepAngle = 0;
		sweepDistance = 0;
		if( InputHandler.hasPressed ) PressHandler();
		if( InputHandler.hasReleased ) ReleaseHandler();
		// lerpPosition trails the pointer by a factor of deltaTime*sensibility. A quick flick
		// leaves it far behind the release point, while a slow drag lets it catch up, so only fast
		// motions give a large sweepDistance.
		if( InputHandler.isPressing ) lerpPosition = Vector3.Lerp(lerpPosition,Input.mousePosition, Time.deltaTime*sensibility);
	}
	
	private void PressHandler () {
		pressPosition = Input.mousePosition;
		lerpPosition = Input.mousePosition;
	}
	
	private void ReleaseHandler () {
		sweepDistance = Vector3.Distance(lerpPosition, Input.mousePosition);
		float deltaX = pressPosition.x-Input.mousePosition.x;
		float deltaY = pressPosition.y-Input.mousePosition.y;
		// Atan2 takes the x difference first, so angles run clockwise from up. Release straight
		// above the press gives atan2(0,-d)=π, so 360; to the right gives -π/2, so 90; below gives
		// 0, so 180; to the left gives 270.
		float angle = Mathf.Atan2(deltaX,deltaY);
		sweepAngle = ((angle*360)/(Mathf.PI*2))+180;
		if( sweepDistance>minSweepDistance ) hasSwept = true;
	}
	
	public static bool CompareAngle(float desiredAngle, float precision){
		// Rounds to the nearest multiple of precision and folds 360 onto 0. For example, 350 with
		// precision 45 gives 7.78, which rounds to 8, so 360, then 0. Equality is exact, so
		// desiredAngle must itself be such a multiple.
		float deviceAngle = Mathf.Round(sweepAngle/precision) * precision;
		if( deviceAngle==360 ) deviceAngle = 0;
		return desiredAngle == deviceAngle ? true : false;
	}
}
