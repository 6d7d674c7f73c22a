/*
 * Base hook for button feedback: Setup stores the button's object and renderer, and OnPress and
 * OnRelease do nothing until overridden.
 */
using UnityEngine;

[System.Serializable]
public class ButtonBehaviour{
    public GameObject gameObject;
    public Renderer renderer;

    public virtual void Setup(GameObject gameObject, Renderer renderer){
        this.gameObject = gameObject;
        this.renderer = renderer;
    }

    public virtual void OnPress(){}
    public virtual void OnRelease(){}
}
