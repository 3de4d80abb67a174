// Stand-in for the Unity engine: Transform (hierarchy; local and world position, rotation, scale composed for real).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Transform parentField;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		public Transform parent { get { return parentField; } set { SetParent(value, true); } }
		public int childCount { get { return children.Count; } }
		/// <summary>
		/// An index out of range throws ArgumentOutOfRangeException from the list in this stub,
		/// unlike Unity, which throws a UnityException that the transform child is out of bounds.
		/// </summary>
		public Transform GetChild(int index) { return children[index]; }

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			Vector3 p = position, s = lossyScale;
			Quaternion r = rotation;
			bool wasActive = gameObject.activeInHierarchy;
			parentField?.children.Remove(this);
			parentField = parent;
			parent?.children.Add(this);
			if (worldPositionStays)
			{
				position = p;
				rotation = r;
				Vector3 ps = parent != null ? parent.lossyScale : Vector3.one;
				localScale = new Vector3(Div(s.x, ps.x), Div(s.y, ps.y), Div(s.z, ps.z));
			}
			if (!wasActive && gameObject.activeInHierarchy) Engine.Awaken(gameObject);
			if (wasActive && !gameObject.activeInHierarchy) Engine.Deactivated(gameObject);
		}

		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

		/// <summary>The child at this "A/B/C" path (inactive ones too), or null.</summary>
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.children)
					if (c.gameObject.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}

		public Vector3 position
		{
			get { return parentField == null ? localPosition : parentField.TransformPoint(localPosition); }
			set { localPosition = parentField == null ? value : parentField.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentField == null ? localRotation : parentField.rotation * localRotation; }
			set { localRotation = parentField == null ? value : Quaternion.Inverse(parentField.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return parentField == null ? localScale : Vector3.Scale(parentField.lossyScale, localScale); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 v = localPosition + localRotation * Vector3.Scale(localScale, p);
			return parentField == null ? v : parentField.TransformPoint(v);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (parentField != null) p = parentField.InverseTransformPoint(p);
			Vector3 v = Quaternion.Inverse(localRotation) * (p - localPosition);
			return new Vector3(Div(v.x, localScale.x), Div(v.y, localScale.y), Div(v.z, localScale.z));
		}

		public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }

		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 dir = worldPosition - position;
			if (dir.sqrMagnitude > 0f) rotation = Quaternion.LookRotation(dir, worldUp);
		}

		// AddComponent of a Transform subclass (RectTransform) takes the old Transform's place.
		internal void TakeOver(Transform old)
		{
			localPosition = old.localPosition;
			localRotation = old.localRotation;
			localScale = old.localScale;
			parentField = old.parentField;
			if (parentField != null) parentField.children[parentField.children.IndexOf(old)] = this;
			foreach (Transform c in old.children) { c.parentField = this; children.Add(c); }
		}
	}
}
