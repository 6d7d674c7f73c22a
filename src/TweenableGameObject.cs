using UnityEngine;

/// <summary>
/// Tweens its own object: alpha, scale relative to the scale it woke with, and local x or y.
/// Each call starts at once and replaces the running tween of that property. The tweens run in
/// this behaviour's Update, so they wait while the object is inactive.
/// </summary>
[AddComponentMenu("Dreamland/TweenableGameObject")]
public class TweenableGameObject : MonoBehaviour {
	public Transform transformCache;
	public Vector3 originalPosition;
	public Vector3 originalScale;
	// true runs the tweens on real time, so they go on while the game is paused
	public bool useRealTime;

	private bool ready;
	private Tween alphaTween;
	private Tween scaleTween;
	private Tween moveXTween;
	private Tween moveYTween;

	public void Awake(){
		Init();
	}

	// Also run by the first tween call when another script's Awake calls it before this Awake.
	private void Init(){
		if (ready) return;
		ready = true;
		useGUILayout = false;
		transformCache = transform;
		originalPosition = transformCache.localPosition;
		originalScale = transformCache.localScale;
	}

	public void Update(){
		if (alphaTween != null) alphaTween.Update();
		if (scaleTween != null) scaleTween.Update();
		if (moveXTween != null) moveXTween.Update();
		if (moveYTween != null) moveYTween.Update();
	}

	public void AlphaTo(float to, float time){
		AlphaTo(to, time, Curve.LINEAR);
	}

	public void AlphaTo(float to, float time, Curve curve){
		Init();
		alphaTween = Run(alphaTween, Tweener.AlphaTo(gameObject, to, time, curve));
	}

	/// <summary>
	/// scale multiplies originalScale on every axis: 1 is the scale the object woke with.
	/// </summary>
	public void ScaleTo(float scale, float time){
		ScaleTo(scale, time, Curve.LINEAR);
	}

	public void ScaleTo(float scale, float time, Curve curve){
		ScaleTo(new Vector3(scale, scale, scale), time, curve);
	}

	/// <summary>
	/// Each axis of scale multiplies that axis of originalScale.
	/// </summary>
	public void ScaleTo(Vector3 scale, float time, Curve curve){
		Init();
		scaleTween = Run(scaleTween, Tweener.ScaleTo(transformCache, Vector3.Scale(originalScale, scale), time, curve));
	}

	public void MoveX(float x, float time, Curve curve){
		Init();
		moveXTween = Run(moveXTween, Tweener.MoveX(transformCache, x, time, curve));
	}

	public void MoveY(float y, float time){
		MoveY(y, time, Curve.LINEAR);
	}

	public void MoveY(float y, float time, Curve curve){
		Init();
		moveYTween = Run(moveYTween, Tweener.MoveY(transformCache, y, time, curve));
	}

	private Tween Run(Tween old, Tween tween){
		if (old != null) old.Stop();
		tween.free = false;
		tween.Start(useRealTime);
		return tween;
	}
}
