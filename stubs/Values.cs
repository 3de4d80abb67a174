// Stand-in for the Unity engine: Color, Rect and Bounds value types.
using System.Globalization;

namespace UnityEngine
{
	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color white => new Color(1f, 1f, 1f, 1f);

		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
	}

	public struct Rect
	{
		public float x { get; set; }
		public float y { get; set; }
		public float width { get; set; }
		public float height { get; set; }

		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public struct Bounds
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; }

		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }

		public Vector3 min => center - size * 0.5f;
		public Vector3 max => center + size * 0.5f;
	}
}
