// Stand-in for the Unity engine: Input and Touch, fed by the host through Engine.Touch.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; set; }
		public TouchPhase phase { get; set; }
		public Vector2 position { get; set; }
	}

	public static class Input
	{
		internal static readonly List<Touch> touchList = new List<Touch>();
		internal static Vector3 mouse;

		public static Touch[] touches { get { return touchList.ToArray(); } }
		public static int touchCount { get { return touchList.Count; } }
		public static Touch GetTouch(int index) { return touchList[index]; }

		/// <summary>Finger 0 stands for the mouse.</summary>
		public static Vector3 mousePosition { get { return mouse; } }

		/// <summary>"Fire1" (the left mouse button) is down while finger 0 touches.</summary>
		public static bool GetButton(string buttonName)
		{
			if (buttonName != "Fire1") throw new ArgumentException("Input Button " + buttonName + " is not setup.");
			foreach (Touch t in touchList)
				if (t.fingerId == 0) return t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled;
			return false;
		}
	}
}
