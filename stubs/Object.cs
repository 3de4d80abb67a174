// Stand-in for the Unity engine: UnityEngine.Object (names, fake null, Destroy, Instantiate, find).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName = "";

		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool IsNull(Object o) { return (object)o == null || o.destroyed; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object other ? this == other : o == null && IsNull(this); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		/// <summary>Destroys a GameObject (with its children) or a component at the end of the frame.</summary>
		public static void Destroy(Object obj)
		{
			if (!IsNull(obj)) Engine.pendingDestroys.Add(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			// Any object, a child too, is marked to be kept in this stub, unlike Unity, where
			// DontDestroyOnLoad works only for root objects and warns otherwise.
			if (go != null) go.kept = true;
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Clone(original, null, null);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Clone(original, position, rotation);
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			List<T> live = Engine.Live<T>();
			return live.Count > 0 ? live[0] : null;
		}

		// Instantiate: copies the hierarchy with its components and serialized field values; references to
		// objects inside the copied hierarchy point to the copies, other references are kept.
		static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<object, object>();
			GameObject copy;
			Engine.hold++;
			try
			{
				copy = CopyObjects(source, null, map);
				copy.name = source.name + "(Clone)";
				foreach (var pair in map)
					if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map, c.GetType().Assembly == typeof(Object).Assembly);
				if (position.HasValue) copy.transform.position = position.Value;
				if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			}
			finally { Engine.hold--; }
			Engine.Awaken(copy);
			return (Object)map[original];
		}

		static GameObject CopyObjects(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(source.name);
			map[source] = go;
			go.tag = source.tag;
			go.layer = source.layer;
			go.activeSelf = source.activeSelf;
			foreach (Component c in source.components)
			{
				Component n = c is Transform ? go.transform : go.AddComponentRaw(c.GetType(), false);
				if (n is Behaviour b) b.enabledField = ((Behaviour)c).enabledField;
				map[c] = n;
			}
			Transform t = go.transform, s = source.transform;
			if (parent != null) t.SetParent(parent, false);
			t.localPosition = s.localPosition;
			t.localRotation = s.localRotation;
			t.localScale = s.localScale;
			foreach (Transform child in s.children.ToArray()) CopyObjects(child.gameObject, t, map);
			return go;
		}

		// Unity copies the serialized fields of scripts; the engine's own components copy their whole state (own lists and dictionaries).
		static void CopyFields(object from, object to, Dictionary<object, object> map, bool all)
		{
			foreach (FieldInfo f in Fields(from.GetType()))
				if (all || Serialized(f)) f.SetValue(to, CopyValue(f.GetValue(from), map, all));
		}

		/// <summary>The instance fields of a type and its bases (private ones too), above the engine's own base classes.</summary>
		internal static IEnumerable<FieldInfo> Fields(Type type)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(ScriptableObject) && t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					yield return f;
		}

		internal static bool Serialized(FieldInfo f)
		{
			return !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true));
		}

		static object CopyValue(object v, Dictionary<object, object> map, bool all)
		{
			// A null value stays null in the copy in this stub, unlike Unity, which gives
			// serialized array, list and serializable-class fields an empty or new instance
			// instead of null.
			if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
			if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
			if (v is Array a)
			{
				Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map, all), i);
				return n;
			}
			Type type = v.GetType();
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList n = (IList)Activator.CreateInstance(type);
				foreach (object e in (IList)v) n.Add(CopyValue(e, map, all));
				return n;
			}
			if (all && v is IDictionary d)
			{
				IDictionary n = (IDictionary)Activator.CreateInstance(type);
				foreach (DictionaryEntry e in d) n[e.Key] = CopyValue(e.Value, map, all);
				return n;
			}
			if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(string).Assembly && !(v is Delegate))
			{
				object n = Resources.New(type);
				CopyFields(v, n, map, all);
				return n;
			}
			return v;
		}
	}
}
