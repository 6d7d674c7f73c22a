// Stand-in for the Unity engine: the scene, lifecycle, frame loop, coroutines, cloning and level loading that player/ drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
		internal static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		internal static List<GameObject> scene = new List<GameObject>();
		internal static List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static List<KeyValuePair<string, AsyncOperation>> loads = new List<KeyValuePair<string, AsyncOperation>>();
		static int prefabDepth, serial, waitsSet;
		static float fixedAccumulator;

		public static RuntimePlatform platform = RuntimePlatform.IPhonePlayer;
		public static string prefsFile;
		public static bool building { get; private set; }
		public static IEnumerable<GameObject> SceneObjects { get { return scene.ToArray(); } }

		internal class Invocation { public MonoBehaviour owner; public string method; public float at, rate; }

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }
		public static void RegisterPrefab(string resourcePath, Func<GameObject> build) { prefabBuilders[resourcePath] = build; prefabs.Remove(resourcePath); }
		public static void Boot(string sceneName) { LoadNow(sceneName, false); }
		public static void LoadPrefs(string path) { prefsFile = path; PlayerPrefs.Read(path); }

		public static void SetMouse(Vector3 screenPosition, bool down, bool up)
		{
			Input.nextPosition = screenPosition;
			Input.nextDown |= down;
			Input.nextUp |= up;
		}

		public static void Reset()
		{
			foreach (GameObject go in scene.ToArray()) DestroyNow(go);
			scene.Clear();
			prefabs.Clear();
			destroys.Clear();
			coroutines.Clear();
			invokes.Clear();
			loads.Clear();
			building = false;
			prefabDepth = 0;
			fixedAccumulator = 0;
			Time.Reset();
			Input.Reset();
			PlayerPrefs.DeleteAll();
			prefsFile = null;
			platform = RuntimePlatform.IPhonePlayer;
			Application.loadedLevelName = null;
			AudioListener.volume = 1;
		}

		public static void Frame(float dt)
		{
			Time.frameCount++;
			Time.realtimeSinceStartup += dt;
			float scaled = dt * Time.timeScale;
			Time.time += scaled;
			Input.NextFrame();
			RunStarts();
			fixedAccumulator += scaled;
			// There is no cap on how many fixed steps one long frame runs, unlike Unity, which
			// limits the catch-up with its maximum delta time.
			while (fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				CallAll("FixedUpdate");
				Physics.Simulate(Time.fixedDeltaTime);
			}
			Time.deltaTime = scaled;
			RunStarts();
			CallAll("Update");
			RunCoroutines();
			RunInvokes();
			CallAll("LateUpdate");
			UpdateVisibility();
			RunDestroys();
			while (loads.Count > 0)
			{
				KeyValuePair<string, AsyncOperation> load = loads[0];
				loads.RemoveAt(0);
				LoadNow(load.Key, load.Value.additive);
				load.Value.isDone = true;
			}
		}

		// ---- objects and lifecycle

		internal static void Created(GameObject go)
		{
			go.serial = ++serial;
			go.inScene = prefabDepth == 0;
			if (go.inScene) scene.Add(go);
		}

		internal static void Wake(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || mb.awoken || mb.destroyed) return;
			mb.awoken = true;
			MethodInfo m = FindMethod(mb.GetType(), "Awake");
			// Here an Awake that returns an enumerator is started as a coroutine, which Unity does
			// not do. Also, no OnEnable follows Awake in this stub, where Unity sends one to every
			// enabled script.
			if (m != null) Call(mb, m, null, true);
		}

		internal static void Activated(GameObject go)
		{
			if (go.inScene && !building) foreach (Component c in go.components.ToArray()) Wake(c);
		}

		static void WakeAll(List<GameObject> list)
		{
			foreach (GameObject go in list)
				if (go.inScene && go.active) foreach (Component c in go.components.ToArray()) Wake(c);
		}

		static void RunStarts()
		{
			foreach (GameObject go in scene.ToArray())
				foreach (Component c in go.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null || mb.started || !mb.awoken || !mb.enabled || mb.destroyed || !go.active) continue;
					mb.started = true;
					MethodInfo m = FindMethod(mb.GetType(), "Start");
					if (m != null) Call(mb, m, null, true);
				}
		}

		static void CallAll(string name)
		{
			foreach (GameObject go in scene.ToArray())
				foreach (Component c in go.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null || !mb.started || !mb.enabled || mb.destroyed || !go.active) continue;
					MethodInfo m = FindMethod(mb.GetType(), name);
					if (m != null) Call(mb, m, null, false);
				}
		}

		// Visible while enabled on an active object and, in a scene whose world a main camera films,
		// on that camera's screen (a quarter screen of margin).
		static void UpdateVisibility()
		{
			Camera main = Camera.main;
			foreach (GameObject go in scene.ToArray())
				foreach (Component c in go.components.ToArray())
				{
					Renderer r = c as Renderer;
					if (r == null || r.destroyed) continue;
					Vector3 seen = main != null ? main.WorldToScreenPoint(go.transform.position) : Vector3.zero;
					// A pivot at 1.2 screen widths from the left gives |1.2 - 0.5| = 0.7 < 0.75,
					// so it still counts as visible. Unity instead tests the renderer's bounds
					// against every camera.
					bool visible = r.enabled && go.active && Mathf.Abs(seen.x / Screen.width - 0.5f) < 0.75f && Mathf.Abs(seen.y / Screen.height - 0.5f) < 0.75f;
					if (visible == r.wasVisible) continue;
					r.wasVisible = visible;
					go.Deliver(visible ? "OnBecameVisible" : "OnBecameInvisible", null, true);
				}
		}

		static void RunDestroys()
		{
			foreach (KeyValuePair<Object, float> d in destroys.ToArray())
				if (d.Value <= Time.time)
				{
					destroys.Remove(d);
					DestroyNow(d.Key);
				}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			GameObject go = obj as GameObject;
			Component comp = obj as Component;
			// Destroying a Transform returns silently here, where Unity refuses with a logged
			// error. Nothing here sends OnDisable or OnDestroy, which Unity calls on destroyed
			// scripts.
			if (go != null)
			{
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				foreach (Component c in go.components) c.destroyed = true;
				scene.Remove(go);
			}
			else if (comp is Transform) return;
			else if (comp != null) comp.gameObject.components.Remove(comp);
			obj.destroyed = true;
			coroutines.ForEach(c => { if (c.owner.destroyed) c.done = true; });
			invokes.RemoveAll(i => i.owner.destroyed);
		}

		// ---- level loading

		internal static void LoadNow(string name, bool additive)
		{
			Action build;
			if (!scenes.TryGetValue(name, out build))
			{
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			if (!additive)
			{
				foreach (GameObject go in scene.ToArray())
					if (!go.destroyed && !go.transform.root.gameObject.keep) DestroyNow(go);
				Application.loadedLevelName = name;
			}
			int first = serial;
			building = true;
			try { build(); }
			finally { building = false; }
			WakeAll(scene.FindAll(go => go.serial > first));
		}

		// ---- resources

		internal static GameObject Prefab(string path)
		{
			GameObject template;
			if (prefabs.TryGetValue(path, out template)) return template;
			Func<GameObject> build;
			if (!prefabBuilders.TryGetValue(path, out build)) return null;
			bool wasBuilding = building;
			building = true;
			prefabDepth++;
			try { template = build(); }
			finally { prefabDepth--; building = wasBuilding; }
			prefabs[path] = template;
			return template;
		}

		// ---- cloning

		internal static Object Clone(Object original, Object.Pose pose)
		{
			if (original == null) throw new ArgumentException("The thing you want to instantiate is null.");
			GameObject source = original is Component ? ((Component)original).gameObject : original as GameObject;
			if (source == null) return original.CloneData();
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			int first = serial;
			GameObject root = CopyTree(source, map);
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component && !(pair.Key is Transform))
				{
					CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map, 0);
					((Component)pair.Value).Cloned();
				}
			root.name = source.name + "(Clone)";
			root.transform.localPosition = pose != null ? pose.position : source.transform.position;
			root.transform.localRotation = pose != null ? pose.rotation : source.transform.rotation;
			// A clone of a prefab template always comes out active here, while Unity's Instantiate
			// keeps the template's own active flag.
			if (!source.inScene) root.activeFlag = true;
			if (!building) WakeAll(scene.FindAll(go => go.serial > first));
			return map[original];
		}

		static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source.name);
			go.tag = source.tag;
			go.layer = source.layer;
			go.isStatic = source.isStatic;
			go.activeFlag = source.activeFlag;
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType());
				copy.gameObject = go;
				go.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in source.transform.children)
			{
				Transform t = CopyTree(child.gameObject, map).transform;
				t.Attach(go.transform);
			}
			return go;
		}

		// Copies what the engine would serialize: engine fields all, script fields when public or
		// [SerializeField] and not [NonSerialized]; references inside the hierarchy go to the clones.
		static void CopyFields(object source, object target, Type type, Dictionary<Object, Object> map, int depth)
		{
			for (Type t = type; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
			{
				bool engine = t.Assembly == typeof(Engine).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsNotSerialized || f.Name == "awoken" || f.Name == "started" || f.Name == "wasVisible") continue;
					if (!engine && !f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
					object value = f.GetValue(source);
					bool copied;
					object mapped = MapValue(value, engine, map, depth, out copied);
					if (copied) f.SetValue(target, mapped);
				}
			}
		}

		static object MapValue(object value, bool engine, Dictionary<Object, Object> map, int depth, out bool copied)
		{
			copied = true;
			// A null array, list or serializable-object field stays null in the clone, whereas
			// Unity's serializer fills such fields with an empty array or list or a new instance.
			if (value == null || value is string || value.GetType().IsValueType) return value;
			Object o = value as Object;
			if (!ReferenceEquals(o, null))
			{
				Object clone;
				return map.TryGetValue(o, out clone) ? clone : o;
			}
			Array array = value as Array;
			if (array != null)
			{
				Array result = (Array)array.Clone();
				for (int i = 0; i < result.Length; i++)
				{
					bool c;
					object v = MapValue(array.GetValue(i), engine, map, depth + 1, out c);
					if (c) result.SetValue(v, i);
				}
				return result;
			}
			Type type = value.GetType();
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value)
				{
					bool c;
					list.Add(MapValue(item, engine, map, depth + 1, out c));
				}
				return list;
			}
			if (engine) return value;
			if (!type.IsSerializable || depth > 7 || type.GetConstructor(Type.EmptyTypes) == null || typeof(Delegate).IsAssignableFrom(type) || typeof(IEnumerable).IsAssignableFrom(type))
			{
				copied = false;
				return null;
			}
			object copy = Activator.CreateInstance(type);
			CopyFields(value, copy, type, map, depth + 1);
			return copy;
		}

		// ---- messages

		internal static Type FindType(string name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
				foreach (Type t in SafeTypes(a))
					if (t.Name == name && typeof(Component).IsAssignableFrom(t)) return t;
			throw new ArgumentException("AddComponent: no component class named " + name);
		}

		static Type[] SafeTypes(Assembly a)
		{
			try { return a.GetTypes(); }
			catch (ReflectionTypeLoadException e) { return Array.FindAll(e.Types, t => t != null); }
		}

		// The named method of a script class or its bases; with an argument one that takes it is preferred.
		internal static MethodInfo FindMethod(Type type, string name, bool withArg = false)
		{
			string key = type.FullName + ":" + name + (withArg ? ":1" : ":0");
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			int want = withArg ? 1 : 0;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && (found == null || m.GetParameters().Length == want)) found = m;
			methods[key] = found;
			return found;
		}

		// Calls a script method with the argument when it takes one; logs what it throws, as the engine does.
		internal static object Call(MonoBehaviour mb, MethodInfo m, object value, bool startCoroutine)
		{
			object result;
			try
			{
				ParameterInfo[] ps = m.GetParameters();
				object[] args = null;
				if (ps.Length == 1)
				{
					Type pt = ps[0].ParameterType;
					if (value == null) value = pt.IsValueType ? Activator.CreateInstance(pt) : null;
					else if (!pt.IsInstanceOfType(value) && value is IConvertible && typeof(IConvertible).IsAssignableFrom(pt))
						value = Convert.ChangeType(value, pt, System.Globalization.CultureInfo.InvariantCulture);
					args = new object[] { value };
				}
				result = m.Invoke(mb, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException.ToString());
				return null;
			}
			IEnumerator routine = result as IEnumerator;
			if (routine != null && startCoroutine) return StartCoroutine(mb, routine);
			return result;
		}

		// ---- coroutines and invokes

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = owner };
			if (routine == null) { c.done = true; return c; }
			if (!owner.gameObject.active)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				c.done = true;
				return c;
			}
			c.stack.Push(routine);
			coroutines.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			c.frame = Time.frameCount;
			while (!c.done)
			{
				IEnumerator top = c.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e)
				{
					Debug.LogError(e.ToString());
					moved = false;
					c.stack.Clear();
				}
				if (!moved)
				{
					if (c.stack.Count > 0) c.stack.Pop();
					if (c.stack.Count == 0) Finish(c);
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator) { c.stack.Push((IEnumerator)y); continue; }
				c.wait = y;
				c.until = Time.time + (y is WaitForSeconds ? ((WaitForSeconds)y).seconds : 0);
				c.order = ++waitsSet;
				return;
			}
		}

		static void Finish(Coroutine c)
		{
			c.done = true;
			foreach (Coroutine w in coroutines.ToArray())
				if (w.wait == c && !w.done && Alive(w)) Step(w);
		}

		static bool Alive(Coroutine c)
		{
			return !c.owner.destroyed && !c.owner.gameObject.destroyed && c.owner.gameObject.active;
		}

		static bool Ready(Coroutine c)
		{
			object w = c.wait;
			if (w is WaitForSeconds) return Time.time >= c.until;
			if (w is Coroutine) return ((Coroutine)w).done;
			if (w is WWW) return ((WWW)w).isDone;
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			return true;
		}

		internal static void StopCoroutinesOf(GameObject go)
		{
			foreach (Coroutine c in coroutines) if (c.owner.gameObject == go) c.done = true;
		}

		// Waits that fall due in the same frame resume by due time, then in the order they were set.
		static void RunCoroutines()
		{
			List<Coroutine> due = new List<Coroutine>(coroutines);
			due.Sort((a, b) => a.until != b.until ? a.until.CompareTo(b.until) : a.order.CompareTo(b.order));
			foreach (Coroutine c in due)
			{
				if (c.done) continue;
				if (!Alive(c)) { c.done = true; continue; }
				if (c.frame < Time.frameCount && Ready(c)) Step(c);
			}
			coroutines.RemoveAll(c => c.done);
		}

		static void RunInvokes()
		{
			foreach (Invocation i in invokes.ToArray())
			{
				if (!invokes.Contains(i) || Time.time < i.at) continue;
				if (i.rate < 0) invokes.Remove(i);
				else if (i.rate == 0) i.at = Time.time;
				else while (i.at <= Time.time) i.at += i.rate;
				if (i.owner.destroyed) { invokes.Remove(i); continue; }
				MethodInfo m = FindMethod(i.owner.GetType(), i.method);
				if (m != null) Call(i.owner, m, null, true);
				else Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
			}
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal float until;
		internal bool done;
		internal int frame, order;
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool additive;
		public bool isDone { get; internal set; }
	}
}
