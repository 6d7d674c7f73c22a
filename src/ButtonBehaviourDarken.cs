/*
 * Tints the stored renderer's _Color to 70% grey while pressed and back to white on release. It
 * does nothing when no renderer was given.
 */
using UnityEngine;

[System.Serializable]
public class ButtonBehaviourDarken:ButtonBehaviour{
    public static Color colorPress = new Color(0.7f, 0.7f, 0.7f, 1.0f);
    public static Color colorRelease = new Color(1.0f, 1.0f, 1.0f, 1.0f);

    public override void OnPress()
    {
        if(renderer != null)
            renderer.material.SetColor("_Color", colorPress);
    }

    public override void OnRelease()
    {
        if(renderer != null)
            renderer.material.SetColor("_Color", colorRelease);
    }
}
