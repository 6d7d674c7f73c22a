using UnityEngine;
using System.Collections;

public class TimeTools {
	/// <summary>
	/// Waits seconds of unscaled time, so it also ends while timeScale is 0. Run it with
	/// StartCoroutine.
	/// </summary>
	public static IEnumerator WaitForRealSeconds(float seconds){
		float end = Time.realtimeSinceStartup + seconds;
		while (Time.realtimeSinceStartup < end) yield return null;
	}
}
