// Stand-in for the Unity engine: the host-facing side of the player loop.
// The host (and the tests) drive the stand-in engine only through this class.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>Destroys every object (kept ones too); sets input, time (timeScale 1, frame 0), screen, platform, keyboard and loaded resources back. The registered scenes stay.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray()) DestroyNow(go);
			objects.Clear(); pendingAwake.Clear(); behaviours.Clear(); coroutines.Clear(); pendingDestroys.Clear();
			pendingScene = null; hold = 0; inFrame = false;
			frame = 0; time = 0; fixedTime = 0; Time.timeScale = 1f;
			Input.touchList.Clear(); Input.mouse = Vector3.zero;
			SetScreen(960, 640);
			Platform = RuntimePlatform.Android;
			Keyboard = null;
			Resources.cache.Clear();
		}

		/// <summary>Registers the builder that creates a scene's objects; SceneManager.LoadScene(name) calls it.</summary>
		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		/// <summary>Runs the given number of frames (FixedUpdate/physics, Update, coroutines, LateUpdate, destroys).</summary>
		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames; i++) Frame();
		}

		/// <summary>Sets one touch for the coming frames (Began, Moved, Stationary, Ended); a Began or Moved touch is Stationary from the next frame on, an Ended touch is gone after one frame. Finger 0 also drives the mouse position and "Fire1".</summary>
		public static void Touch(int fingerId, TouchPhase phase, Vector2 screenPosition)
		{
			Input.touchList.RemoveAll(t => t.fingerId == fingerId);
			Input.touchList.Add(new Touch { fingerId = fingerId, phase = phase, position = screenPosition });
			Input.touchList.Sort((a, b) => a.fingerId.CompareTo(b.fingerId));
			if (fingerId == 0) Input.mouse = screenPosition;
		}

		/// <summary>Screen size in pixels (default 960 x 640).</summary>
		public static void SetScreen(int width, int height) { screenWidth = width; screenHeight = height; }

		/// <summary>Application.persistentDataPath.</summary>
		public static string PersistentDataPath { get; set; }

		/// <summary>Application.platform (default Android).</summary>
		public static RuntimePlatform Platform { get; set; } = RuntimePlatform.Android;

		/// <summary>The last keyboard opened by TouchScreenKeyboard.Open, or null; the host sets its text and done.</summary>
		public static TouchScreenKeyboard Keyboard { get; set; }

		/// <summary>Makes a built object (with its children) a prefab asset: kept across scene loads, given no messages, not found by Find; Instantiate copies it into the scene.</summary>
		public static GameObject Asset(GameObject go)
		{
			go.asset = true;
			foreach (Component c in go.components)
			{
				pendingAwake.Remove(c);
				behaviours.Remove(c as Behaviour);
			}
			foreach (Transform child in go.transform.children) Asset(child.gameObject);
			return go;
		}

		/// <summary>The scene's object with this name or path, inactive ones too (as GameObject.Find), or null.</summary>
		public static GameObject Find(string name) { return GameObject.Find(name, true); }

		/// <summary>One OnGUI pass over the live behaviours; what GUI.Label and GUI.Box draw goes to Output.</summary>
		public static void OnGUI() { Broadcast("OnGUI"); }

		/// <summary>Where Debug.Log lines and the GUI's labels go (default Console.WriteLine).</summary>
		public static Action<string> Output { get; set; } = Console.WriteLine;

		// ---- inside the stand-in ----

		internal const float FixedStep = 1f / 60f;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> pendingAwake = new List<Component>();
		internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Object> pendingDestroys = new List<Object>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static int frame, hold, screenWidth = 960, screenHeight = 640;
		internal static double time, fixedTime;
		internal static bool inFrame, inFixed;
		static string pendingScene;

		/// <summary>The live components of a type: on active objects of the scene (not prefab assets), in creation order.</summary>
		internal static List<T> Live<T>()
		{
			var list = new List<T>();
			foreach (GameObject go in objects)
				if (!go.asset && go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is T t && !c.destroyed) list.Add(t);
			return list;
		}

		static void Frame()
		{
			frame++;
			time += FixedStep * Time.timeScale;
			inFrame = true;
			RunStarts();
			while (fixedTime + FixedStep <= time + 1e-9)
			{
				fixedTime += FixedStep;
				inFixed = true;
				Broadcast("FixedUpdate");
				Physics.Step(FixedStep);
				inFixed = false;
			}
			RunStarts();
			Broadcast("Update");
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (!co.done && frame >= co.resumeFrame && time >= co.resumeTime - 1e-9) co.Advance();
			}
			coroutines.RemoveAll(co => co.done);
			Broadcast("LateUpdate");
			FlushDestroys();
			inFrame = false;
			if (pendingScene != null) { string s = pendingScene; pendingScene = null; LoadScene(s); }
			Input.touchList.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
			for (int i = 0; i < Input.touchList.Count; i++)
			{
				Touch t = Input.touchList[i];
				t.phase = TouchPhase.Stationary;
				Input.touchList[i] = t;
			}
		}

		static void FlushDestroys()
		{
			while (pendingDestroys.Count > 0)
			{
				Object[] list = pendingDestroys.ToArray();
				pendingDestroys.Clear();
				foreach (Object o in list) DestroyNow(o);
			}
		}

		static void RunStarts()
		{
			foreach (Behaviour b in behaviours.ToArray())
			{
				if (!b.live || b.started || b.destroyed) continue;
				b.started = true;
				MethodInfo m = FindMethod(b.GetType(), "Start");
				if (m == null) continue;
				object r = Invoke(b, m, null, true);
				if (r is IEnumerator e && b is MonoBehaviour mb) mb.StartCoroutine(e);
			}
		}

		static void Broadcast(string message)
		{
			foreach (Behaviour b in behaviours.ToArray())
				if (b.live && b.started && !b.destroyed) Call(b, message, null);
		}

		/// <summary>Awake (once) and OnEnable for the behaviours that are now alive, in creation order; held while a scene builder or Instantiate runs.</summary>
		internal static void Awaken(GameObject go)
		{
			if (hold > 0) return;
			foreach (Component c in pendingAwake.ToArray())
			{
				if (c.destroyed || !c.gameObject.activeInHierarchy || c.gameObject.asset || !pendingAwake.Remove(c)) continue;
				Behaviour b = (Behaviour)c;
				b.awoken = true;
				behaviours.Add(b);
				Call(b, "Awake", null);
				b.SendOnEnable();
			}
			if (go != null && !go.asset && go.activeInHierarchy) Enable(go.transform);
		}

		static void Enable(Transform t)
		{
			foreach (Component c in t.gameObject.components.ToArray())
				if (c is Behaviour b) b.SendOnEnable();
			foreach (Transform child in t.children.ToArray())
				if (child.gameObject.activeSelf) Enable(child);
		}

		/// <summary>An object left the active hierarchy: its behaviours stop getting messages and their coroutines end.</summary>
		internal static void Deactivated(GameObject go)
		{
			foreach (Component c in go.components)
				if (c is Behaviour b) b.live = false;
			foreach (Coroutine co in coroutines)
				if (co.owner.gameObject == go) co.done = true;
			foreach (Transform child in go.transform.children) Deactivated(child.gameObject);
		}

		internal static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				Deactivated(go);
				foreach (Component c in go.components) c.destroyed = true;
				go.destroyed = true;
				objects.Remove(go);
				go.transform.parentField?.children.Remove(go.transform);
			}
			else if (o is Transform t) DestroyNow(t.gameObject);
			else
			{
				Component c = (Component)o;
				if (c is Behaviour b) b.live = false;
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				(c as MonoBehaviour)?.StopAllCoroutines();
			}
			behaviours.RemoveAll(b => b.destroyed);
			pendingAwake.RemoveAll(c => c.destroyed);
		}

		internal static void LoadScene(string name)
		{
			if (inFrame) { pendingScene = name; return; }
			Action build;
			if (!scenes.TryGetValue(name, out build))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
				return;
			}
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parentField == null && !go.kept && !go.asset) DestroyNow(go);
			hold++;
			try { build(); }
			finally { hold--; }
			Awaken(null);
			FlushDestroys(); // the load's frame ends: what Awake destroyed goes before any Start
		}

		/// <summary>The message method on the runtime type (private and inherited ones too, the most derived winning), or null.</summary>
		internal static MethodInfo FindMethod(Type type, string name)
		{
			MethodInfo found;
			if (methods.TryGetValue((type, name), out found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1) { found = m; break; }
			methods[(type, name)] = found;
			return found;
		}

		internal static object Invoke(Component target, MethodInfo m, object arg, bool catchErrors = false)
		{
			object[] args = m.GetParameters().Length == 0 ? null : new[] { arg };
			if (!catchErrors) return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
			try { return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null); }
			catch (Exception e) { Debug.LogError(e.ToString()); return null; }
		}

		/// <summary>Calls a message by name; an exception in it is logged, as Unity does, and the frame goes on. False when there is no such method.</summary>
		internal static bool Call(Component target, string name, object arg)
		{
			MethodInfo m = FindMethod(target.GetType(), name);
			if (m == null) return false;
			Invoke(target, m, arg, true);
			return true;
		}
	}
}
