/*
 * Static switches read by gameplay code; AddScore, for one, doubles points when doubleScore is
 * set.
 */
using UnityEngine;

[System.Serializable]
public class PurchaseSettings{

	public static bool unlockAllStages;
	public static bool unblockAllStages;
	public static bool autoSuperTrick;
	public static bool removeAnimals;
	public static bool doubleScore;
}
