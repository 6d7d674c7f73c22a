/*
 * Static helpers: the constant 2π and random values from Unity's global generator.
 */
using UnityEngine;

[System.Serializable]
public class Math {
	
	public static float DOUBLE_PI = Mathf.PI*2;
	
	public static float RandomRange2(float minA,float maxA, float minB, float maxB) {
		// Chooses either range with equal odds, then a value within it; for example (-5,-1,1,5)
		// avoids values near zero.
		return UnityEngine.Random.value>=.5 ? UnityEngine.Random.Range(minB, maxB) : UnityEngine.Random.Range(minA, maxA);
	}
	
	public static Vector3 RandomVector3 () {
		return new Vector3(UnityEngine.Random.value, UnityEngine.Random.value, UnityEngine.Random.value);
	}
}
