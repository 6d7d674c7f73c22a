/*
 * Drags a horizontal strip of pages with the pointer and snaps it to a page on release. Each
 * frame, Update reads InputHandler. A press stores the strip's position, and while dragging the
 * strip eases toward that position plus the pointer's travel. Release calls Snap, which picks the
 * target x and sends OnSelectPage with the page number. While nothing is pressed, the strip eases
 * toward snapPosition. Awake sets @lock, so nothing runs until another caller clears it.
 */
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Dreamland/LevelSelect/MenuSlider")]
public class  MenuSlider  : MonoBehaviour{
	
	public int currentPage;
	public int numPages;
	public float spacing;
	public Transform transformCache;
	public Vector3 pressPoint;
	public Vector3 originalPosition;
	public float posX;
	public float minX;
	public float maxX;
	public bool @lock = false;
	private Camera hitAreaCamera;
	private bool snapping = false;
	private float snapPosition;
	
	
	
	public virtual void  Awake (){
		useGUILayout = false;
		transformCache = transform;
		originalPosition = transformCache.localPosition;
		snapPosition = originalPosition.x;
		currentPage = 0;
		numPages = 3;
		spacing = 1200;
		
		InputHandler.Init();
		
		maxX = originalPosition.x;
		// With 3 pages of 1200, the strip may move from its start x to as far as 2400 left of it.
		minX = originalPosition.x - (numPages - 1) * spacing;
		posX = 0;
		
		@lock = true;
	}
	
	public virtual void  Update (){
		if (@lock) {
			return;
		}
		if (InputHandler.hasReleased) {
			OnMouseUp();
		}
		if (InputHandler.hasPressed) {
			OnMouseDown();
		}
		
		if (InputHandler.isPressing) {
			Vector3 worldPos  = CameraUI.instance.camera.ScreenToWorldPoint(Input.mousePosition);
			Vector3 pressWorldPos  = CameraUI.instance.camera.ScreenToWorldPoint(InputHandler.pressPosition);
			
			// The target is the strip's x at press plus the pointer's world-space travel since the
			// press.
			float tarX  = worldPos.x - (pressWorldPos.x - pressPoint.x);
			
			if (InputHandler.isPressing) {
				// Past either limit the target is pulled back by half, so overdragging meets
				// resistance.
				if (transformCache.localPosition.x > maxX) {
					tarX *= 0.5f;
				}
			}
			
			if (InputHandler.isPressing) {
				if (transformCache.localPosition.x < minX) {
					tarX -= (tarX - minX) * 0.5f;
				}
			}
			
			// A factor of 15 per second follows the pointer closely; after release a factor of 5
			// is used, so snapping is slower.
			float newX  = Mathf.Lerp(transformCache.localPosition.x, tarX, 15 * Time.deltaTime);
			Vector3 localPosition  = transformCache.localPosition;
			localPosition.x = newX;
			transformCache.localPosition = localPosition;
		}
		
		if (!(InputHandler.isPressing)) {
			float newX  = Mathf.Lerp(transformCache.localPosition.x, snapPosition, 5 * Time.deltaTime);
			Vector3 localPosition  = transformCache.localPosition;
			localPosition.x = newX;
			transformCache.localPosition = localPosition;
		}
		
		if (snapping) {
			if (Mathf.Abs(transformCache.localPosition.x - snapPosition) < 0.1f) {
				snapping = false;
			}
		}
	}
	
	public virtual void  Rebuild ( int numPages  ){
		currentPage = 0;
		this.numPages = numPages;
		spacing = 1200;
		maxX = originalPosition.x;
		minX = originalPosition.x - (numPages - 1) * spacing;
		posX = 0;
		snapPosition = originalPosition.x;
		
		Vector3 localPosition  = transformCache.localPosition;
		localPosition.x = 0;
		transformCache.localPosition = localPosition;
	}
	
	public virtual void  OnMouseDown (){
		pressPoint = transformCache.localPosition;
	}
	
	public virtual void  OnMouseUp (){
		Snap();
	}
	
	private void  Snap (){
		// Example: the strip starts on page 0 and is released at -1500. That gives offset 300 and
		// snapX -1200. sign is false and 300 exceeds 240, so posX becomes -2400, which stays
		// within minX, and currentPage is 2.
		float offset  = -transformCache.localPosition.x % spacing;
		float snapX  = transformCache.localPosition.x + offset;
		bool sign  = snapX > posX + spacing / 2;
		posX = snapX;
		
		if (offset > spacing * 0.8f && sign != false) {
			posX = transformCache.localPosition.x + offset - spacing;
		}
		else {
			if (offset > spacing * 0.2f && !sign) {
				posX = transformCache.localPosition.x + offset - spacing;
			}
		}
		if (posX < minX) {
			posX = minX;
		}
		if (posX > maxX) {
			posX = maxX;
		}
		
		snapPosition = posX;
		snapping = true;
		
		currentPage = Mathf.RoundToInt(Mathf.Abs(posX) / spacing);
		
		GOTools.Send(this.gameObject, "OnSelectPage", currentPage);
	}
}
