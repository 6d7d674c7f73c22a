/*
 * Base points for each scoring event. Stage.AddScore multiplies each by multiplier, so a super
 * trick gives 20*10 = 200.
 */
using UnityEngine;

[System.Serializable]
public class ScoreSpecs{

	public static int coin = 1;
	public static int touchTheClouds = 3;
	public static int grind = 2;
	public static int trick = 1;
	public static int combo = 1;
	public static int superTrick = 20;
	public static int finishStage = 1;
	public static float multiplier = 10;

}
