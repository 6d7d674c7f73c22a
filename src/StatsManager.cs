/*
 * Keeps the game-wide high scores and achievements in static fields and moves them between the
 * worlds, local saves and GameCenter. Awake creates the four score categories; ComputeScores
 * rebuilds the totals from every world, then syncs and saves them. Achievements come from a
 * resource file in LoadAchievements, which must run before the save, reset and report methods,
 * because they use the static field it sets. Both report methods do nothing unless GameCenter is
 * authenticated.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
[AddComponentMenu("DreamlandGame/StatsManager")]
public class StatsManager : MonoBehaviour
{
	public static Achievements achievements;
	public static Scores highScores;

	public void Awake()
	{
		useGUILayout = false;
		highScores = new Scores("DreamlandHighscores");
		highScores.Add("score");
		highScores.Add("coins");
		highScores.Add("specials");
		highScores.Add("combos");
	}

	public static void ComputeScores()
	{
		// A fresh Scores with the same id gathers every world's scores, then Sync merges it into
		// highScores before the save.
		var all = new Scores(highScores.id);
		for(var i=0;i<Dreamland.worlds.length;i++)
		{
			var world = Dreamland.worlds[i] as World;
			world.ComputeScores();
			all.Append(world.highScores);
		}
		highScores.Sync(all);
		highScores.Save();
	}

	public static void ResetScores()
	{
		for(var i=0;i<Dreamland.worlds.length;i++)
		{
			var world = Dreamland.worlds[i] as World;
			world.ResetScores();
		}
		highScores.Reset();
		highScores.Save();
	}

	public static void ReportScores()
	{
		if(!GameCenter.authenticated) return;
		GameCenter.ReportScore((int)highScores.Get("score").value,"score");
		GameCenter.ReportScore((int)highScores.Get("coins").value,"coins");
		GameCenter.ReportScore((int)highScores.Get("specials").value,"specials");
		GameCenter.ReportScore((int)highScores.Get("combos").value,"combos");
	}

	public static void LoadAchievements()
	{
		if(Dreamland.isLevelEditor) return;
		// Appending string.Empty turns the loaded resource into its string form, and a missing
		// resource into an empty string.
		var text = Resources.Load("Achievements/Achievements") + string.Empty;
		var items = JSONParse.JSONParse(text) as UnityScript.Lang.Array;
		achievements = new Achievements("Dreamland");
		achievements.AddItems(items);
		achievements.LoadAndSyncLocal();
		achievements.receiver = Dreamland.updater;
	}

	public static void SaveAchievements()
	{
		if(Dreamland.isLevelEditor) return;
		achievements.SaveLocal();
	}

	public static void ResetAchievements()
	{
		achievements.Reset();
		GameCenter.ResetAchievements();
	}

	public static void ReportAchievements()
	{
		if(!GameCenter.authenticated) return;
		var all = achievements.GetChanged();
		for(var i=0;i<all.length;i++)
		{
			var item = all[i] as AchievementItem;
			// The flag is cleared before reporting, so GetChanged no longer returns this item; the
			// cast truncates, so a ratio of 99.9 is sent as 99.
			item.hasChanged = false;
			GameCenter.ReportAchievement(item.id,(int)item.ratio);
		}
	}

	public static void ResetAll()
	{
		ResetAchievements();
		ResetScores();
	}

	public void OnApplicationQuit()
	{
		SaveAchievements();
	}

	public void OnApplicationPause(bool pause)
	{
		// pause is true when the app goes to the background, and a quit may never follow, so
		// achievements are saved then.
		if(pause) SaveAchievements();
	}

	public void OnAchievementDone(AchievementItem item)
	{
		AchievementReport.Add(item);
	}
}
