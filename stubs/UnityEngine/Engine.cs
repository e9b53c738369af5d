// A stand-in for the Unity engine (see README.md): the frame loop, messages, copies, and the host's calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		internal class Invocation { public MonoBehaviour target; public string method; public float due; }

		internal static List<GameObject> scene = new List<GameObject>();
		internal static List<MonoBehaviour> toAwake = new List<MonoBehaviour>();
		internal static List<Object> toDestroy = new List<Object>();
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static string levelToLoad;

		internal static List<GameObject> Live() { return scene.FindAll(g => !g.destroyed && !g.prefab); }

		static List<MonoBehaviour> Scripts()
		{
			List<MonoBehaviour> all = new List<MonoBehaviour>();
			foreach (GameObject g in Live())
				foreach (Component c in g.components)
					if (c is MonoBehaviour && !c.destroyed) all.Add((MonoBehaviour)c);
			return all;
		}

		static MethodInfo Method(Type type, string name, Func<MethodInfo, bool> fits)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && fits(m)) return m;
			return null;
		}

		// An exception in a script is logged and the frame goes on, as in Unity.
		static void Call(MonoBehaviour target, MethodInfo m, object[] args)
		{
			try { m.Invoke(target, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
		}

		internal static void Call(MonoBehaviour target, string name)
		{
			MethodInfo m = Method(target.GetType(), name, x => x.GetParameters().Length == 0);
			if (m != null) Call(target, m, null);
		}

		internal static bool Send(GameObject g, string name, object value, bool hasValue, bool requireReceiver)
		{
			bool received = false;
			foreach (Component c in g.components.ToArray())
			{
				if (!(c is MonoBehaviour) || c.destroyed) continue;
				MethodInfo m = null;
				if (hasValue)
					m = Method(c.GetType(), name, x => x.GetParameters().Length == 1 && (value == null ? !x.GetParameters()[0].ParameterType.IsValueType : x.GetParameters()[0].ParameterType.IsInstanceOfType(value)));
				if (m == null) m = Method(c.GetType(), name, x => x.GetParameters().Length == 0);
				if (m == null) continue;
				received = true;
				Call((MonoBehaviour)c, m, m.GetParameters().Length == 0 ? null : new object[] { value });
			}
			if (!received && requireReceiver) Debug.LogError("SendMessage " + name + " has no receiver!");
			return received;
		}

		internal static void Frame(float step)
		{
			Time.deltaTime = step * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.timeSinceLevelLoad += Time.deltaTime;
			// Follows the simulated step rather than the wall clock, unlike Unity. As in Unity,
			// timeScale does not scale it.
			Time.realtimeSinceStartup += step;
			Input.NextFrame();

			while (toAwake.Count > 0)
			{
				MonoBehaviour b = toAwake[0];
				toAwake.RemoveAt(0);
				if (!b.gameObject.prefab) Awake(b);
			}
			List<MonoBehaviour> unstarted;
			while ((unstarted = Scripts().FindAll(b => b.awoken && !b.started && b.enabled)).Count > 0)
				foreach (MonoBehaviour b in unstarted)
				{
					b.started = true;
					Call(b, "Start");
				}
			// FixedUpdate runs exactly once per frame here, with the same deltaTime as Update.
			// Unity runs it zero or more times per frame on a fixed timestep and gives it
			// fixedDeltaTime. Both skip it while timeScale is 0.
			if (Time.timeScale != 0)
				foreach (MonoBehaviour b in Scripts()) if (b.enabled && b.started && !b.destroyed) Call(b, "FixedUpdate");
			foreach (MonoBehaviour b in Scripts()) if (b.enabled && b.started && !b.destroyed) Call(b, "Update");
			foreach (Invocation i in invokes.FindAll(i => i.due <= Time.time))
			{
				invokes.Remove(i);
				if (Object.Alive(i.target) && Object.Alive(i.target.gameObject)) Call(i.target, i.method);
			}
			EndOfFrame();
		}

		internal static void Awake(MonoBehaviour b)
		{
			if (b.awoken || b.destroyed) return;
			toAwake.Remove(b);
			b.awoken = true;
			Call(b, "Awake");
		}

		static void EndOfFrame()
		{
			while (toDestroy.Count > 0)
			{
				Object o = toDestroy[0];
				toDestroy.RemoveAt(0);
				if (o is GameObject) DestroyObject((GameObject)o);
				else if (o is Component) DestroyComponent((Component)o);
				else o.destroyed = true;
			}
			if (levelToLoad != null)
			{
				foreach (GameObject g in Live()) if (g.transform.parent == null) DestroyObject(g);
				scene.RemoveAll(g => g.destroyed);
				toAwake.Clear();
				invokes.Clear();
				Application.loadedLevelName = levelToLoad;
				Host.loadedLevels.Add(levelToLoad);
				Time.timeSinceLevelLoad = 0;
				levelToLoad = null;
			}
		}

		static void DestroyComponent(Component c)
		{
			if (c.destroyed) return;
			if (c is MonoBehaviour && ((MonoBehaviour)c).awoken) Call((MonoBehaviour)c, "OnDestroy");
			c.destroyed = true;
			c.gameObject.components.Remove(c);
		}

		static void DestroyObject(GameObject g)
		{
			if (g.destroyed) return;
			foreach (Transform child in g.transform.children.ToArray()) DestroyObject(child.gameObject);
			foreach (Component c in g.components.ToArray()) if (!(c is Transform)) DestroyComponent(c);
			g.destroyed = true;
			g.transform.destroyed = true;
			if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
			scene.Remove(g);
		}

		// Instantiate: copies a game object with its children and components, and points
		// the fields that referred into the original hierarchy at the copies.
		internal static Object Copy(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original is Component ? ((Component)original).gameObject : (GameObject)original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(source, null, map);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (Object o in map.Values)
				if (o is Component) Repoint(o, map);
			foreach (Object o in map.Values)
				if (o is MonoBehaviour) Awake((MonoBehaviour)o);
			return map[original];
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = Clone(source);
			copy.prefab = false;
			copy.components = new List<Component>();
			map[source] = copy;
			foreach (Component c in source.components)
			{
				if (c.destroyed) continue;
				Component cc = Clone(c);
				cc.gameObject = copy;
				cc.Copied();
				if (cc is MonoBehaviour) { ((MonoBehaviour)cc).awoken = false; ((MonoBehaviour)cc).started = false; }
				copy.components.Add(cc);
				map[c] = cc;
			}
			copy.transform = (Transform)map[source.transform];
			if (parent != null)
			{
				copy.transform.parentTransform = parent;
				parent.children.Add(copy.transform);
			}
			scene.Add(copy);
			foreach (Transform child in source.transform.children)
				if (!child.gameObject.destroyed) CopyTree(child.gameObject, copy.transform, map);
			return copy;
		}

		internal static T Clone<T>(T o) { return (T)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, null); }

		static void Repoint(Object copy, Dictionary<Object, Object> map)
		{
			for (Type t = copy.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(copy);
					if (v is Object) { Object o; if (map.TryGetValue((Object)v, out o)) f.SetValue(copy, o); }
					else if (v is Array)
					{
						Array a = (Array)((Array)v).Clone();
						for (int i = 0; i < a.Length; i++) { Object o; if (a.GetValue(i) is Object && map.TryGetValue((Object)a.GetValue(i), out o)) a.SetValue(o, i); }
						f.SetValue(copy, a);
					}
					else if (v is IList && v.GetType().IsGenericType)
					{
						IList l = (IList)Activator.CreateInstance(v.GetType());
						foreach (object e in (IList)v) { Object o; l.Add(e is Object && map.TryGetValue((Object)e, out o) ? o : e); }
						f.SetValue(copy, l);
					}
				}
		}
	}

	// The host's part, which Unity plays: it runs frames, gives input, keeps prefabs and reports contacts.
	public static class Host
	{
		public static Vector2 mousePosition;
		public static bool mouseHeld;
		public static Touch[] touches = new Touch[0];
		public static List<string> loadedLevels = new List<string>();

		public static void Frame(float step = 0.02f) { Engine.Frame(step); }
		public static void Frames(int count, float step = 0.02f) { for (int i = 0; i < count; i++) Engine.Frame(step); }

		// Keeps a game object out of the scene, to be copied by Instantiate only.
		public static GameObject Prefab(GameObject g)
		{
			g.prefab = true;
			foreach (Transform child in g.transform.children) Prefab(child.gameObject);
			return g;
		}

		// phase is Enter, Stay or Exit; the normal is the one that a's contact sees.
		public static void Collide(string phase, GameObject a, GameObject b, Vector3 normal, Vector3 point, Vector3 relativeVelocity)
		{
			Engine.Send(a, "OnCollision" + phase, new Collision(b, normal, point, relativeVelocity), true, false);
			Engine.Send(b, "OnCollision" + phase, new Collision(a, -normal, point, -relativeVelocity), true, false);
		}
		public static void Trigger(string phase, GameObject a, GameObject b)
		{
			Engine.Send(a, "OnTrigger" + phase, b.collider, true, false);
			Engine.Send(b, "OnTrigger" + phase, a.collider, true, false);
		}

		// A new, empty run: no scene, no saves, no input, time back at zero.
		public static void Reset(string level)
		{
			Engine.scene.Clear(); Engine.toAwake.Clear(); Engine.toDestroy.Clear(); Engine.invokes.Clear();
			Engine.levelToLoad = null;
			PlayerPrefs.DeleteAll();
			loadedLevels.Clear();
			mousePosition = new Vector2(0, 0); mouseHeld = false; touches = new Touch[0];
			Input.NextFrame(); Input.NextFrame();
			Time.timeScale = 1; Time.time = 0; Time.timeSinceLevelLoad = 0;
			Application.loadedLevelName = level;
			Application.platform = RuntimePlatform.WindowsPlayer;
			Screen.width = 800; Screen.height = 600;
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeSinceLevelLoad { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static float timeScale = 1;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
		public Touch(Vector2 position, TouchPhase phase) { this.position = position; this.phase = phase; }
	}

	public static class Input
	{
		static bool held, wasHeld;
		static Vector3 mouse;
		static Touch[] frameTouches = new Touch[0];

		internal static void NextFrame()
		{
			wasHeld = held;
			held = Host.mouseHeld;
			mouse = Host.mousePosition;
			frameTouches = (Touch[])Host.touches.Clone();
		}

		public static Vector3 mousePosition { get { return mouse; } }
		/// <summary>
		/// Only the left button (0) is modelled here; buttons 1 and 2 are always false, unlike
		/// Unity, which reports them.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && held && !wasHeld; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !held && wasHeld; }
		public static int touchCount { get { return frameTouches.Length; } }
		public static Touch[] touches { get { return (Touch[])frameTouches.Clone(); } }
	}

	public static class Screen
	{
		public static int width = 800;
		public static int height = 600;
	}

	public enum RuntimePlatform { WindowsPlayer, OSXPlayer, LinuxPlayer, WindowsEditor, Android, IPhonePlayer }

	public static class Application
	{
		/// <summary>
		/// LoadLevel(int) and loadedLevel use this fixed list of names, not the scenes in Unity's
		/// build settings. A name outside the list gives a loadedLevel of -1 here.
		/// </summary>
		static readonly List<string> levels = new List<string> { "NewMenu", "IntroAnimatic", "tutorial", "LevelSelect", "PlayThisToDeleteAllSaves", "WinScreen", "FinalVictoryScreen", "level1", "level2", "level3", "level4" };
		public static RuntimePlatform platform = RuntimePlatform.WindowsPlayer;
		public static string loadedLevelName = "";
		public static int loadedLevel { get { return levels.IndexOf(loadedLevelName); } }

		// At the end of the frame every scene object goes and the named level starts, empty.
		public static void LoadLevel(string name) { Engine.levelToLoad = name; }
		public static void LoadLevel(int index) { LoadLevel(levels[index]); }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> saved = new Dictionary<string, object>();
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { object v; return saved.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { object v; return saved.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
		public static void SetInt(string key, int value) { saved[key] = value; }
		public static void SetString(string key, string value) { saved[key] = value; }
		public static void DeleteAll() { saved.Clear(); }
		/// <summary>
		/// Empty here, so values live only in this process's dictionary; Unity's Save writes the
		/// preferences out to storage.
		/// </summary>
		public static void Save() { }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void LogException(Exception e) { Console.WriteLine("Exception: " + e); }
		/// <summary>
		/// Both draw nothing here; in Unity they draw lines in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
	}
}
