/*
 * Each LateUpdate raycasts the pointer through the UI camera against layer 9 and messages the
 * object that owns the hit collider. A press sends Press to the hit collider. A release sends
 * FocusOut to the pressed collider, then Release if both ends hit the same collider less than 100
 * pixels apart, otherwise FocusOut to the release collider. Init attaches the component to
 * InputHandler's shared object only once.
 */
using UnityEngine;

[AddComponentMenu("DL/Comps/ButtonUpdater")]
public class ButtonUpdater : MonoBehaviour{
	public static bool disableInteraction = false;
	public static GameObject updater;
	public RaycastHit hit;
	public Camera renderCamera;
    public Collider pressCollider;
    public Collider releaseCollider;

    public virtual void Awake(){
        useGUILayout = false;
    }
	public virtual void Start (){
		CacheCamera();
    }
	public virtual void LateUpdate (){
		// disableInteraction is a static switch that stops every button message.
		if(disableInteraction) return;
		if(InputHandler.hasPressed){
            pressCollider = GetCollider();
            releaseCollider = null;
            NotifyCollider(pressCollider, "Press");
		}
		if(InputHandler.hasReleased){
			releaseCollider = GetCollider();
            NotifyCollider(pressCollider, "FocusOut");
			// Example: a press at (0,0) and a release at (60,80) are exactly 100 pixels apart,
			// which is not under 100, so no Release is sent.
			if(Vector3.Distance(InputHandler.pressPosition, InputHandler.releasePosition) < 100.0f){
                if(pressCollider == releaseCollider)
                    NotifyCollider(releaseCollider, "Release");
            }
            else
                NotifyCollider(releaseCollider, "FocusOut");
            pressCollider = null;
		}
    }
	public virtual Collider GetCollider(){
		CacheCamera();
		var ray = renderCamera.ScreenPointToRay(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
		if (Physics.Raycast(ray, out hit, 200, 1 << 9))
			return hit.collider;
		return null;
	}
	public virtual void NotifyCollider(Collider colliderCache, string message){
		if(colliderCache == null) return;
		GOTools.Send(colliderCache.gameObject, message);
	}
    private void CacheCamera()
    {
        if(renderCamera != null) return;
        renderCamera = GameObject.FindWithTag("CameraUI").camera;
    }
    public static void Init(){
        if(updater != null) return;
        InputHandler.Init();
        InputHandler.updater.AddComponent(typeof(ButtonUpdater));
        updater = InputHandler.updater;
    }
}
