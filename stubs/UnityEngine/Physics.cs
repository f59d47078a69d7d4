// Stand-in for the engine's physics, plain but computed from the scene: sphere, box (along the
// world axes) and capsule (as a sphere) colliders, ray and sphere casts, sphere overlaps, the
// Rigidbody step (gravity, drag, velocity, push-out from solid colliders) and trigger messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		// The body whose collider this is: the nearest Rigidbody on this object or above it.
		public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();

		internal virtual Shape WorldShape() => default;
		internal float MaxScale { get { Vector3 s = transform.lossyScale; return Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); } }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		internal override Shape WorldShape() => Shape.Sphere(transform.TransformPoint(center), radius * MaxScale);
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2;
		internal override Shape WorldShape() => Shape.Sphere(transform.TransformPoint(center), Math.Max(radius, height / 2) * MaxScale);
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		internal override Shape WorldShape()
		{
			Vector3 s = transform.lossyScale;
			return new Shape { box = true, c = transform.TransformPoint(center), h = new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)) / 2 };
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public bool isKinematic;
		public bool useGravity = true;
		public bool freezeRotation;
		public float drag;
		public Vector3 position { get => transform.position; set => transform.position = value; }
		public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
		public void MovePosition(Vector3 p) { transform.position = p; }
		public void MoveRotation(Quaternion q) { transform.rotation = q; }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider;
		public Transform transform => collider == null ? null : collider.transform;
	}

	// A collider in world space: a sphere (c, r) or a box along the world axes (c, half size h).
	internal struct Shape
	{
		public bool box;
		public Vector3 c, h;
		public float r;
		public static Shape Sphere(Vector3 c, float r) => new Shape { c = c, r = r };
		public Vector3 Closest(Vector3 p) => box
			? new Vector3(Math.Clamp(p.x, c.x - h.x, c.x + h.x), Math.Clamp(p.y, c.y - h.y, c.y + h.y), Math.Clamp(p.z, c.z - h.z, c.z + h.z))
			: (p - c).magnitude <= r ? p : c + (p - c).normalized * r;
	}

	public static class Physics
	{
		const float skin = 0.01f;
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		internal static void Clear() { touching.Clear(); }

		static List<Collider> Colliders(int mask)
		{
			var list = new List<Collider>();
			foreach (GameObject g in Engine.objects)
			{
				if ((mask & (1 << g.layer)) == 0 || !g.activeInHierarchy) continue;
				foreach (Component c in g.components)
					if (c is Collider col && col.enabled && !col.destroyed) list.Add(col);
			}
			return list;
		}

		// Distance along the unit ray d at which a sphere of radius r starting at o first meets s;
		// 0 when it starts inside, -1 when it misses within max.
		static float Sweep(Vector3 o, Vector3 d, float r, Shape s, float max, out Vector3 normal)
		{
			normal = Vector3.zero;
			if (!s.box)
			{
				Vector3 m = o - s.c;
				float R = s.r + r, b = Vector3.Dot(m, d), q = m.sqrMagnitude - R * R;
				if (q <= 0) return 0;
				if (b > 0) return -1;
				float disc = b * b - q;
				if (disc < 0) return -1;
				float t = -b - (float)Math.Sqrt(disc);
				if (t > max) return -1;
				normal = (o + d * t - s.c).normalized;
				return t;
			}
			Vector3 lo = s.c - s.h - Vector3.one * r, hi = s.c + s.h + Vector3.one * r;
			float tmin = 0, tmax = max;
			int axis = -1;
			for (int i = 0; i < 3; i++)
			{
				float oi = i == 0 ? o.x : i == 1 ? o.y : o.z, di = i == 0 ? d.x : i == 1 ? d.y : d.z;
				float li = i == 0 ? lo.x : i == 1 ? lo.y : lo.z, hi_ = i == 0 ? hi.x : i == 1 ? hi.y : hi.z;
				if (Math.Abs(di) < 1e-8f) { if (oi < li || oi > hi_) return -1; continue; }
				float t1 = (li - oi) / di, t2 = (hi_ - oi) / di;
				if (t1 > t2) (t1, t2) = (t2, t1);
				if (t1 > tmin) { tmin = t1; axis = i; }
				tmax = Math.Min(tmax, t2);
				if (tmin > tmax) return -1;
			}
			if (axis < 0) return 0;
			float sign = (axis == 0 ? d.x : axis == 1 ? d.y : d.z) > 0 ? -1 : 1;
			normal = axis == 0 ? new Vector3(sign, 0, 0) : axis == 1 ? new Vector3(0, sign, 0) : new Vector3(0, 0, sign);
			return tmin;
		}

		static RaycastHit[] Cast(Vector3 origin, float radius, Vector3 direction, float maxDistance, int mask, bool ray)
		{
			Vector3 d = direction.normalized;
			var hits = new List<RaycastHit>();
			foreach (Collider c in Colliders(mask))
			{
				Shape s = c.WorldShape();
				float t = Sweep(origin, d, radius, s, maxDistance, out Vector3 n);
				if (t < 0) continue;
				if (t == 0)
				{
					// A ray that starts inside a collider doesn't see it; a sphere cast reports it.
					if (ray) continue;
					hits.Add(new RaycastHit { collider = c, distance = 0, point = Vector3.zero, normal = -d });
					continue;
				}
				Vector3 at = origin + d * t;
				hits.Add(new RaycastHit { collider = c, distance = t, normal = n, point = ray ? at : s.Closest(at) });
			}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits.ToArray();
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			RaycastHit[] hits = Cast(origin, 0, direction, maxDistance, layerMask, true);
			hitInfo = hits.Length > 0 ? hits[0] : default;
			return hits.Length > 0;
		}
		// Casts without a mask skip layer 2, Ignore Raycast.
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance) => Cast(origin, 0, direction, maxDistance, ~(1 << 2), true);
		public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance, int layerMask)
			=> Cast(origin, radius, direction, maxDistance, layerMask, false);

		public static Collider[] OverlapSphere(Vector3 position, float radius) => OverlapSphere(position, radius, -1);
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			var list = new List<Collider>();
			foreach (Collider c in Colliders(layerMask))
				if ((c.WorldShape().Closest(position) - position).magnitude <= radius + skin) list.Add(c);
			return list.ToArray();
		}

		// How far, and along which direction, a must move to leave b (depth 0 when apart).
		static float Penetration(Shape a, Shape b, out Vector3 n)
		{
			n = Vector3.up;
			if (!a.box && !b.box)
			{
				Vector3 d = a.c - b.c;
				float dist = d.magnitude;
				if (dist > 1e-6f) n = d / dist;
				return a.r + b.r - dist;
			}
			if (a.box && b.box)
			{
				Vector3 d = a.c - b.c;
				float ox = a.h.x + b.h.x - Math.Abs(d.x), oy = a.h.y + b.h.y - Math.Abs(d.y), oz = a.h.z + b.h.z - Math.Abs(d.z);
				if (oy <= ox && oy <= oz) { n = new Vector3(0, d.y < 0 ? -1 : 1, 0); return oy; }
				if (ox <= oz) { n = new Vector3(d.x < 0 ? -1 : 1, 0, 0); return ox; }
				n = new Vector3(0, 0, d.z < 0 ? -1 : 1);
				return oz;
			}
			Shape sphere = a.box ? b : a, box = a.box ? a : b;
			Vector3 p = box.Closest(sphere.c), off = sphere.c - p;
			float depth;
			if (off.magnitude > 1e-6f) { n = off.normalized; depth = sphere.r - off.magnitude; }
			else
			{
				// The centre is inside the box: leave through the nearest face.
				Vector3 q = sphere.c - box.c;
				float fx = box.h.x - Math.Abs(q.x), fy = box.h.y - Math.Abs(q.y), fz = box.h.z - Math.Abs(q.z);
				if (fy <= fx && fy <= fz) { n = new Vector3(0, q.y < 0 ? -1 : 1, 0); depth = sphere.r + fy; }
				else if (fx <= fz) { n = new Vector3(q.x < 0 ? -1 : 1, 0, 0); depth = sphere.r + fx; }
				else { n = new Vector3(0, 0, q.z < 0 ? -1 : 1); depth = sphere.r + fz; }
			}
			if (a.box) n = -n;
			return depth;
		}

		internal static void Step(float dt)
		{
			List<Collider> all = Colliders(-1);
			var bodyOf = new Dictionary<Collider, Rigidbody>();
			var shape = new Dictionary<Collider, Shape>();
			foreach (Collider c in all) { bodyOf[c] = c.attachedRigidbody; shape[c] = c.WorldShape(); }
			// Moving bodies' colliders first, fixed ones last: a body pushed by another moving body
			// into fixed ground is pushed back out before the pass ends.
			var solid = all.FindAll(c => !c.isTrigger).OrderBy(c => bodyOf[c] == null || bodyOf[c].isKinematic).ToList();
			foreach (GameObject g in Engine.objects.ToArray())
			{
				if (!g.activeInHierarchy) continue;
				Rigidbody rb = g.GetComponent<Rigidbody>();
				if (rb == null || rb.isKinematic) continue;
				if (rb.useGravity) rb.velocity += gravity * dt;
				rb.velocity *= Math.Max(0, 1 - rb.drag * dt);
				g.transform.position += rb.velocity * dt;
				var own = all.FindAll(c => bodyOf[c] == rb);
				var mine = own.FindAll(c => !c.isTrigger);
				foreach (Collider m in own) shape[m] = m.WorldShape();
				for (int pass = 0; pass < 3; pass++)
					foreach (Collider m in mine)
						foreach (Collider other in solid)
						{
							if (bodyOf[other] == rb) continue;
							Shape a = shape[m], b = shape[other];
							if (Apart(a, b, 0)) continue;
							float depth = Penetration(a, b, out Vector3 n);
							if (depth <= 0) continue;
							// Two moving bodies share the way out; each moves its half in its own turn.
							Rigidbody ob = bodyOf[other];
							g.transform.position += n * (ob != null && !ob.isKinematic ? depth / 2 : depth);
							float into = Vector3.Dot(rb.velocity, n);
							if (into < 0) rb.velocity -= n * into;
							foreach (Collider m2 in own) shape[m2] = m2.WorldShape();
						}
			}
			Triggers(all, bodyOf, shape);
		}

		// A quick test on bounding spheres before the exact one.
		static bool Apart(Shape a, Shape b, float margin) => (a.c - b.c).magnitude > a.r + a.h.magnitude + b.r + b.h.magnitude + margin;

		// Shapes are those the step left: every body's colliders were refreshed after it moved.
		static void Triggers(List<Collider> all, Dictionary<Collider, Rigidbody> bodyOf, Dictionary<Collider, Shape> shape)
		{
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					Rigidbody ra = bodyOf[a], rb = bodyOf[b];
					if (!a.isTrigger && !b.isTrigger || ra == null && rb == null || ra == rb) continue;
					Shape sa = shape[a], sb = shape[b];
					if (Apart(sa, sb, skin)) continue;
					if (Penetration(sa, sb, out _) > -skin) now.Add(a.id < b.id ? (a, b) : (b, a));
				}
			foreach (var p in touching)
				if (!now.Contains(p)) Tell(p, "OnTriggerExit");
			foreach (var p in now)
				Tell(p, touching.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter");
			touching = now;
		}

		static void Tell((Collider a, Collider b) p, string message)
		{
			Tell(p.a, message, p.b);
			Tell(p.b, message, p.a);
		}

		// The message goes to the scripts on the collider's object and on its body's object.
		static void Tell(Collider c, string message, Collider other)
		{
			if (c.destroyed || !c.gameObject.activeInHierarchy) return;
			var targets = new List<GameObject> { c.gameObject };
			Rigidbody rb = c.attachedRigidbody;
			if (rb != null && rb.gameObject != c.gameObject) targets.Add(rb.gameObject);
			foreach (GameObject g in targets)
				foreach (Component m in g.components.ToArray())
					if (m is MonoBehaviour && !m.destroyed) Engine.Send(m, message, other);
		}
	}
}
