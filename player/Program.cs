// What the engine's player would do: registers the scenes, boots the Intro scene on the
// engine stand-in, runs frames at 60 a second and turns typed commands into taps.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
	public const float FrameTime = 1f / 60f;

	public static int Main(string[] args)
	{
		if (args.Length > 0) Engine.LoadPrefs(args[0]);
		Start();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (!Run(line)) break;
		}
		Quit();
		return 0;
	}

	/// <summary>What the engine's player does when the app quits: sends OnApplicationQuit, then writes the prefs.</summary>
	public static void Quit()
	{
		Broadcast("OnApplicationQuit", null);
		PlayerPrefs.Save();
	}

	/// <summary>Registers the scenes and prefabs and boots the Intro scene.</summary>
	public static void Start()
	{
		Scenes.RegisterAll();
		Engine.Boot("Intro");
		Wait(FrameTime);
	}

	/// <summary>Runs one command; false on quit.</summary>
	public static bool Run(string line)
	{
		string[] words = line.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return true;
		try
		{
			switch (words[0])
			{
				case "tap": Hold(words[1], 0); break;
				case "hold": Hold(words[1], Number(words[2])); break;
				case "drag": Drag(words.Skip(1).Take(words.Length - 2).Select(Position).ToList(), Number(words[words.Length - 1])); break;
				case "wait": Wait(Number(words[1])); break;
				case "look": Console.Write(Look()); break;
				case "alert": Console.WriteLine(AlertPlugin.Answer(int.Parse(words[1])) ? "alert answered" : "no alert is open"); break;
				case "background": Background(); break;
				case "quit": return false;
				default: Console.WriteLine("commands: tap NAME, hold NAME SECONDS, drag X,Y X,Y ... SECONDS, wait SECONDS, look, alert N, background, quit"); break;
			}
		}
		catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
		{
			Console.WriteLine("cannot " + line + ": " + e.Message);
		}
		return true;
	}

	static float Number(string word)
	{
		return float.Parse(word, CultureInfo.InvariantCulture);
	}

	static Vector3 Position(string word)
	{
		string[] xy = word.Split(',');
		return new Vector3(Number(xy[0]), Number(xy[1]), 0);
	}

	public static void Wait(float seconds)
	{
		for (int i = 0; i < Mathf.Max(1, Mathf.RoundToInt(seconds / FrameTime)); i++) Engine.Frame(FrameTime);
	}

	/// <summary>Presses the mouse over the named object, holds it for the given time and releases it.</summary>
	public static void Hold(string name, float seconds)
	{
		List<Vector3> onScreen = Engine.SceneObjects.Where(o => o.name == name && o.activeInHierarchy).Select(ScreenPosition).Where(p => p != null).Select(p => p.Value).ToList();
		if (onScreen.Count == 0) throw new ArgumentException("no active object named " + name + " on screen");
		Drag(new List<Vector3> { onScreen[0], onScreen[0] }, seconds);
	}

	/// <summary>Presses at the first point, moves through the others over the given time, releases at the last.</summary>
	public static void Drag(List<Vector3> points, float seconds)
	{
		int frames = Mathf.Max(1, Mathf.RoundToInt(seconds / FrameTime));
		Engine.SetMouse(points[0], true, false);
		Engine.Frame(FrameTime);
		for (int i = 1; i < frames; i++)
		{
			float along = (float)i / frames * (points.Count - 1);
			int from = Mathf.Min((int)along, points.Count - 2);
			Engine.SetMouse(Vector3.Lerp(points[from], points[from + 1], along - from), false, false);
			Engine.Frame(FrameTime);
		}
		Engine.SetMouse(points[points.Count - 1], false, true);
		Engine.Frame(FrameTime);
	}

	/// <summary>Where a camera that shows the object sees its collider (or its position), the UI camera first; null when off screen.</summary>
	static Vector3? ScreenPosition(GameObject target)
	{
		Vector3 world = target.collider != null ? target.collider.bounds.center : target.transform.position;
		IEnumerable<Camera> cameras = Engine.SceneObjects.Where(o => o.activeInHierarchy && o.camera != null && o.camera.enabled)
			.OrderBy(o => o.tag == "CameraUI" ? 0 : 1).Select(o => o.camera);
		foreach (Camera camera in cameras)
		{
			Vector3 screen = camera.WorldToScreenPoint(world);
			if (screen.x >= 0 && screen.x <= Screen.width && screen.y >= 0 && screen.y <= Screen.height) return new Vector3(screen.x, screen.y, 0);
		}
		return null;
	}

	/// <summary>The app goes to the background and comes back.</summary>
	public static void Background()
	{
		Broadcast("OnApplicationPause", true);
		Broadcast("OnApplicationFocus", false);
		Engine.Frame(FrameTime);
		Broadcast("OnApplicationPause", false);
		Broadcast("OnApplicationFocus", true);
		Engine.Frame(FrameTime);
	}

	static void Broadcast(string message, object value)
	{
		foreach (GameObject o in Engine.SceneObjects.Where(o => o.activeInHierarchy).ToList()) o.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>The scene, the game state and score, what a tap can reach and the texts on screen.</summary>
	public static string Look()
	{
		List<GameObject> active = Engine.SceneObjects.Where(o => o.activeInHierarchy).ToList();
		string text = "scene: " + Application.loadedLevelName + "  state: " + Game.state + (Game.paused ? " (paused)" : "");
		if (Game.stage != null && Game.state != GameState.SLEEPING) text += "  stage: " + (Game.stage.index + 1) + "  score: " + Game.stage.stats.score;
		text += "\ntappable: " + string.Join(", ", active.Where(o => o.layer == 9 && o.collider != null && o.collider.enabled && ScreenPosition(o) != null).Select(o => o.name).Distinct());
		IEnumerable<string> texts = active.Where(o => o.renderer != null && o.renderer.enabled && ScreenPosition(o) != null).Select(o => o.GetComponent<TextMesh>()).Where(t => t != null && !string.IsNullOrEmpty(t.text)).Select(t => t.name + "=\"" + t.text.Replace("\n", " ") + "\"")
			.Concat(active.Select(o => o.guiText).Where(t => t != null && t.enabled && !string.IsNullOrEmpty(t.text)).Select(t => t.name + "=\"" + t.text.Replace("\n", " ") + "\""));
		return text + "\ntexts: " + string.Join(", ", texts) + "\n";
	}
}
