// Stand-in for the Unity engine: Resources.Load reads ScriptableObjects and animator controllers from the JSON files shipped in Resources/.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public class ScriptableObject : Object { }

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public static class Resources
	{
		internal static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();

		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

		/// <summary>The asset at Resources/&lt;path&gt;.json (a TextAsset: .txt), loaded once; null when there is none (no art is shipped).</summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			Object found;
			if (cache.TryGetValue((path, systemTypeInstance), out found)) return found;
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
			// A TextAsset is read only from a .txt file in this stub, unlike Unity, which also
			// loads text assets from .json, .xml, .bytes and similar files.
			if (systemTypeInstance == typeof(TextAsset) && File.Exists(Path.ChangeExtension(file, ".txt")))
				found = new TextAsset { text = File.ReadAllText(Path.ChangeExtension(file, ".txt")), name = Path.GetFileName(path) };
			else if ((typeof(ScriptableObject).IsAssignableFrom(systemTypeInstance) || systemTypeInstance == typeof(RuntimeAnimatorController)) && File.Exists(file))
			{
				using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
					found = systemTypeInstance == typeof(RuntimeAnimatorController)
						? new RuntimeAnimatorController { data = (RuntimeAnimatorController.Data)Read(doc.RootElement, typeof(RuntimeAnimatorController.Data)) }
						: (Object)Read(doc.RootElement, systemTypeInstance);
				found.name = Path.GetFileName(path);
			}
			cache[(path, systemTypeInstance)] = found;
			return found;
		}

		/// <summary>A new instance as Unity's deserializer makes it: the parameterless constructor if there is one, else no constructor run.</summary>
		internal static object New(Type type)
		{
			bool ctor = type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
			return ctor ? Activator.CreateInstance(type, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
		}

		static object Read(JsonElement e, Type type)
		{
			if (e.ValueKind == JsonValueKind.Null) return null;
			if (type == typeof(string)) return e.GetString();
			if (type == typeof(bool)) return e.GetBoolean();
			if (type.IsEnum) return e.ValueKind == JsonValueKind.String ? Enum.Parse(type, e.GetString()) : Enum.ToObject(type, e.GetInt64());
			if (type.IsPrimitive) return Convert.ChangeType(e.GetDouble(), type, CultureInfo.InvariantCulture);
			if (type.IsArray)
			{
				Array a = Array.CreateInstance(type.GetElementType(), e.GetArrayLength());
				int i = 0;
				foreach (JsonElement item in e.EnumerateArray()) a.SetValue(Read(item, type.GetElementType()), i++);
				return a;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(type);
				foreach (JsonElement item in e.EnumerateArray()) list.Add(Read(item, type.GetGenericArguments()[0]));
				return list;
			}
			// Dictionary fields are filled from JSON objects in this stub, unlike Unity, whose
			// serializer does not store dictionaries.
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>))
			{
				IDictionary d = (IDictionary)Activator.CreateInstance(type);
				foreach (JsonProperty p in e.EnumerateObject()) d[p.Name] = Read(p.Value, type.GetGenericArguments()[1]);
				return d;
			}
			if (typeof(Object).IsAssignableFrom(type) && !typeof(ScriptableObject).IsAssignableFrom(type)) return null;
			object o = New(type);
			foreach (FieldInfo f in Object.Fields(type))
			{
				JsonElement value;
				if ((Object.Serialized(f) || type.IsValueType) && e.TryGetProperty(f.Name, out value)) f.SetValue(o, Read(value, f.FieldType));
			}
			return o;
		}
	}
}
