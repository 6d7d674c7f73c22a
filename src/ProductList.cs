/*
 * Scrolls a list vertically by dragging. Each frame it reads press and release from InputHandler;
 * while dragging and not locked, the target y follows the pointer's movement in UI camera world
 * units since the press, relative to where the list was at that moment. The target is clamped and
 * the list eases toward it.
 */
using UnityEngine;

[AddComponentMenu("Dreamland/ShopScreen/ProductList")]public class ProductList : MonoBehaviour
{
	public float height;
	public bool dragging;
	public float topPosition;
	public Transform transformCache;
	public Vector3 mousePressPosition;
	public float positionY;
	public float targetPositionY;
	/// <summary>
	/// Locking stops the target from following the pointer, but easing toward the last target
	/// continues.
	/// </summary>
	public bool @lock;
	public virtual void Awake()
	{
		useGUILayout = false;
		transformCache = transform;
		topPosition = transformCache.localPosition.y;
	}
	public virtual void SetHeight(float value)
	{
		height = value;
	}
	public virtual void Update()
	{
		if (InputHandler.hasReleased)
		{
			// Release is handled before press, so a release and a new press in one frame leave
			// dragging on.
			OnMouseUp();
		}
		if (InputHandler.hasPressed)
		{
			OnMouseDown();
		}
		Vector3 worldPoint;
		if (dragging && !@lock)
		{
			worldPoint = CameraUI.instance.camera.ScreenToWorldPoint(Input.mousePosition);
			float dragOffset = worldPoint.y - mousePressPosition.y;
			targetPositionY = positionY + dragOffset;
		}
		// With height 1000 the list can scroll from 0 to 650, with 350 units of height as visible
		// area.
		targetPositionY = Mathf.Clamp(targetPositionY,0,height - 350);
		// A factor of 10 times the frame time covers about a sixth of the remaining distance per
		// frame at 60 frames per second.
		float newPositionY = Mathf.Lerp(transformCache.localPosition.y,targetPositionY,10 * Time.deltaTime);
		Vector3 position = transformCache.localPosition;
		position.y = newPositionY;
		transformCache.localPosition = position;
	}
	public virtual void OnMouseDown()
	{
		positionY = transformCache.localPosition.y;
		mousePressPosition = CameraUI.instance.camera.ScreenToWorldPoint(Input.mousePosition);
		dragging = true;
	}
	public virtual void OnMouseUp()
	{
		dragging = false;
	}
}
