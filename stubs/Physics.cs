// Stand-in for the Unity engine: plain physics (no physics engine): bodies fall with gravity, boxes,
// spheres and upright capsules overlap, trigger and collision messages, solid contacts push the moving body out, raycasts.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public Transform transform => collider != null ? collider.transform : null;
	}

	public class Collision
	{
		internal Collider other;
		public Collider collider => other;
		public GameObject gameObject => other.gameObject;
		public Transform transform => other.transform;
	}

	public class ControllerColliderHit
	{
		internal Collider collider;
		public GameObject gameObject => collider.gameObject;
	}

	public static class Physics
	{
		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

		// Pairs touching at the end of the last step: trigger pairs and solid pairs.
		static HashSet<(Collider, Collider)> triggers = new HashSet<(Collider, Collider)>(), contacts = new HashSet<(Collider, Collider)>();

		const float Touch = 0.001f;

		// The project's layer collision matrix: the GUI layer (the 2D GUI, laid out in pixels around the
		// origin) meets only itself, so the ball and the characters pass the GUI's button colliders by.
		internal static bool Ignored(Collider a, Collider b) => (a.gameObject.layer == GuiLayer) != (b.gameObject.layer == GuiLayer);
		static readonly int GuiLayer = LayerMask.NameToLayer("GUI");

		internal static List<Collider> LiveColliders()
		{
			return Engine.Live<Collider>().FindAll(c => c.enabled);
		}

		/// <summary>Whether a touches b; n is the way out of b for a, depth how far a is inside (negative: a gap).</summary>
		internal static bool Contact(Collider a, Collider b, out Vector3 n, out float depth) => Contact(a.Shape(), b.Shape(), out n, out depth);

		static bool Contact(Shape a, Shape b, out Vector3 n, out float depth)
		{
			float ra = a.r, rb = b.r;
			Vector3 ca = a.c, cb = b.c;
			if (ra >= 0f && rb >= 0f)
			{
				// nearest points of the two upright segments (a sphere's is a point)
				float ta = Mathf.Clamp(cb.y, ca.y - a.seg, ca.y + a.seg), tb = Mathf.Clamp(ta, cb.y - b.seg, cb.y + b.seg);
				ta = Mathf.Clamp(tb, ca.y - a.seg, ca.y + a.seg);
				Vector3 d = new Vector3(ca.x - cb.x, ta - tb, ca.z - cb.z);
				float dist = d.magnitude;
				n = dist > 1e-6f ? d / dist : Vector3.up;
				depth = ra + rb - dist;
			}
			else if (ra >= 0f && a.seg == 0f || rb >= 0f && b.seg == 0f)
			{
				bool sphereIsA = ra >= 0f;
				Vector3 c = sphereIsA ? ca : cb, bc = sphereIsA ? cb : ca;
				Vector3 h = sphereIsA ? b.h : a.h;
				float r = sphereIsA ? ra : rb;
				Vector3 lo = bc - h, hi = bc + h;
				Vector3 p = new Vector3(Mathf.Clamp(c.x, lo.x, hi.x), Mathf.Clamp(c.y, lo.y, hi.y), Mathf.Clamp(c.z, lo.z, hi.z));
				Vector3 d = c - p;
				float dist = d.magnitude;
				if (dist > 1e-6f) { n = d / dist; depth = r - dist; }
				else { BoxOverlap(c, Vector3.zero, bc, h, out n, out depth); depth += r; }
				if (!sphereIsA) n = -n;
			}
			else BoxOverlap(ca, a.h, cb, b.h, out n, out depth);
			return depth > -Touch;
		}

		// Overlap of two boxes along the axis where it is smallest; n points from b's centre to a's side.
		static void BoxOverlap(Vector3 ca, Vector3 ha, Vector3 cb, Vector3 hb, out Vector3 n, out float depth)
		{
			Vector3 d = ca - cb;
			float ox = ha.x + hb.x - Mathf.Abs(d.x), oy = ha.y + hb.y - Mathf.Abs(d.y), oz = ha.z + hb.z - Mathf.Abs(d.z);
			if (oy <= ox && oy <= oz) { depth = oy; n = new Vector3(0f, d.y < 0f ? -1f : 1f, 0f); }
			else if (ox <= oz) { depth = ox; n = new Vector3(d.x < 0f ? -1f : 1f, 0f, 0f); }
			else { depth = oz; n = new Vector3(0f, 0f, d.z < 0f ? -1f : 1f); }
		}

		static bool Dynamic(Rigidbody rb) => rb != null && !rb.isKinematic;

		// The colliders of this step, their bodies and their shapes (those of moving bodies kept up to date).
		static List<Collider> colliders;
		static Rigidbody[] body;
		static Shape[] shape;

		/// <summary>One fixed step: moves the bodies (in sub-steps short enough not to pass through thin colliders), then sends the trigger and collision messages.</summary>
		internal static void Step(float dt)
		{
			List<Rigidbody> bodies = Engine.Live<Rigidbody>().FindAll(rb => !rb.isKinematic);
			colliders = LiveColliders();
			int count = colliders.Count;
			body = new Rigidbody[count];
			shape = new Shape[count];
			var near = new bool[count]; // has a body or is a character controller: may meet others
			for (int i = 0; i < count; i++)
			{
				body[i] = colliders[i].Body;
				shape[i] = colliders[i].Shape();
				near[i] = body[i] != null || colliders[i] is CharacterController;
			}

			float fastest = 0f;
			foreach (Rigidbody rb in bodies) fastest = Mathf.Max(fastest, (rb.velocity + gravity * dt).magnitude * dt);
			int steps = Mathf.Min(10, Mathf.Max(1, Mathf.CeilToInt(fastest / 0.05f)));
			float h = dt / steps;

			var nowTriggers = new HashSet<(Collider, Collider)>();
			var nowContacts = new HashSet<(Collider, Collider)>();
			for (int s = 0; s < steps; s++)
			{
				foreach (Rigidbody rb in bodies)
				{
					if (rb.useGravity) rb.velocity += gravity * h;
					rb.transform.position += rb.velocity * h;
					Moved(rb);
				}
				// Solid contacts are resolved deepest first (so of stacked floors the ball stays on the top one),
				// then the triggers are checked where the bodies ended up.
				var solid = new List<(int a, int b, float depth)>();
				var trigger = new List<(int, int)>();
				for (int i = 0; i < count; i++)
					for (int j = i + 1; j < count; j++)
					{
						// Trigger pairs need a body or a character controller on one side; solid pairs a moving body.
						if (!near[i] && !near[j]) continue;
						Collider a = colliders[i], c = colliders[j];
						Rigidbody ba = body[i], bb = body[j];
						if (a.gameObject == c.gameObject || ba != null && ba == bb || Ignored(a, c)) continue;
						if (a.isTrigger || c.isTrigger) trigger.Add((i, j));
						else if ((Dynamic(ba) || Dynamic(bb)) && Contact(shape[i], shape[j], out _, out float depth)) solid.Add((i, j, depth));
					}
				solid.Sort((x, y) => y.depth.CompareTo(x.depth));
				foreach (var p in solid) Resolve(p.a, p.b, nowContacts);
				foreach (var (i, j) in trigger)
					if (Contact(shape[i], shape[j], out _, out float d) && d >= 0f) nowTriggers.Add((colliders[i], colliders[j]));
			}

			Send(triggers, nowTriggers, "OnTriggerEnter", "OnTriggerStay", "OnTriggerExit", false);
			Send(contacts, nowContacts, "OnCollisionEnter", "OnCollisionStay", "OnCollisionExit", true);
			triggers = nowTriggers;
			contacts = nowContacts;
			colliders = null;
		}

		static void Moved(Rigidbody rb)
		{
			for (int i = 0; i < body.Length; i++)
				if (body[i] == rb) shape[i] = colliders[i].Shape();
		}

		// A solid pair still touching counts as a contact; its moving body (or both, half each) is pushed out.
		static void Resolve(int i, int j, HashSet<(Collider, Collider)> nowContacts)
		{
			if (!Contact(shape[i], shape[j], out Vector3 n, out float depth)) return;
			nowContacts.Add((colliders[i], colliders[j]));
			if (depth <= 0f) return;
			bool da = Dynamic(body[i]), db = Dynamic(body[j]);
			float share = da && db ? 0.5f : 1f;
			if (da) PushOut(body[i], n, depth * share);
			if (db) PushOut(body[j], -n, depth * share);
		}

		// Moves the body out along n and takes away its speed into the other collider (no bounce, as Unity's default material).
		static void PushOut(Rigidbody rb, Vector3 n, float depth)
		{
			rb.transform.position += n * depth;
			Moved(rb);
			float vn = Vector3.Dot(rb.velocity, n);
			if (vn < 0f) rb.velocity -= n * vn;
		}

		static void Send(HashSet<(Collider, Collider)> before, HashSet<(Collider, Collider)> now, string enter, string stay, string exit, bool collision)
		{
			foreach (var p in now) Both(p, before.Contains(p) ? stay : enter, collision);
			foreach (var p in before)
				if (!now.Contains(p) && p.Item1.Live && p.Item2.Live) Both(p, exit, collision);
		}

		static void Both((Collider a, Collider b) p, string message, bool collision)
		{
			if (!p.a.Live || !p.b.Live) return;
			p.a.gameObject.Send(message, collision ? new Collision { other = p.b } : (object)p.b);
			if (!p.a.Live || !p.b.Live) return;
			p.b.gameObject.Send(message, collision ? new Collision { other = p.a } : (object)p.a);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			return Raycast(origin, direction, out hitInfo, maxDistance, layerMask, QueryTriggerInteraction.UseGlobal);
		}

		/// <summary>The nearest collider in the layers of layerMask that the ray enters (a collider holding the origin is not hit); triggers too unless Ignore.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
		{
			hitInfo = new RaycastHit();
			Vector3 dir = direction.normalized;
			if (dir == Vector3.zero) return false;
			float best = maxDistance;
			bool found = false;
			foreach (Collider c in LiveColliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				if (c.isTrigger && queryTriggerInteraction == QueryTriggerInteraction.Ignore) continue;
				if (!RayHits(c, origin, dir, out float t, out Vector3 n) || t > best) continue;
				best = t;
				found = true;
				hitInfo = new RaycastHit { collider = c, point = origin + dir * t, normal = n };
			}
			return found;
		}

		static bool RayHits(Collider c, Vector3 o, Vector3 d, out float t, out Vector3 n)
		{
			Shape s = c.Shape();
			Vector3 center = s.c;
			float r = s.r;
			t = 0f;
			n = Vector3.zero;
			if (r >= 0f && s.seg == 0f)
			{
				Vector3 m = o - center;
				float b = Vector3.Dot(m, d), cc = m.sqrMagnitude - r * r;
				if (cc <= 0f) return false;
				float disc = b * b - cc;
				if (b > 0f || disc < 0f) return false;
				t = -b - Mathf.Sqrt(disc);
				n = (o + d * t - center).normalized;
				return true;
			}
			Vector3 h = s.h, lo = center - h, hi = center + h;
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				float oi = i == 0 ? o.x : i == 1 ? o.y : o.z, di = i == 0 ? d.x : i == 1 ? d.y : d.z;
				float li = i == 0 ? lo.x : i == 1 ? lo.y : lo.z, hiI = i == 0 ? hi.x : i == 1 ? hi.y : hi.z;
				if (Mathf.Abs(di) < 1e-9f) { if (oi < li || oi > hiI) return false; continue; }
				float t1 = (li - oi) / di, t2 = (hiI - oi) / di;
				float near = Mathf.Min(t1, t2), far = Mathf.Max(t1, t2);
				if (near > tmin)
				{
					tmin = near;
					n = new Vector3(i == 0 ? -Mathf.Sign(di) : 0f, i == 1 ? -Mathf.Sign(di) : 0f, i == 2 ? -Mathf.Sign(di) : 0f);
				}
				tmax = Mathf.Min(tmax, far);
			}
			if (tmin > tmax || tmin <= 0f) return false;
			t = tmin;
			return true;
		}
	}
}
