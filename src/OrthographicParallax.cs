/*
 * Moves a layer by a fraction of the camera's position each frame, per axis: position = start +
 * camera * factor, with z fixed at its start value. With factorX 0.5, camera x 20 and start x 3,
 * the layer sits at x 13. Start requires cameraCache to be assigned.
 */
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Acme/OrthographicParallax")]
public class OrthographicParallax : MonoBehaviour
{
	public Transform transformCache;
	public Vector3 originalPosition;
	
	public Transform cameraTransform;
	public Camera cameraCache;
	
	public float factorX;
	public float factorY;
	
	private Vector3 position;
	
	public void Start()
	{
		useGUILayout = false;
		transformCache = transform;
		originalPosition = transformCache.position;
		cameraTransform = cameraCache.transform;
		position = originalPosition;
	}
	
	public void Update () {
		
		// Update stops early when there is no camera transform.
		if (cameraTransform == null)
			return;
		
		position.x = originalPosition.x + (cameraTransform.position.x * factorX);
		position.y = originalPosition.y + (cameraTransform.position.y * factorY);
		transformCache.position = position;
		
	}
}
