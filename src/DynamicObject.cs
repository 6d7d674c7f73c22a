/*
 * Caches the collider, the renderer and the starting trigger flag, and tracks visibility from
 * Unity's camera callbacks. Start calls OnBecameInvisible, so the object counts as hidden until
 * Unity first reports it visible.
 */
using UnityEngine;

[AddComponentMenu("DL/Comps/DynamicObject")]
public class DynamicObject : MonoBehaviour{
	private bool isVisible = false;
	private Collider colliderCache;
	private Renderer rendererCache;
	private bool defaultTrigger;
	public virtual void Start () {
        useGUILayout = false;
		colliderCache = collider;
		rendererCache = renderer;
		if(colliderCache != null)
			defaultTrigger = colliderCache.isTrigger;
		OnBecameInvisible();
	}
	public virtual void OnBecameVisible () {
        isVisible = true;
	}
	
	public virtual void OnBecameInvisible () {
        isVisible = false;
    }
}
