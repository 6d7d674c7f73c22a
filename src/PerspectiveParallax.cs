/*
 * Applies the same parallax formula as OrthographicParallax, start + camera * factor per axis, but
 * in LateUpdate. LateUpdate runs after every Update, so the layer follows camera moves made
 * earlier in the same frame. Both factors default to 1, which makes the layer move fully with the
 * camera.
 */
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Acme/PerspectiveParallax")]
public class PerspectiveParallax : MonoBehaviour
{
	private Transform transformCache;
	private Vector3 originalPosition;
	
	public Camera cameraCache;
	private Transform cameraTransform;
	
	public float factorX	= 1;
	public float factorY	= 1;
	
	public	void	Start()	{
		useGUILayout = false;
		transformCache = transform;
		originalPosition = transformCache.position;
		cameraTransform = cameraCache.transform;
	}
	
	public	void	LateUpdate()	{
		
		if (cameraTransform == null)	return;
		
		float x;
		
		x = originalPosition.x + (cameraTransform.position.x * factorX);

		// x and y are written separately, and z is kept from the current position.
		Vector3 layerPosition = transformCache.position;
		layerPosition.x = x;
		transformCache.position = layerPosition;
		
		float y;
		
		y = originalPosition.y + (cameraTransform.position.y * factorY);
		
		layerPosition = transformCache.position;
		layerPosition.y = y;
		transformCache.position = layerPosition;
		
	}
}
