// Stand-in for the Unity engine: Camera with real screen/world conversions and no rendering.
// An orthographic camera (a tk2dCamera beside it makes it one, as tk2d does) is pixel-perfect, as a
// tk2dCamera without a resolution override is: one world unit is one screen pixel, the origin at the
// screen centre (the game's AutoScale scripts scale the GUI by screen / native size themselves).
// Any other camera is a perspective one (vertical field of view 60 degrees).
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		static readonly float TanHalfFieldOfView = (float)Math.Tan(60.0 * Math.PI / 360.0);

		public float nearClipPlane { get; set; } = 0.3f;
		public bool orthographic { get; set; }

		/// <summary>The enabled camera tagged MainCamera, else the first enabled one.</summary>
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (Camera c in Engine.Live<Camera>())
				{
					if (!c.enabled) continue;
					if (c.gameObject.tag == "MainCamera") return c;
					if (first == null) first = c;
				}
				return first;
			}
		}

		bool Pixels() { return orthographic || GetComponent<tk2dCamera>() != null; }

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 d = position - transform.position;
			Quaternion r = transform.rotation;
			Vector3 local = new Vector3(Vector3.Dot(d, r * Vector3.right), Vector3.Dot(d, r * Vector3.up), Vector3.Dot(d, r * Vector3.forward));
			if (Pixels()) return new Vector3(Screen.width / 2f + local.x, Screen.height / 2f + local.y, local.z);
			float half = local.z * TanHalfFieldOfView;
			return new Vector3(Screen.width / 2f * (1f + local.x / (half * Screen.width / Screen.height)),
				Screen.height / 2f * (1f + local.y / half), local.z);
		}

		/// <summary>The screen point's z is the distance in front of the camera.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 local;
			if (Pixels())
				local = new Vector3(position.x - Screen.width / 2f, position.y - Screen.height / 2f, position.z);
			else
			{
				float half = position.z * TanHalfFieldOfView;
				local = new Vector3((position.x / (Screen.width / 2f) - 1f) * half * Screen.width / Screen.height,
					(position.y / (Screen.height / 2f) - 1f) * half, position.z);
			}
			Quaternion r = transform.rotation;
			return transform.position + r * Vector3.right * local.x + r * Vector3.up * local.y + r * Vector3.forward * local.z;
		}
	}
}
