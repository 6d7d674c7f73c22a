/*
 * A single UI camera that is kept across scene loads; a second instance destroys its own
 * GameObject in Awake. Shake runs a 0.3 s coroutine that raises the shaking flag. While the flag
 * is set, Update moves x and y to random values in ±10 each frame.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public	class	CameraUI	:	MonoBehaviour	{
	static	public	CameraUI instance;
	public	Transform transformCache;
	
	private	bool shaking;
	
	public	void	Awake()	{
		useGUILayout = false;
		if (instance != null)
			Destroy(gameObject);
		else	{
			instance = this;
			DontDestroyOnLoad(gameObject);
		}
		
		transformCache = transform;
		
	}
	
	public	void	Update()	{
		
		if (shaking)	{
			float	shakeRange = 10;
			Vector3	shakePosition = transformCache.position;
			shakePosition.x = Random.Range(-shakeRange, shakeRange);
			shakePosition.y = Random.Range(-shakeRange, shakeRange);
			transformCache.position = shakePosition;
			
		}
		
	}
	
	public	void	Shake()	{
		
		StartCoroutine(Shake(0.3f));
		
	}
	
	public	IEnumerator	Shake(float shakeTime)	{
		
		shaking = true;
		
		yield	return new WaitForSeconds(shakeTime);
		
		shaking = false;
		// When the shake ends the camera snaps to x = 0 and y = 0 with z kept, so it assumes its
		// rest position is the origin.
		Vector3	restPosition = transformCache.position;
		restPosition.x = 0;
		restPosition.y = 0;
		transformCache.position = restPosition;
		
	}
	
}
