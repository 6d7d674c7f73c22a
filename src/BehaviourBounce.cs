/*
 * Button feedback that, on press, tweens the object's scale up to maxScale (1.2 by default) with
 * an overshooting curve and tints its material grey. On release it scales back to 1 and restores
 * the colour read during Setup. Setup finds or adds the TweenableGameObject, so it must run before
 * OnPress or OnRelease.
 */
using UnityEngine;

[System.Serializable]
public class BehaviourBounce : ButtonBehaviour
{
    public TweenableGameObject tween;

    public float maxScale;
    static public Color colorPress = new Color(0.8f, 0.8f, 0.8f, 1.0f);
    static public Color colorRelease = new Color(1.0f, 1.0f, 1.0f, 1.0f);
    private Color defaultColor;

    public BehaviourBounce(float scale) { maxScale = scale; }
    public BehaviourBounce() { maxScale = 1.2f; }
    public override void Setup(GameObject gameObject, Renderer renderer)
    {
        tween = gameObject.GetComponent(typeof(TweenableGameObject)) as TweenableGameObject;

        if (tween == null)
            tween = gameObject.AddComponent(typeof(TweenableGameObject)) as TweenableGameObject;

        tween.useRealTime = true;

        base.Setup(gameObject, renderer);

        // The material's own _Color is saved so that release restores a custom tint rather than
        // plain white; with no renderer it falls back to white.
        if (renderer)
            defaultColor = renderer.material.GetColor("_Color");
        else
            defaultColor = colorRelease;
    }

    public override void OnPress()
    {
        tween.ScaleTo(maxScale, 0.2f, Curve.BACK_OUT);

        // The tint is skipped when there is no renderer, but the scale tween still runs.
        if (renderer != null)
            renderer.material.SetColor("_Color", colorPress);
    }

    public override void OnRelease()
    {
        tween.ScaleTo(1.0f, 0.2f, Curve.SINE_OUT);

        if (renderer != null)
            renderer.material.SetColor("_Color", defaultColor);
    }

}
