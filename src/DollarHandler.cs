/*
 * Records the pointer's path during one press as a list of points, and on release hands that list
 * to the recognizer. The result is exposed through static fields. Init must run first: it makes
 * sure the shared input updater exists, attaches this component to it, and creates the recognizer
 * and the point list. Nothing is recorded until Enable is called. The component reads
 * InputHandler's press and release flags, so it relies on that component's per-frame state.
 */
using UnityEngine;

[System.Serializable]
public class DollarHandler : MonoBehaviour {
	public static GameObject updater;
	public static bool enable;

	public static bool recording;
	public static float recordTimeRatio;
	public static UnityScript.Lang.Array points;
	public static DollarRecognizer dollar;
	public static Result lastResult;

	public static Point lastPoint;

	public static bool hasMadeGesture;

	private float time;

	public static void Init () {
		InputHandler.Init();
		InputHandler.updater.AddComponent(typeof(DollarHandler));
		enable = false;
		recordTimeRatio = .02f;
		dollar = new DollarRecognizer();
		points = new UnityScript.Lang.Array();
		lastPoint = new Point(0,0);
	}
	
	public virtual void Start(){
		useGUILayout = false;
	}
	
	public virtual void Update () {
		if( !enable ) return;
		// hasMadeGesture lasts one frame: it is cleared at the start of every update and set by
		// Process only in the frame of release.
		hasMadeGesture = false;
		if( InputHandler.isPressing && recording==false ){
			recording = true;
			points = new UnityScript.Lang.Array();
			RecordPosition();
			// With recordTimeRatio at .02, a point is sampled at most once per frame and no more
			// often than every 0.02 seconds of real time, whatever the frame rate.
			time = Time.realtimeSinceStartup + recordTimeRatio;
		}
		if( recording && Time.realtimeSinceStartup>time ){
			time = Time.realtimeSinceStartup + recordTimeRatio;
			RecordPosition();
		}	
		if( InputHandler.hasReleased && recording ){
			recording=false;
			Process();
		}
	}
	
	public virtual void RecordPosition(){
		if( !recording ) return;
		// Screen y grows upward, so negating it gives y that grows downward. A point equal to
		// lastPoint is skipped, and lastPoint survives between strokes, so a stroke starting
		// exactly where the last one ended drops its first point.
		Point p = new Point(Input.mousePosition.x,-Input.mousePosition.y);
		if( lastPoint.X!=p.X || lastPoint.Y!=p.Y ){
			points.Push(p);
			lastPoint = p;
		}
	}
	
	public virtual void Process(){
		// A stroke with fewer than four distinct points is ignored and leaves lastResult and
		// hasMadeGesture unchanged.
		if( points.length<4 ) return;
		lastResult = dollar.Recognize(points,false);
		hasMadeGesture = true;
	}
	
	public virtual void PrintLastResult(){
		Debug.Log("DOLLAR RESULT: "+lastResult.Name+" SCORE: "+lastResult.Score+" LENGTH: "+points.length);
	}
	
	public static void Enable(){
		enable = true;
	}
	
	public static void Disable(){
		enable=false;
		hasMadeGesture = false;
		recording = false;
	}
}
