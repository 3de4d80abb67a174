// Stand-in for the Unity engine: GameObject (components, active state, Find, SendMessage).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool kept, asset;
		Transform transformField;

		public GameObject(string name)
		{
			this.name = name;
			transformField = (Transform)AddComponentRaw(typeof(Transform));
			Engine.objects.Add(this);
		}

		/// <summary>
		/// Any string is accepted as a tag in this stub, unlike Unity, which throws when the tag is
		/// not defined in the project.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public Transform transform { get { return transformField; } }
		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get; internal set; } = true;

		public bool activeInHierarchy
		{
			get { return activeSelf && !destroyed && (transformField.parentField == null || transformField.parentField.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (value == activeSelf) return;
			bool before = activeInHierarchy;
			activeSelf = value;
			if (!before && activeInHierarchy) Engine.Awaken(this);
			if (before && !activeInHierarchy) Engine.Deactivated(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			Component c = AddComponentRaw(type);
			Engine.Awaken(this);
			return c;
		}

		// Creates the component (and those it requires) without sending any message; a Transform subclass replaces the Transform.
		internal Component AddComponentRaw(Type type, bool required = true)
		{
			if (required)
				foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
					if (GetComponent(r.m_Type0) == null) AddComponentRaw(r.m_Type0);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObjectField = this;
			if (c is Transform t && transformField != null)
			{
				t.TakeOver(transformField);
				transformField.destroyed = true;
				components[0] = t;
				transformField = t;
				return c;
			}
			components.Add(c);
			if (c is Behaviour) Engine.pendingAwake.Add(c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in components)
				if (c.GetType().Name == type && !c.destroyed) return c;
			return null;
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			T[] all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			Collect(transformField, list, includeInactive);
			return list.ToArray();
		}

		static void Collect<T>(Transform t, List<T> list, bool includeInactive)
		{
			if (!includeInactive && !t.gameObject.activeInHierarchy) return;
			foreach (Component c in t.gameObject.components)
				if (c is T found && !c.destroyed) list.Add(found);
			foreach (Transform child in t.children) Collect(child, list, includeInactive);
		}

		public void SendMessage(string methodName)
		{
			if (!Send(methodName, null)) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		/// <summary>Calls the method on every script of this object that has one; false when none has.</summary>
		internal bool Send(string methodName, object value)
		{
			bool found = false;
			if (!activeInHierarchy) return false;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour && !c.destroyed && Engine.Call(c, methodName, value)) found = true;
			return found;
		}

		/// <summary>The active object with this name, or with this "A/B/C" path (a leading "/" means from the root).</summary>
		public static GameObject Find(string name) { return Find(name, false); }

		internal static GameObject Find(string name, bool includeInactive)
		{
			string[] path = name.TrimStart('/').Split('/');
			foreach (GameObject go in Engine.objects)
			{
				if (go.asset || !includeInactive && !go.activeInHierarchy) continue;
				Transform t = go.transform;
				int i = path.Length - 1;
				while (i >= 0 && t != null && t.gameObject.name == path[i]) { t = t.parentField; i--; }
				if (i < 0 && (!name.StartsWith("/") || t == null)) return go;
			}
			return null;
		}
	}
}
