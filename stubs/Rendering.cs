// Stand-in for the Unity engine: renderers, materials, shaders and textures hold their values; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object { }

	public sealed class Shader : Object
	{
		static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

		/// <summary>The shader of that name (one object per name).</summary>
		public static Shader Find(string name)
		{
			Shader s;
			// An unknown name still gives a new shader in this stub, unlike Unity, whose
			// Shader.Find returns null for it.
			if (!shaders.TryGetValue(name, out s)) shaders[name] = s = new Shader { name = name };
			return s;
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public Shader shader { get; set; }
		public Texture mainTexture { get; set; }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

		public void SetColor(string name, Color value) { colors[name] = value; }
		public Color GetColor(string name) { Color c; return colors.TryGetValue(name, out c) ? c : Color.white; }
	}

	public class Renderer : Component
	{
		Material[] mats;

		public bool enabled { get; set; } = true;
		/// <summary>
		/// This returns the stored material itself in this stub, unlike Unity, which gives the
		/// renderer its own copy of the material on first use.
		/// </summary>
		public Material material { get { return materials[0]; } }
		/// <summary>One material unless a builder gives the renderer more.</summary>
		public Material[] materials { get { return mats ?? (mats = new[] { new Material() }); } set { mats = value; } }
	}

	public class MeshRenderer : Renderer { }

	public sealed class TrailRenderer : Renderer
	{
		public float time { get; set; } = 5f;
	}

	public sealed class LineRenderer : Renderer
	{
		readonly Vector3[] positions = { Vector3.zero, new Vector3(0f, 0f, 1f) };
		float startWidth = 1f, endWidth = 1f;

		public Color startColor { get; set; } = Color.white;
		public Color endColor { get; set; } = Color.white;

		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
	}
}
