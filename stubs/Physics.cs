// Stand-in for the engine's physics: box and sphere colliders in world space, raycasts, trigger
// messages (enter, stay, exit) and rigidbodies that move by their velocity under gravity, slide down
// the solid colliders they meet and rest on them. Written for this project from what src/ calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		/// <summary>The Rigidbody on this object or the nearest one above it.</summary>
		internal Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody rb = t.gameObject.GetComponent<Rigidbody>();
					if (rb != null) return rb;
				}
				return null;
			}
		}

		internal bool Live { get { return enabled && !destroyed && !gameObjectValue.asset && gameObjectValue.activeInHierarchy; } }

		/// <summary>Distance along the unit ray to the surface, or -1 for no hit or a start inside.</summary>
		internal virtual float Cast(Vector3 origin, Vector3 dir) { return -1; }
		internal virtual Vector3 Center { get { return transform.position; } }
		internal virtual float Bound { get { return 0; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override Vector3 Center { get { return transform.TransformPoint(center); } }
		internal Vector3 Half
		{
			get { Vector3 s = transform.lossyScale; return new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)) * 0.5f; }
		}
		internal override float Bound { get { return Half.magnitude; } }
		internal Vector3[] Axes { get { Quaternion r = transform.rotation; return new[] { r * Vector3.right, r * Vector3.up, r * Vector3.forward }; } }

		internal override float Cast(Vector3 origin, Vector3 dir)
		{
			Vector3 d = origin - Center, h = Half;
			Vector3[] axes = Axes;
			float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				float o = Vector3.Dot(d, axes[i]), v = Vector3.Dot(dir, axes[i]), e = h[i];
				if (Math.Abs(v) < 1e-7f) { if (Math.Abs(o) > e) return -1; continue; }
				float t1 = (-e - o) / v, t2 = (e - o) / v;
				if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
				tMin = Math.Max(tMin, t1); tMax = Math.Min(tMax, t2);
				if (tMin > tMax) return -1;
			}
			return tMin >= 0 ? tMin : -1;
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		internal override Vector3 Center { get { return transform.TransformPoint(center); } }
		internal override float Bound { get { return Radius; } }
		internal float Radius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); } }

		internal override float Cast(Vector3 origin, Vector3 dir)
		{
			Vector3 m = origin - Center;
			float r = Radius, b = Vector3.Dot(m, dir), c = m.sqrMagnitude - r * r;
			if (c <= 0) return -1;
			float disc = b * b - c;
			if (disc < 0 || b > 0) return -1;
			return -b - (float)Math.Sqrt(disc);
		}
	}

	public class Rigidbody : Component
	{
		Vector3 velocityValue;
		/// <summary>Set when the body was stopped by a solid collider; any push wakes it.</summary>
		[NonSerialized] internal bool resting;
		public Vector3 velocity { get { return velocityValue; } set { velocityValue = value; resting = false; } }
		public Vector3 angularVelocity;
		public bool isKinematic;
		public bool useGravity = true;
		internal float mass = 1;

		/// <summary>A force over one physics step of 0.02 s.</summary>
		public void AddForce(Vector3 force) { if (!isKinematic) velocity += force / mass * 0.02f; }
		public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
		public Vector3 point;
		/// <summary>The hit body's transform, or the collider's when it has no Rigidbody.</summary>
		public Transform transform
		{
			get { if (collider == null) return null; Rigidbody rb = collider.attachedRigidbody; return rb != null ? rb.transform : collider.transform; }
		}
	}

	public static class Physics
	{
		static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();
		static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		internal static void Reset() { ignored.Clear(); touching.Clear(); }

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
		{
			return Raycast(origin, direction, out hitInfo, float.PositiveInfinity);
		}

		/// <summary>The nearest enabled collider of an active object along the ray, leaving out layer 2
		/// (Ignore Raycast) and colliders the ray starts inside.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			Vector3 dir = direction.normalized;
			float best = float.PositiveInfinity;
			foreach (Collider c in Runtime.colliders)
			{
				if (!c.Live || c.gameObject.layer == 2) continue;
				Vector3 m = c.Center - origin;
				float along = Vector3.Dot(m, dir), bound = c.Bound;
				if (along < -bound || along - bound > best || (m - dir * along).sqrMagnitude > bound * bound) continue;
				float t = c.Cast(origin, dir);
				if (t < 0 || t > maxDistance || t >= best) continue;
				best = t;
				hitInfo = new RaycastHit { collider = c, distance = t, point = origin + dir * t };
			}
			return hitInfo.collider != null;
		}

		public static void IgnoreCollision(Collider a, Collider b) { ignored.Add((a, b)); ignored.Add((b, a)); }

		/// <summary>A live collider as it stands in this step, with its body and its bounding sphere.</summary>
		class Entry
		{
			public Collider c; public Rigidbody body; public Vector3 center; public float bound;
			public bool Near(Entry o) { return (center - o.center).magnitude <= bound + o.bound; }
		}

		const float Cell = 4;

		/// <summary>Live colliders bucketed by a 4-unit grid on x and z; large ones go in every lookup.</summary>
		class Grid
		{
			readonly Dictionary<(int, int), List<Entry>> cells = new Dictionary<(int, int), List<Entry>>();
			readonly List<Entry> large = new List<Entry>();
			public Grid(IEnumerable<Entry> entries) { foreach (Entry e in entries) Add(e); }
			public void Add(Entry e)
			{
				if (e.bound > Cell) { large.Add(e); return; }
				var key = ((int)Math.Floor(e.center.x / Cell), (int)Math.Floor(e.center.z / Cell));
				if (!cells.TryGetValue(key, out List<Entry> list)) cells[key] = list = new List<Entry>();
				list.Add(e);
			}
			public IEnumerable<Entry> Around(Entry e)
			{
				int x0 = (int)Math.Floor((e.center.x - e.bound) / Cell) - 1, x1 = (int)Math.Floor((e.center.x + e.bound) / Cell) + 1;
				int z0 = (int)Math.Floor((e.center.z - e.bound) / Cell) - 1, z1 = (int)Math.Floor((e.center.z + e.bound) / Cell) + 1;
				foreach (Entry l in large) yield return l;
				for (int x = x0; x <= x1; x++)
					for (int z = z0; z <= z1; z++)
						if (cells.TryGetValue((x, z), out List<Entry> list))
							foreach (Entry o in list) yield return o;
			}
		}

		static Entry Measure(Collider c, Rigidbody body) { return new Entry { c = c, body = body, center = c.Center, bound = c.Bound }; }

		/// <summary>One physics step: bodies move and stop against solid colliders; then trigger pairs
		/// get OnTriggerEnter, OnTriggerStay and OnTriggerExit.</summary>
		internal static void Step(float dt)
		{
			List<Entry> live = new List<Entry>();
			foreach (Collider c in Runtime.colliders) if (c.Live) live.Add(Measure(c, c.attachedRigidbody));
			Grid solids = new Grid(live.Where(e => !e.c.isTrigger && e.body == null));
			foreach (Rigidbody rb in Runtime.bodies.ToArray())
			{
				if (rb.isKinematic || rb.resting || rb.destroyed || rb.gameObject.asset || !rb.gameObject.activeInHierarchy) continue;
				List<Entry> own = live.Where(e => !e.c.isTrigger && e.body == rb).ToList();
				Func<float, HashSet<Collider>> touched = slack =>
				{
					HashSet<Collider> found = new HashSet<Collider>();
					foreach (Entry a in own)
					{
						Entry now = Measure(a.c, rb);
						foreach (Entry b in solids.Around(now))
							if (now.Near(b) && !ignored.Contains((a.c, b.c)) && Overlap(a.c, b.c, slack)) found.Add(b.c);
					}
					return found;
				};
				// What the body is already inside it may leave; a surface it only lies on still holds it.
				HashSet<Collider> inside = touched(0.01f);
				if (rb.useGravity) rb.velocity += new Vector3(0, -9.81f, 0) * dt;
				Vector3 before = rb.transform.position, step = rb.velocity * dt;
				rb.transform.position = before + step;
				if (touched(0).IsSubsetOf(inside)) continue;
				// Blocked: it slides down (or up) what it met, or stops where it was.
				rb.transform.position = before + new Vector3(0, step.y, 0);
				if (step.y != 0 && touched(0).IsSubsetOf(inside)) { rb.velocity = new Vector3(0, rb.velocity.y, 0); continue; }
				rb.transform.position = before;
				rb.velocity = Vector3.zero;
				rb.resting = true;
			}

			foreach (Entry e in live) if (e.body != null) { e.center = e.c.Center; }
			Grid all = new Grid(live);
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			foreach (Entry a in live.Where(e => e.body != null))
				foreach (Entry b in all.Around(a))
				{
					if (a == b || (!a.c.isTrigger && !b.c.isTrigger) || a.body == b.body || ignored.Contains((a.c, b.c))) continue;
					if (b.body != null && now.Contains((b.c, a.c))) continue;
					if (a.Near(b) && Overlap(a.c, b.c)) now.Add((a.c, b.c));
				}
			foreach (var pair in now)
			{
				string message = touching.Contains(pair) || touching.Contains((pair.Item2, pair.Item1)) ? "OnTriggerStay" : "OnTriggerEnter";
				Tell(pair.Item1, pair.Item2, message);
				Tell(pair.Item2, pair.Item1, message);
			}
			foreach (var pair in touching)
				if (!now.Contains(pair) && !now.Contains((pair.Item2, pair.Item1)) && pair.Item1.Live && pair.Item2.Live)
				{
					Tell(pair.Item1, pair.Item2, "OnTriggerExit");
					Tell(pair.Item2, pair.Item1, "OnTriggerExit");
				}
			touching.Clear();
			touching.UnionWith(now);
		}

		static void Tell(Collider self, Collider other, string message)
		{
			// Both sides of a pair found in this step hear of it, even when the first one's callback
			// switched a collider off (an enemy killed by the touch still hurts the player).
			if (self.destroyed || other.destroyed || !self.gameObject.activeInHierarchy || !other.gameObject.activeInHierarchy) return;
			foreach (Component c in self.gameObject.components.ToArray())
				if (c is MonoBehaviour mb && mb.enabledValue && mb.started && !mb.destroyed)
					Runtime.Call(mb, message, other);
		}

		/// <summary>The exact overlap test, for pairs whose bounding spheres meet; with a slack, only a
		/// penetration deeper than it counts.</summary>
		static bool Overlap(Collider a, Collider b, float slack = 0)
		{
			if (a is SphereCollider sa && b is SphereCollider sb)
				return (sa.Center - sb.Center).magnitude <= sa.Radius + sb.Radius - slack;
			if (a is SphereCollider s1 && b is BoxCollider b1) return SphereBox(s1, b1, slack);
			if (a is BoxCollider b2 && b is SphereCollider s2) return SphereBox(s2, b2, slack);
			if (a is BoxCollider x && b is BoxCollider y) return BoxBox(x, y, slack);
			return false;
		}

		static bool SphereBox(SphereCollider s, BoxCollider b, float slack)
		{
			Vector3 d = s.Center - b.Center, h = b.Half, closest = b.Center;
			Vector3[] axes = b.Axes;
			for (int i = 0; i < 3; i++) closest += axes[i] * Mathf.Clamp(Vector3.Dot(d, axes[i]), -h[i], h[i]);
			return (closest - s.Center).magnitude <= s.Radius - slack;
		}

		/// <summary>Separating-axis test of two oriented boxes.</summary>
		static bool BoxBox(BoxCollider a, BoxCollider b, float slack)
		{
			Vector3[] A = a.Axes, B = b.Axes;
			Vector3 ha = a.Half, hb = b.Half, d = b.Center - a.Center;
			List<Vector3> axes = new List<Vector3>(A.Concat(B));
			foreach (Vector3 u in A) foreach (Vector3 v in B) { Vector3 c = Vector3.Cross(u, v); if (c.sqrMagnitude > 1e-6f) axes.Add(c.normalized); }
			foreach (Vector3 axis in axes)
			{
				float ra = 0, rb = 0;
				for (int i = 0; i < 3; i++) { ra += ha[i] * Math.Abs(Vector3.Dot(A[i], axis)); rb += hb[i] * Math.Abs(Vector3.Dot(B[i], axis)); }
				if (Math.Abs(Vector3.Dot(d, axis)) > ra + rb - slack) return false;
			}
			return true;
		}
	}
}
