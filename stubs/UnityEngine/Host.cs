// Stand-in for the Unity engine, not the engine: the host's side of it. The host builds a level
// through sceneBuilder, sets the touches and keys of the next frame and runs frames of 1/60 s.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		internal class Pending { public Object target; public string method; public float due; }
		public struct Draw { public string kind, text; public Rect rect; }

		/// <summary>Builds the named level: creates its objects and sets their public fields.</summary>
		public static Action<string> sceneBuilder;
		public static string[] levels = new string[0];
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "game-data");
		/// <summary>The project's Resources folder: the nearest one above the running program.</summary>
		public static string resourcesPath = FindResources(AppContext.BaseDirectory);
		public static Touch[] touches = new Touch[0];
		public static List<KeyCode> keysDown = new List<KeyCode>();
		/// <summary>What OnGUI drew in the last frame.</summary>
		public static List<Draw> draws = new List<Draw>();

		internal static List<GameObject> scene = new List<GameObject>();
		internal static List<Pending> invokes = new List<Pending>(), destroys = new List<Pending>();
		internal static bool building;
		internal static string loadedLevelName = string.Empty, pendingLevel;
		static float fixedAccumulator;
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		static string FindResources(string folder)
		{
			while (folder != null && !Directory.Exists(Path.Combine(folder, "Resources"))) folder = Path.GetDirectoryName(folder);
			return Path.Combine(folder ?? ".", "Resources");
		}

		public static IEnumerable<GameObject> objects { get { return scene.ToArray(); } }

		/// <summary>Builds the level, then wakes every active object (Awake, OnEnable), as a loaded scene is.</summary>
		public static void LoadLevelNow(string level)
		{
			foreach (GameObject go in scene) go.destroyed = true;
			scene.Clear();
			invokes.Clear();
			destroys.Clear();
			loadedLevelName = level;
			building = true;
			try { sceneBuilder(level); }
			finally { building = false; }
			foreach (GameObject go in scene.ToArray()) if (go.transform.parent == null) WakeTree(go);
		}

		/// <summary>Marks an object as a prefab: it stays out of the scene and is only copied by Instantiate.</summary>
		public static GameObject AsPrefab(GameObject go)
		{
			go.isPrefab = true;
			return go;
		}

		public static void Frame()
		{
			Time.realtime += 1f / 60f;
			foreach (MonoBehaviour c in Behaviours(false))
			{
				if (c.started) continue;
				c.started = true;
				Call(c, "Start");
			}
			float dt = Time.timeScale / 60f;
			fixedAccumulator += dt;
			Time.inFixed = true;
			while (dt > 0 && fixedAccumulator >= Time.fixedDeltaTime - 1e-5f)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				Time.fixedTime += Time.fixedDeltaTime;
				Broadcast("FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
			}
			Time.inFixed = false;
			Time.frameDelta = dt;
			Time.frameTime += dt;
			Broadcast("Update");
			Broadcast("LateUpdate");
			foreach (Pending p in invokes.ToArray())
			{
				if (p.due > Time.time || !invokes.Remove(p) || ((MonoBehaviour)p.target).gameObject.destroyed) continue;
				Call((MonoBehaviour)p.target, p.method);
			}
			draws.Clear();
			GUI.color = Color.white;
			Broadcast("OnGUI");
			foreach (Pending p in destroys.ToArray())
			{
				if (p.due > Time.time) continue;
				destroys.Remove(p);
				Remove((GameObject)p.target);
			}
			keysDown.Clear();
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				LoadLevelNow(level);
			}
		}

		static void Remove(GameObject go)
		{
			go.destroyed = true;
			scene.Remove(go);
			go.transform.parent = null;
			foreach (Transform child in go.transform.children.ToArray()) Remove(child.gameObject);
		}

		static IEnumerable<MonoBehaviour> Behaviours(bool onlyStarted)
		{
			foreach (GameObject go in scene.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray())
				{
					MonoBehaviour m = c as MonoBehaviour;
					if (m != null && m.enabled && (m.started || !onlyStarted) && go.activeInHierarchy) yield return m;
				}
			}
		}

		static void Broadcast(string method)
		{
			foreach (MonoBehaviour c in Behaviours(true)) Call(c, method);
		}

		/// <summary>The message to the object and its active children.</summary>
		internal static void Broadcast(GameObject go, string method)
		{
			Send(go, method);
			foreach (Transform t in go.transform.children.ToArray()) if (t.gameObject.activeSelf) Broadcast(t.gameObject, method);
		}

		internal static void Send(GameObject go, string method, params object[] args)
		{
			foreach (Component c in go.components.ToArray()) if (c is MonoBehaviour) Call((MonoBehaviour)c, method, args);
		}

		internal static void Wake(MonoBehaviour c, bool awake)
		{
			if (awake) Call(c, "Awake");
			if (c.enabled) Call(c, "OnEnable");
		}

		/// <summary>Awake (the first time only) and OnEnable on an object that is now active, then on its children.</summary>
		internal static void WakeTree(GameObject go)
		{
			if (!go.activeInHierarchy) return;
			bool first = !go.awoken;
			go.awoken = true;
			foreach (Component c in go.components.ToArray()) if (c is MonoBehaviour) Wake((MonoBehaviour)c, first);
			foreach (Transform t in go.transform.children.ToArray()) WakeTree(t.gameObject);
		}

		/// <summary>Finds a message by name, private ones too, and prints what it throws, as Unity's console does.</summary>
		internal static bool Call(MonoBehaviour c, string method, params object[] args)
		{
			Type type = c.GetType();
			string key = type.FullName + "." + method + "/" + args.Length;
			MethodInfo m;
			if (!methods.TryGetValue(key, out m))
			{
				for (Type t = type; m == null && t != null; t = t.BaseType)
					foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (candidate.Name == method && candidate.GetParameters().Length == args.Length) m = candidate;
				methods[key] = m;
			}
			if (m == null) return false;
			try { m.Invoke(c, args); }
			catch (TargetInvocationException e) { Console.WriteLine("Exception in " + type.Name + "." + method + ": " + e.InnerException); }
			return true;
		}

		/// <summary>Deep copy of an object with its children and components; references inside the copy point into the copy.</summary>
		internal static GameObject Clone(GameObject original)
		{
			Dictionary<object, object> map = new Dictionary<object, object>();
			GameObject copy = CloneTree(original, null, map);
			foreach (object o in map.Values)
			{
				if (!(o is Component) || o is Transform) continue;
				for (Type t = o.GetType(); t != typeof(Object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						object v = f.GetValue(o), n;
						if (v != null && map.TryGetValue(v, out n)) f.SetValue(o, n);
					}
			}
			return copy;
		}

		static GameObject CloneTree(GameObject o, Transform parent, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(parent == null ? o.name + "(Clone)" : o.name);
			go.awoken = false;
			go.tag = o.tag;
			go.activeSelfValue = o.activeSelfValue;
			go.transform.localPosition = o.transform.localPosition;
			go.transform.localRotation = o.transform.localRotation;
			go.transform.localScale = o.transform.localScale;
			if (parent != null)
			{
				go.transform.parentValue = parent;
				parent.children.Add(go.transform);
			}
			map[o] = go;
			map[o.transform] = go.transform;
			foreach (Component c in o.components)
			{
				if (c is Transform) continue;
				Component k = (Component)c.CloneMembers();
				k.gameObjectValue = go;
				if (k is MonoBehaviour) ((MonoBehaviour)k).started = false;
				go.components.Add(k);
				map[c] = k;
			}
			foreach (Transform child in o.transform.children) CloneTree(child.gameObject, go.transform, map);
			return go;
		}
	}
}
