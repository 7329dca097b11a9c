// Stands in for the Unity engine's physics: 3D raycasts against box colliders, 2D trigger enter between overlapping colliders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		[SerializeField] internal bool m_Enabled = true;
		public bool enabled { get => m_Enabled; set => m_Enabled = value; }
		public bool isTrigger;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		// slab test in the collider's local space; returns the world distance along the ray
		internal bool hit(Vector3 o, Vector3 d, out float dist)
		{
			dist = 0;
			Transform t = transform;
			Vector3 lo = t.InverseTransformPoint(o), ld = t.InverseTransformVector(d);
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				float oi = i == 0 ? lo.x : i == 1 ? lo.y : lo.z, di = i == 0 ? ld.x : i == 1 ? ld.y : ld.z;
				float c = i == 0 ? center.x : i == 1 ? center.y : center.z, h = Math.Abs(i == 0 ? size.x : i == 1 ? size.y : size.z) * 0.5f;
				if (Math.Abs(di) < 1e-9f) { if (oi < c - h || oi > c + h) return false; continue; }
				float t1 = (c - h - oi) / di, t2 = (c + h - oi) / di;
				if (t1 > t2) (t1, t2) = (t2, t1);
				tmin = Math.Max(tmin, t1); tmax = Math.Min(tmax, t2);
				if (tmin > tmax) return false;
			}
			if (tmax < 0) return false;
			// An origin inside the box counts as a hit at distance 0, whereas Unity's raycast
			// skips colliders it starts inside.
			dist = Math.Max(tmin, 0);
			return true;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point { get; internal set; }
		public Collider collider { get; internal set; }
		public Transform transform => collider?.transform;
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = -5;

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
			=> Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = default;
			Vector3 d = direction.normalized;
			float best = maxDistance; bool found = false;
			foreach (Component c in Scene.physics)
			{
				// Only box colliders take part; other collider shapes are never hit, unlike in
				// Unity.
				if (!(c is BoxCollider b) || b.m_destroyed || !b.m_Enabled || !b.gameObject.activeInHierarchy) continue;
				if ((layerMask & (1 << b.gameObject.layer)) == 0) continue;
				if (b.hit(origin, d, out float dist) && dist <= best)
				{
					best = dist; found = true;
					hitInfo = new RaycastHit { point = origin + d * dist, collider = b };
				}
			}
			return found;
		}
	}

	public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }

	public class Rigidbody2D : Component
	{
		[SerializeField] RigidbodyType2D m_BodyType;
		public RigidbodyType2D bodyType { get => m_BodyType; set => m_BodyType = value; }
		/// <summary>
		/// Empty: the force is dropped and nothing moves, unlike Unity's rigidbody; AddTorque below
		/// is empty too.
		/// </summary>
		public void AddForce(Vector2 force) { }
		public void AddTorque(float torque) { }
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();

		internal Vector2 worldCenter => (Vector2)transform.TransformPoint(Vector3.zero);
		// world half extents (axis aligned)
		internal virtual Vector2 halfExtents => Vector2.zero;
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
		internal override Vector2 halfExtents
		{
			get
			{
				Transform t = transform;
				Vector3 ax = t.TransformVector(new Vector3(size.x * 0.5f, 0, 0)), ay = t.TransformVector(new Vector3(0, size.y * 0.5f, 0));
				// The overlap test uses this axis-aligned box around the rotated collider, so a
				// rotated box can touch others sooner than Unity's exact shape test finds.
				return new Vector2(Math.Abs(ax.x) + Math.Abs(ay.x), Math.Abs(ax.y) + Math.Abs(ay.y));
			}
		}
	}

	// 2D trigger enter: sent once when two active colliders (one a trigger, one with a Rigidbody2D) start to overlap
	static class Physics2DState
	{
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
		internal static void clear() => touching.Clear();

		static bool live(Collider2D c) => !c.m_destroyed && c.m_Enabled && c.gameObject.activeInHierarchy;

		static bool overlap(Collider2D a, Collider2D b)
		{
			Vector2 ca = a.worldCenter, cb = b.worldCenter, ha = a.halfExtents, hb = b.halfExtents;
			return Math.Abs(ca.x - cb.x) < ha.x + hb.x && Math.Abs(ca.y - cb.y) < ha.y + hb.y;
		}

		internal static void step()
		{
			var cols = new List<Collider2D>();
			var rbs = new List<Rigidbody2D>();
			foreach (Component c in Scene.physics) if (c is Collider2D c2 && live(c2)) { cols.Add(c2); rbs.Add(c2.attachedRigidbody); }
			var now = new HashSet<(Collider2D, Collider2D)>();
			var enters = new List<(Collider2D, Collider2D)>();
			for (int i = 0; i < cols.Count; i++)
			{
				if (rbs[i] == null) continue;
				for (int j = 0; j < cols.Count; j++)
				{
					if (j == i || (rbs[j] != null && j < i)) continue;
					Collider2D a = cols[i], b = cols[j];
					if (!a.isTrigger && !b.isTrigger || rbs[i] == rbs[j] || !overlap(a, b)) continue;
					var key = a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a);
					now.Add(key);
					if (!touching.Contains(key)) enters.Add(key);
				}
			}
			touching = now;
			// Only enter messages go out; Unity also sends OnTriggerStay2D and OnTriggerExit2D.
			foreach (var (a, b) in enters)
			{
				send(a, b);
				send(b, a);
			}
		}

		static void send(Collider2D self, Collider2D other)
		{
			if (self.m_destroyed || other.m_destroyed) return;
			var targets = new List<GameObject> { self.gameObject };
			Rigidbody2D rb = self.attachedRigidbody;
			if (rb != null && rb.gameObject != self.gameObject) targets.Add(rb.gameObject);
			foreach (GameObject go in targets)
				foreach (Component c in go.m_components.ToArray())
					if (c is MonoBehaviour mb && !mb.m_destroyed && mb.m_gameObject.activeInHierarchy) Messages.send(mb, "OnTriggerEnter2D", other, true);
		}
	}
}
