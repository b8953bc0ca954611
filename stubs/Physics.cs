// Stand-in for the engine's physics: box and sphere colliders in world space, raycasts, trigger
// messages (enter, stay, exit) and rigidbodies that move by their velocity under gravity and stop
// against solid colliders. Written for this project from what src/ calls.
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

		internal bool Live { get { return enabled && !destroyed && gameObject.activeInHierarchy; } }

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
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public bool isKinematic;
		public bool useGravity = true;
		public float mass = 1;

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

		/// <summary>One physics step: bodies move and stop against solid colliders; then trigger pairs
		/// get OnTriggerEnter, OnTriggerStay and OnTriggerExit.</summary>
		internal static void Step(float dt)
		{
			Collider[] live = Runtime.colliders.Where(c => c.Live).ToArray();
			Dictionary<Collider, Rigidbody> body = live.ToDictionary(c => c, c => c.attachedRigidbody);
			foreach (Rigidbody rb in Runtime.bodies.ToArray())
			{
				if (rb.isKinematic || rb.destroyed || !rb.gameObject.activeInHierarchy) continue;
				if (rb.useGravity) rb.velocity += new Vector3(0, -9.81f, 0) * dt;
				Collider[] own = live.Where(c => !c.isTrigger && body[c] == rb).ToArray();
				Func<HashSet<Collider>> solid = () => new HashSet<Collider>(live.Where(b => !b.isTrigger && body[b] != rb && own.Any(a => !ignored.Contains((a, b)) && Overlap(a, b))));
				HashSet<Collider> inside = solid();
				Vector3 before = rb.transform.position;
				rb.transform.position = before + rb.velocity * dt;
				if (!solid().IsSubsetOf(inside))
				{
					rb.transform.position = before;
					rb.velocity = Vector3.zero;
				}
			}

			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			Collider[] moving = live.Where(c => body[c] != null).ToArray();
			foreach (Collider a in moving)
				foreach (Collider b in live)
				{
					if (a == b || (!a.isTrigger && !b.isTrigger) || body[a] == body[b] || ignored.Contains((a, b))) continue;
					if (body[b] != null && now.Contains((b, a))) continue;
					if (Overlap(a, b)) now.Add((a, b));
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
			if (!self.Live || !other.Live) return;
			foreach (Component c in self.gameObject.components.ToArray())
				if (c is MonoBehaviour mb && mb.enabledValue && mb.started && !mb.destroyed)
					Runtime.Call(mb, message, other);
		}

		internal static bool Overlap(Collider a, Collider b)
		{
			if ((a.Center - b.Center).magnitude > a.Bound + b.Bound) return false;
			if (a is SphereCollider sa && b is SphereCollider sb)
				return (sa.Center - sb.Center).magnitude <= sa.Radius + sb.Radius;
			if (a is SphereCollider s1 && b is BoxCollider b1) return SphereBox(s1, b1);
			if (a is BoxCollider b2 && b is SphereCollider s2) return SphereBox(s2, b2);
			if (a is BoxCollider x && b is BoxCollider y) return BoxBox(x, y);
			return false;
		}

		static bool SphereBox(SphereCollider s, BoxCollider b)
		{
			Vector3 d = s.Center - b.Center, h = b.Half, closest = b.Center;
			Vector3[] axes = b.Axes;
			for (int i = 0; i < 3; i++) closest += axes[i] * Mathf.Clamp(Vector3.Dot(d, axes[i]), -h[i], h[i]);
			return (closest - s.Center).magnitude <= s.Radius;
		}

		/// <summary>Separating-axis test of two oriented boxes.</summary>
		static bool BoxBox(BoxCollider a, BoxCollider b)
		{
			Vector3[] A = a.Axes, B = b.Axes;
			Vector3 ha = a.Half, hb = b.Half, d = b.Center - a.Center;
			List<Vector3> axes = new List<Vector3>(A.Concat(B));
			foreach (Vector3 u in A) foreach (Vector3 v in B) { Vector3 c = Vector3.Cross(u, v); if (c.sqrMagnitude > 1e-6f) axes.Add(c.normalized); }
			foreach (Vector3 axis in axes)
			{
				float ra = 0, rb = 0;
				for (int i = 0; i < 3; i++) { ra += ha[i] * Math.Abs(Vector3.Dot(A[i], axis)); rb += hb[i] * Math.Abs(Vector3.Dot(B[i], axis)); }
				if (Math.Abs(Vector3.Dot(d, axis)) > ra + rb) return false;
			}
			return true;
		}
	}
}
