/*
 * Drags an object horizontally through pages that are spacing apart and snaps it to a page when
 * the pointer lifts. Update polls InputHandler: a press records the start position, dragging
 * follows the pointer, and a release calls Snap. Snap picks a page, tweens there and sends OnSnap
 * with the page index.
 */
using UnityEngine;

[AddComponentMenu("DL/Comps/Slider")]
public class Slider : MonoBehaviour{
    public int numPages;
    public float spacing;
    public GameObject receiver;
    [System.NonSerialized]
    public int currentPage;
    Transform transformCache;
    Vector3 pressPoint;
    Vector3 originalPosition;
    float posX;
    float minX;
    float maxX;

    public virtual void Awake(){
        useGUILayout = false;
        transformCache = transform;
        originalPosition = transformCache.localPosition;
        currentPage = 0;
        InputHandler.Init();
        maxX = originalPosition.x;
        // Example: 4 pages, spacing 10 and start x 0 give maxX 0 and minX -30.
        minX = originalPosition.x - (numPages - 1) * spacing;
        posX = 0;
    }
	public virtual void Update(){
		if(InputHandler.hasPressed) OnMouseDown();
		if(InputHandler.hasReleased) OnMouseUp();
		if(InputHandler.isPressing){
            var endPoint = CameraUI.instance.camera.ScreenToWorldPoint(Input.mousePosition);
            var startPoint = CameraUI.instance.camera.ScreenToWorldPoint(InputHandler.pressPosition);
            // The object's x at press plus the pointer's world-space travel since press, so the
            // grab point stays under the finger.
            var nextPos = (endPoint.x - (startPoint.x - pressPoint.x));
            transformCache.position = new Vector3(nextPos, transformCache.position.y, transformCache.position.z);
        }
        // Outside the range the position is pulled back every frame, even mid-drag. Beyond maxX, x
        // halves. Below minX, it moves halfway to minX: -40 becomes -35 with minX -30.
        if(transformCache.position.x > maxX)
            transformCache.position = new Vector3(transformCache.position.x * 0.5f, transformCache.position.y, transformCache.position.z);
        if(transformCache.position.x < minX)
            transformCache.position = new Vector3(transformCache.position.x - (transformCache.position.x - minX) * 0.5f, transformCache.position.y, transformCache.position.z);
    }
    public virtual void OnMouseDown()
    {
        pressPoint = transformCache.localPosition;
    }
	public virtual void OnMouseUp(){
        Snap();
    }
    public virtual void ResetPosition()
    {
        currentPage = 0;
        posX = 0;
        transformCache.localPosition = new Vector3(originalPosition.x, transformCache.localPosition.y, transformCache.localPosition.z);
    }
    private void Snap()
    {
        // Example with spacing 10, x -13 and previous posX 0: diff is 3 and pageX is -10, which is
        // not past the old page. Because 3 > 2, posX becomes -20 and currentPage 2.
        var diff = -transformCache.position.x % spacing;
        // pageX is x cut toward zero to a multiple of spacing. For positive x, % keeps the sign,
        // so 14 gives diff -4 and pageX 10.
        var pageX = transformCache.position.x + diff;
        // Example: from posX -20, x -11 gives pageX -10 and draggedBack true. diff 1 is under 8,
        // so the slider settles on -10, page 1.
        var draggedBack = pageX > posX + spacing / 2;
        posX = pageX;
        if(diff > spacing * 0.8f && draggedBack)
            posX = transformCache.position.x + diff - spacing;
        else if(diff > spacing * 0.2f && !draggedBack)
            posX = transformCache.position.x + diff - spacing;
        if(posX < minX)
            posX = minX;
        if(posX > maxX)
            posX = maxX;
        Tweener.MoveX(transformCache, posX, 0.3f, Curve.SINE_OUT).Start(true);
        currentPage = Mathf.RoundToInt(Mathf.Abs(posX) / spacing);
        GOTools.Send(receiver, "OnSnap", currentPage);
    }
}
