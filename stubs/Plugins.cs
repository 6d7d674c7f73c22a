// Stand-ins for the device and service plugins (analytics, ads, game center, store, system
// properties, local notifications, native alerts, web views). No device or service runs here:
// each prints one line of what it was asked and answers by SendMessage where the scripts wait.
using System.Collections.Generic;
using UnityEngine;

// Delivers the plugins' answers on the next frame, as the device would.
public class PluginAnswers : MonoBehaviour
{
	static PluginAnswers courier;
	List<object[]> pending = new List<object[]>(); // receiver, method, argument, frame asked

	public static void Say(string plugin, string text)
	{
		System.Console.WriteLine("[" + plugin + "] " + text);
	}

	// receiver is a GameObject or the name of one; a null argument calls the method without one.
	public static void Later(object receiver, string method, object argument)
	{
		if (courier == null)
		{
			GameObject go = new GameObject("PluginAnswers");
			Object.DontDestroyOnLoad(go);
			courier = go.AddComponent<PluginAnswers>();
		}
		courier.pending.Add(new object[] { receiver, method, argument, Time.frameCount });
	}

	public static void Now(object receiver, string method, object argument)
	{
		GameObject target = receiver as GameObject;
		if (receiver is string) target = GameObject.Find((string) receiver);
		if (target == null) Say("PluginAnswers", "no object " + receiver + " for " + method);
		else if (argument == null) target.SendMessage(method);
		else target.SendMessage(method, argument);
	}

	void Update()
	{
		foreach (object[] answer in pending.ToArray())
		{
			if ((int) answer[3] >= Time.frameCount) continue;
			pending.Remove(answer);
			Now(answer[0], (string) answer[1], answer[2]);
		}
	}
}

public static class Tracker
{
	public static void LogEvent(string name, bool timed, string parameters = "")
	{
		PluginAnswers.Say("Tracker", "LogEvent " + name + (timed ? " (timed) " : " ") + parameters);
	}

	public static void EndTimedEvent(string name, string parameters = "")
	{
		PluginAnswers.Say("Tracker", "EndTimedEvent " + name + " " + parameters);
	}
}

public static class AdMobPlugin
{
	public static bool locked;

	public static void Show(string receiver)
	{
		PluginAnswers.Say("AdMobPlugin", "Show an ad; dismissed at once, answering " + receiver);
		PluginAnswers.Later(receiver, "OnAdMobDismiss", null);
	}
}

public static class GameCenter
{
	public static bool authenticated;
	public static GameObject listener;
	// Best reported score per leaderboard and reported percent per achievement.
	public static Dictionary<string, int> scores = new Dictionary<string, int>();
	public static Dictionary<string, int> achievements = new Dictionary<string, int>();

	public static void Init()
	{
		PluginAnswers.Say("GameCenter", "Init");
	}

	public static void AuthenticateLocalPlayer()
	{
		authenticated = true;
		PluginAnswers.Say("GameCenter", "AuthenticateLocalPlayer: signed in as LocalPlayer");
		PluginAnswers.Later(listener, "OnLocalPlayerAuthenticated", "LocalPlayer");
	}

	public static void ReportScore(int score, string leaderboard)
	{
		PluginAnswers.Say("GameCenter", "ReportScore " + leaderboard + " " + score);
		if (!scores.ContainsKey(leaderboard) || scores[leaderboard] < score) scores[leaderboard] = score;
	}

	public static void ReportAchievement(string id, int percent)
	{
		PluginAnswers.Say("GameCenter", "ReportAchievement " + id + " " + percent + "%");
		achievements[id] = percent;
	}

	public static void ResetAchievements()
	{
		PluginAnswers.Say("GameCenter", "ResetAchievements");
		achievements.Clear();
	}

	public static void ShowLeaderboards()
	{
		PluginAnswers.Say("GameCenter", "ShowLeaderboards; closed at once");
		foreach (KeyValuePair<string, int> score in scores) PluginAnswers.Say("GameCenter", "  leaderboard " + score.Key + ": " + score.Value);
		foreach (KeyValuePair<string, int> item in achievements) PluginAnswers.Say("GameCenter", "  achievement " + item.Key + ": " + item.Value + "%");
		PluginAnswers.Later(listener, "OnLeaderboardsClose", null);
	}
}

// The store answers unpaid; only a test's own call to PayNextPurchaseForTest makes the next
// purchase succeed.
public static class StorePlugin
{
	static bool payNext;

	public static void PayNextPurchaseForTest()
	{
		payNext = true;
	}

	public static void Purchase(string productId, string receiver)
	{
		bool paid = payNext;
		payNext = false;
		PluginAnswers.Say("StorePlugin", "Purchase " + productId + ": " + (paid ? "paid (test)" : "not paid"));
		PluginAnswers.Later(receiver, paid ? "OnPurchaseSuccess" : "OnPurchaseFail", productId);
	}
}

public static class SystemUtils
{
	public static void GetDevice(string receiver)
	{
		PluginAnswers.Say("SystemUtils", "GetDevice: " + SystemInfo.deviceModel);
		PluginAnswers.Later(receiver, "OnGetDevice", SystemInfo.deviceModel);
	}

	public static void GetProperty(string receiver, string key, string callback)
	{
		PluginAnswers.Say("SystemUtils", "GetProperty " + key + ": dummyValue");
		PluginAnswers.Later(receiver, callback, "dummyValue");
	}
}

public static class NotificationPlugin
{
	public static void ScheduleNotification(string message, int seconds)
	{
		PluginAnswers.Say("NotificationPlugin", "ScheduleNotification in " + seconds + " s: " + message);
	}
}

// Keeps the open alert until Answer (player/'s `alert N`) picks a button.
public static class AlertPlugin
{
	public static string open; // title and message of the open alert, or null
	static string receiver, callback;
	static string[] buttons;

	public static void Show(string receiver, string title, string message, string button0, string button1, string callback)
	{
		AlertPlugin.receiver = receiver;
		AlertPlugin.callback = callback;
		buttons = new string[] { button0, button1 };
		open = title + ": " + message;
		PluginAnswers.Say("AlertPlugin", open + " [0] " + button0 + " [1] " + button1);
	}

	// Sends the callback with the button index as a string ("0" or "1"); false if no alert is open
	// or there is no such button.
	public static bool Answer(int button)
	{
		if (open == null || button < 0 || button >= buttons.Length) return false;
		open = null;
		PluginAnswers.Say("AlertPlugin", "answered " + button + " " + buttons[button]);
		PluginAnswers.Now(receiver, callback, button.ToString());
		return true;
	}
}

public static class NetLink
{
	public static void OpenURLInWebView(string url)
	{
		PluginAnswers.Say("NetLink", "OpenURLInWebView " + url);
	}

	public static void LoadNotification()
	{
		PluginAnswers.Say("NetLink", "LoadNotification");
	}
}
