// Stand-in for the Unity engine: the host-facing side of the player loop.
// The host (and the tests) drive the stand-in engine only through this class.
using System;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>Destroys every object (kept ones too), clears registered scenes' objects, input, time (timeScale 1, frame 0).</summary>
		public static void Reset() { throw new NotImplementedException(); }

		/// <summary>Registers the builder that creates a scene's objects; SceneManager.LoadScene(name) calls it.</summary>
		public static void RegisterScene(string name, Action build) { throw new NotImplementedException(); }

		/// <summary>Runs the given number of frames (FixedUpdate/physics, Update, coroutines, LateUpdate, destroys).</summary>
		public static void Step(int frames = 1) { throw new NotImplementedException(); }

		/// <summary>Sets one touch for the coming frames (Began, Moved, Stationary, Ended); an Ended touch is gone after one frame. Finger 0 also drives the mouse position and "Fire1".</summary>
		public static void Touch(int fingerId, TouchPhase phase, Vector2 screenPosition) { throw new NotImplementedException(); }

		/// <summary>Screen size in pixels (default 960 x 640).</summary>
		public static void SetScreen(int width, int height) { throw new NotImplementedException(); }

		/// <summary>Application.persistentDataPath.</summary>
		public static string PersistentDataPath { get; set; }

		/// <summary>Application.platform (default Android).</summary>
		public static RuntimePlatform Platform { get; set; }

		/// <summary>The last keyboard opened by TouchScreenKeyboard.Open, or null; the host sets its text and done.</summary>
		public static TouchScreenKeyboard Keyboard { get; set; }

		/// <summary>Makes a built object (with its children) a prefab asset: kept across scene loads, given no messages, not found by Find; Instantiate copies it into the scene.</summary>
		public static GameObject Asset(GameObject go) { throw new NotImplementedException(); }

		/// <summary>Where Debug.Log lines go (default Console.WriteLine).</summary>
		public static Action<string> Output { get; set; }
	}
}
