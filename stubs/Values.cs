// Stand-in for the Unity engine: Color, Rect and Bounds value types.
using System;
using System.Globalization;

namespace UnityEngine
{
	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color(float r, float g, float b) : this(r, g, b, 1f) { }

		public static Color white => new Color(1f, 1f, 1f, 1f);
		public static Color black => new Color(0f, 0f, 0f, 1f);
		public static Color clear => new Color(0f, 0f, 0f, 0f);

		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
	}

	public struct Rect
	{
		public float x { get; set; }
		public float y { get; set; }
		public float width { get; set; }
		public float height { get; set; }

		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

		public bool Contains(Vector2 p) => p.x >= x && p.x < x + width && p.y >= y && p.y < y + height;
	}

	public struct Bounds
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; }

		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }

		public Vector3 extents => size * 0.5f;
		public Vector3 min => center - extents;
		public Vector3 max => center + extents;

		public bool Contains(Vector3 p)
		{
			Vector3 lo = min, hi = max;
			return p.x >= lo.x && p.x <= hi.x && p.y >= lo.y && p.y <= hi.y && p.z >= lo.z && p.z <= hi.z;
		}

		public bool Intersects(Bounds o)
		{
			Vector3 lo = min, hi = max, olo = o.min, ohi = o.max;
			return lo.x <= ohi.x && hi.x >= olo.x && lo.y <= ohi.y && hi.y >= olo.y && lo.z <= ohi.z && hi.z >= olo.z;
		}

		public override string ToString() => "Center: " + center + ", Extents: " + extents;
	}
}
