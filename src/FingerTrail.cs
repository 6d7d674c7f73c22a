using UnityEngine;

[AddComponentMenu("Dreamland/FingerTrail")]
public class FingerTrail : MonoBehaviour
{
	/// <summary>
	/// Cached so Update does not fetch transform on every frame.
	/// </summary>
	public Transform transformCache;

	public virtual void Awake ()
	{
		useGUILayout = false;

		transformCache = transform;
	}

	public virtual void Update ()
	{
		if ( Game.paused ) return;
		if ( Game.state != GameState.RUNNING ) return;

		Vector3 v = CameraUI.instance.camera.ScreenToWorldPoint(Input.mousePosition);

		float x = v.x;
		Vector3 position = transformCache.position;
		position.x = x;
		transformCache.position = position;

		// Only x and y follow the pointer; z stays at the object's own depth.
		float y = v.y;
		Vector3 position2 = transformCache.position;
		position2.y = y;
		transformCache.position = position2;
	}
}
