/*
 * Holds shared static tuning values; SkaterActions reads defaultTrickTime as the basic trick
 * length in seconds.
 */
using UnityEngine;

[System.Serializable]
public class SkaterConfig
{
	public static float grindSpeed = 10.0f;
	public static float baseSpeed = 17.0f;
	public static float accelerationMultiplyier = 1.0f;
	public static float gravityMultiplyier = 0.5f;
	public static float defaultTrickTime = 0.5f;
	public static float superTrickInterval = 2.0f;
	
}
