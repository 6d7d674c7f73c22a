/*
 * Global static switches and values, set before play and read by other classes; Purchase.Init, for
 * one, reads awaysClearPurchases.
 */
using UnityEngine;

[System.Serializable]
public class Settings {
	
	public static bool debug;
	public static bool skipCredits;
	public static bool muteSound;

	public static bool awaysReset;
	public static bool awaysClearPurchases;
	public static int numStagesWithTutorial = 5;
	public static bool useFakePurchase;

	/// <summary>
	/// Defaults to the Android platform, matching the default device string.
	/// </summary>
	public static Platform platform = Platform.ANDROID;
	
	public static string region = "br";
	
	public static string device = "android";
	
	public static int starsForUnblockPacks = 25;
	
	public static int unblockedStages;
	public static int unlockedStages;
}
