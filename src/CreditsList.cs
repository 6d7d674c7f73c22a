/*
 * Runs a scrolling credits panel: while shown, the image drifts upward with a speed that eases
 * toward 200 units per second, and the user can drag it vertically by pressing on the panel's own
 * collider. Once the image passes 1980 units above its start it wraps to y = -500. Show and Hide
 * fade the child logos; Hide waits 0.2 s before deactivating and checks shown again, so a quick
 * re-Show is not undone. Awake starts every logo transparent and removes the six button components
 * and their colliders.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Dreamland/CreditsList")]
public class CreditsList : MonoBehaviour
{
	public GameObject image;
	public bool shown;
	/// <summary>
	/// Starts at 0, so the first drift after showing ramps up from rest.
	/// </summary>
	private float speed;
	private bool dragging;
	private Vector3 dragStartPosition;
	private Vector3 imagePressPosition;
	private float imageStartPosition;
	private float imageEndPosition;

	public Button btnDL;
	public Button btnBB;
	public Button btnBLG;
	public Button btnPetit;
	public Button btnAlambique;
	public Button btnZoo;

	// ======================================================================
	// init
	// ----------------------------------------------------------------------

	public virtual void Awake ()
	{
		Component[] tweens = image.GetComponentsInChildren(typeof(TweenableGameObject));
		TweenableGameObject tween;
		foreach ( Component component in tweens )
		{
			tween = component as TweenableGameObject;
			tween.AlphaTo(0, 0, Curve.LINEAR);
		}

		Destroy(btnDL);
		Destroy(btnBB);
		Destroy(btnBLG);
		Destroy(btnPetit);
		Destroy(btnAlambique);
		Destroy(btnZoo);

		// Destroy is deferred to the end of the frame, so the button references from the lines
		// above are still usable here.
		Destroy(btnDL.collider);
		Destroy(btnBB.collider);
		Destroy(btnBLG.collider);
		Destroy(btnPetit.collider);
		Destroy(btnAlambique.collider);
		Destroy(btnZoo.collider);
	}

	public virtual void Start ()
	{
		// Captured once so Show can reset the image to this height each time.
		imageStartPosition = image.transform.localPosition.y;
		imageEndPosition = imageStartPosition + 1980;
	}

	// ======================================================================
	// update
	// ----------------------------------------------------------------------
	
	public virtual void Update ()
	{
		if ( !shown ) return;

		if ( Input.GetMouseButtonDown(0) )
		{
			// A drag begins only when the press lands on this panel's collider, checked through
			// ValidatePosition.
			if ( ValidatePosition(Input.mousePosition.x, Input.mousePosition.y) )
			{
				dragging = true;
				dragStartPosition = Input.mousePosition;
				imagePressPosition = image.transform.localPosition;
			}
		}
		// A press and release in the same frame leave dragging false, so the image does not jump.
		if ( Input.GetMouseButtonUp(0) ) dragging = false;

		if ( dragging )
		{
			// Screen pixels map one to one onto local units: pressing at y = 100 and moving to y =
			// 160 puts the image 60 units above where it was pressed.
			float dy = Input.mousePosition.y - dragStartPosition.y;
			Vector3 position = image.transform.localPosition;
			position.y = imagePressPosition.y + dy;
			image.transform.localPosition = position;
		}
		else
		{
			Vector3 position = image.transform.localPosition;
			position.y = image.transform.localPosition.y + (speed * Time.deltaTime);
			image.transform.localPosition = position;

			// With t = deltaTime * 2, at 60 fps about 3% of the gap to 200 is closed each frame.
			speed = Mathf.Lerp(speed, 200, Time.deltaTime * 2);
		}

		// Also checked while dragging, so dragging past the end wraps the image as well.
		if ( image.transform.localPosition.y > imageEndPosition )
		{
			Vector3 position = image.transform.localPosition;
			position.y = -500;
			image.transform.localPosition = position;
		}
	}

	// ======================================================================
	// methods        
	// ----------------------------------------------------------------------

	public virtual void Show ()
	{
		if ( shown ) return;
		shown = true;
		GOTools.Show(gameObject);

		ShowAllLogos();

		Vector3 position = image.transform.localPosition;
		position.y = imageStartPosition;
		image.transform.localPosition = position;
	}

	public virtual void Hide ()
	{
		if ( !shown ) return;
		shown = false;

		HideAllLogos();

		StartCoroutine_Auto( CompleteHide() );
	}

	//------------------------------------------------------------------

	private IEnumerator CompleteHide ()
	{
		yield return new WaitForSeconds(0.2f);

		// Rechecking shown keeps a Show that arrives during the 0.2 s wait from being hidden.
		if ( !shown ) GOTools.Hide(gameObject);
	}

	//------------------------------------------------------------------

	public virtual bool ValidatePosition (float positionX, float positionY)
	{
		RaycastHit hit = new RaycastHit();
		Camera cameraUI = GameObject.FindWithTag("CameraUI").camera;
		Ray ray = cameraUI.ScreenPointToRay(new Vector3(positionX, positionY, 0));
		int layerMask = 1 << 9;

		// Only the nearest hit on layer 9 within 200 units counts, so any other layer-9 collider
		// in front of the panel makes this return false.
		if ( Physics.Raycast(ray, out hit, 200, layerMask) )
		{
			if ( hit.collider == gameObject.collider ) return true;
		}

		return false;
	}

	//------------------------------------------------------------------

	private void ShowAllLogos ()
	{
		Component[] tweens = image.GetComponentsInChildren(typeof(TweenableGameObject));

		TweenableGameObject tween;
		foreach ( Component component in tweens )
		{
			tween = component as TweenableGameObject;
			// The instant alpha reset makes every logo fade in from zero, even if a previous
			// fade-out had not finished.
			tween.AlphaTo(0, 0, Curve.LINEAR);
			tween.AlphaTo(1, 0.2f, Curve.LINEAR);
		}
	}

	private void HideAllLogos ()
	{
		Component[] tweens = image.GetComponentsInChildren(typeof(TweenableGameObject));

		TweenableGameObject tween;
		foreach ( Component component in tweens )
		{
			tween = component as TweenableGameObject;
			tween.AlphaTo(0, 0.2f, Curve.LINEAR);
		}
	}

	//------------------------------------------------------------------

	public virtual void OnBtnClick (Button target)
	{
		string link = string.Empty;
		
		Button actual = target;
		// Matches the target against the six button fields; if none match, link stays empty before
		// OpenURL is called.
		if ( actual == btnDL ) link = "http://studio.example";
		else if ( actual == btnBB ) link = "http://skater.example/";
		else if ( actual == btnBLG ) link = "http://www.group.example/";
		else if ( actual == btnPetit ) link = "http://www.animation.example/";
		else if ( actual == btnAlambique ) link = "http://branch.example";
		else if ( actual == btnZoo ) link = "http://www.entertainment.example/";

		Application.OpenURL(link);
	}
}
