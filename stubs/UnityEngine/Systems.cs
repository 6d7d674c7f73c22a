// Stand-in for the Unity engine: time, input, application, device info, resources, player prefs and the log.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, OSXWebPlayer, OSXDashboardPlayer, WindowsWebPlayer, WindowsEditor, IPhonePlayer, Android }

	public static class Time
	{
		public static float time, deltaTime, realtimeSinceStartup;
		public static float timeScale = 1, fixedDeltaTime = 0.02f;
		public static int frameCount;

		internal static void Reset()
		{
			time = deltaTime = realtimeSinceStartup = 0;
			timeScale = 1;
			fixedDeltaTime = 0.02f;
			frameCount = 0;
		}
	}

	public static class Input
	{
		internal static Vector3 nextPosition;
		internal static bool nextDown, nextUp, down, up;
		public static Vector3 mousePosition { get; private set; }

		/// <summary>
		/// Only button 0 is tracked in this stub, where Unity reports every mouse button.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }

		// The state player/ set with Engine.SetMouse becomes this frame's; a down and up in one frame is a tap.
		internal static void NextFrame()
		{
			mousePosition = nextPosition;
			down = nextDown;
			up = nextUp;
			nextDown = nextUp = false;
		}

		internal static void Reset()
		{
			nextPosition = Vector3.zero;
			mousePosition = Vector3.zero;
			nextDown = nextUp = down = up = false;
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 960 by 640 in this stub, where Unity reports the real screen size.
		/// </summary>
		public static int width { get { return 960; } }
		public static int height { get { return 640; } }
	}

	public static class Application
	{
		public static int targetFrameRate = -1;
		public static bool runInBackground;
		public static string loadedLevelName { get; internal set; }
		public static RuntimePlatform platform { get { return Engine.platform; } }
		public static bool isLoadingLevel { get { return Engine.loads.Count > 0; } }

		public static void LoadLevel(string name) { Queue(name, false); }
		public static AsyncOperation LoadLevelAsync(string name) { return Queue(name, false); }
		public static void LoadLevelAdditive(string name) { Queue(name, true); }
		/// <summary>
		/// Only logs the address in this stub, where Unity opens it in the browser.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("[Application] OpenURL " + url); }

		static AsyncOperation Queue(string name, bool additive)
		{
			AsyncOperation op = new AsyncOperation { additive = additive };
			Engine.loads.Add(new KeyValuePair<string, AsyncOperation>(name, op));
			return op;
		}
	}

	public static class SystemInfo
	{
		/// <summary>
		/// These are fixed values in this stub, where Unity reads them from the device.
		/// </summary>
		public static string deviceModel { get { return "iPhone4,1"; } }
		public static string deviceUniqueIdentifier { get { return "0123456789abcdef0123456789abcdef01234567"; } }
		public static string operatingSystem { get { return "iPhone OS 6.1"; } }
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
		public override string ToString() { return text; }
	}

	public static class Resources
	{
		static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		/// <summary>
		/// Any file that is not a prefab comes back as a TextAsset in this stub, whatever it holds,
		/// where Unity returns the stored asset's own type.
		/// </summary>
		public static Object Load(string path)
		{
			GameObject prefab = Engine.Prefab(path);
			if (prefab != null) return prefab;
			string file = Path.Combine(Root, path);
			if (!File.Exists(file))
			{
				string dir = Path.GetDirectoryName(file);
				string[] found = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(file) + ".*") : new string[0];
				if (found.Length == 0) return null;
				file = found[0];
			}
			return Text(file);
		}

		public static Object Load(string path, Type type)
		{
			Object o = Load(path);
			return type.IsInstanceOfType(o) ? o : null;
		}

		public static Object[] LoadAll(string path)
		{
			string dir = Path.Combine(Root, path);
			if (!Directory.Exists(dir)) return new Object[0];
			string[] files = Directory.GetFiles(dir);
			Array.Sort(files, StringComparer.Ordinal);
			return Array.ConvertAll(files, f => (Object)Text(f));
		}

		/// <summary>
		/// Does nothing in this stub, where Unity frees assets that nothing references.
		/// </summary>
		public static void UnloadUnusedAssets() { }

		// The scene's GameObjects of that type, inactive ones included; prefabs are not counted here.
		public static Object[] FindObjectsOfTypeAll(Type type)
		{
			return Engine.scene.FindAll(go => type.IsInstanceOfType(go)).ToArray();
		}

		static TextAsset Text(string file)
		{
			return new TextAsset { text = File.ReadAllText(file), name = Path.GetFileNameWithoutExtension(file) };
		}
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> values = new Dictionary<string, object>();

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { object v; return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { object v; return values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value ?? ""; }
		public static void DeleteAll() { values.Clear(); }

		// One line a key: key, type (i or s) and value, tab-separated, with \ \t and newlines escaped.
		public static void Save()
		{
			// Nothing is written when no prefs file is set, where Unity always writes the prefs to
			// disk.
			if (string.IsNullOrEmpty(Engine.prefsFile)) return;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> p in values)
			{
				lines.Add(Escape(p.Key) + "\t" + (p.Value is int ? "i" : "s") + "\t" + Escape(p.Value.ToString()));
			}
			File.WriteAllLines(Engine.prefsFile, lines);
		}

		internal static void Read(string path)
		{
			if (!File.Exists(path)) return;
			foreach (string line in File.ReadAllLines(path))
			{
				string[] parts = line.Split('\t');
				if (parts.Length != 3) continue;
				string key = Unescape(parts[0]), value = Unescape(parts[2]);
				if (parts[1] == "i") values[key] = int.Parse(value);
				else values[key] = value;
			}
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			System.Text.StringBuilder b = new System.Text.StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { b.Append(s[i]); continue; }
				char c = s[++i];
				b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return b.ToString();
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}
}
