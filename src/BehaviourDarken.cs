/*
 * Button feedback by tint only: press sets the material's _Color to light grey and release sets it
 * to white. The scale is never touched.
 */
using UnityEngine;

[System.Serializable]
public class BehaviourDarken : ButtonBehaviour
{
    static public Color colorPress = new Color(0.8f, 0.8f, 0.8f, 1.0f);
    static public Color colorRelease = new Color(1.0f, 1.0f, 1.0f, 1.0f);
    private Color defaultColor;

    public override void Setup(GameObject gameObject, Renderer renderer)
    {
        base.Setup(gameObject, renderer);
        // Unlike BehaviourBounce, the release colour is fixed white rather than read from the
        // material, so a tinted material comes back white after one press.
        defaultColor = colorRelease;
    }
	
	public override void OnPress ()
    {
        if (renderer != null)
            renderer.material.SetColor("_Color", colorPress);
	}
	
	public override void OnRelease ()
    {
        if (renderer != null)
            renderer.material.SetColor("_Color", defaultColor);
	}

}
