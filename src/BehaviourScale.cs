/*
 * Button feedback by scale only: press tweens the object up to maxScale (1.1 by default) over 0.2
 * s with a back-out curve, and release tweens it back to 1 with sine-out. Setup reuses an existing
 * TweenableGameObject or adds one.
 */
using UnityEngine;

[System.Serializable]
public class BehaviourScale : ButtonBehaviour
{
	public TweenableGameObject tween;
	
	public float maxScale;

    public BehaviourScale(float maxScale) { this.maxScale = maxScale; }
    public BehaviourScale() : this(1.1f) { }
    public override void Setup(GameObject gameObject, Renderer renderer)
    {
		tween = gameObject.GetComponent(typeof(TweenableGameObject)) as TweenableGameObject;
		
		if (tween == null)
			tween = gameObject.AddComponent(typeof(TweenableGameObject)) as TweenableGameObject;
		
		tween.useRealTime = true;
		
		base.Setup(gameObject, renderer);
	}
	
	public override void OnPress ()
    {
		// tween is used without a null check, so Setup must have run first.
		tween.ScaleTo(maxScale, 0.2f, Curve.BACK_OUT);
		
	}
	
	public override void OnRelease ()
    {
		tween.ScaleTo(1.0f, 0.2f, Curve.SINE_OUT);
		
	}

}
