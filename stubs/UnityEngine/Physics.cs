// Stand-in for the Unity engine's 3D physics: colliders (box/sphere), rigidbodies, queries, layer masks, trigger messages.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezePosition = 14,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezeRotation = 112, FreezeAll = 126
	}

	public struct LayerMask
	{
		int m_Mask;
		public int value { get => m_Mask; set => m_Mask = value; }
		public static implicit operator int(LayerMask m) => m.m_Mask;
		public static implicit operator LayerMask(int i) => new LayerMask { m_Mask = i };
		public static string LayerToName(int layer) => EngineHost.LayerName(layer);
		public static int NameToLayer(string name) => EngineHost.LayerIndex(name);
		public static int GetMask(params string[] names)
		{
			int m = 0;
			foreach (string n in names) { int l = NameToLayer(n); if (l >= 0) m |= 1 << l; }
			return m;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Rigidbody rigidbody => collider != null ? collider.attachedRigidbody : null;
		public Transform transform { get { Rigidbody rb = rigidbody; return rb != null ? rb.transform : collider != null ? collider.transform : null; } }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent) { Rigidbody rb = t.GetComponent<Rigidbody>(); if (rb != null) return rb; }
				return null;
			}
		}
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
		/// <summary>
		/// A box is tested by its world axis-aligned bounds rather than the rotated box, unlike
		/// Unity, so a sphere near a corner of a rotated box's enclosing bounds counts as
		/// overlapping.
		/// </summary>
		internal virtual bool OverlapsSphere(Vector3 c, float r) => bounds.SqrDistance(c) <= r * r;
		/// <summary>
		/// Two boxes are compared by their axis-aligned bounds, so rotated boxes can report an
		/// overlap where Unity's oriented test would not.
		/// </summary>
		internal bool Overlaps(Collider o) =>
			o is SphereCollider s ? OverlapsSphere(s.WorldCenter, s.WorldRadius) :
			this is SphereCollider m ? o.OverlapsSphere(m.WorldCenter, m.WorldRadius) : bounds.Intersects(o.bounds);
		// A ray that starts inside a collider does not hit it, as in Unity.
		internal virtual bool RayHit(Ray ray, out float dist, out Vector3 normal)
		{
			Bounds b = bounds;
			normal = Vector3.zero;
			// A rotated box is hit as its axis-aligned bounds in this stub, so the distance and
			// the always axis-aligned normal can differ from Unity's for rotated boxes.
			if (b.Contains(ray.origin) || !b.IntersectRay(ray, out dist)) { dist = 0f; return false; }
			Vector3 d = ray.GetPoint(dist) - b.center;
			int axis = 0;
			float best = -1f;
			for (int i = 0; i < 3; i++) { float f = b.extents[i] > 0f ? Math.Abs(d[i]) / b.extents[i] : 1f; if (f > best) { best = f; axis = i; } }
			normal[axis] = d[axis] >= 0f ? 1f : -1f;
			return true;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero, size = Vector3.one;
		// World bounds enclose the rotated, scaled box.
		public override Bounds bounds
		{
			get
			{
				Transform t = transform;
				Vector3 e = Vector3.Scale(size, t.lossyScale) * 0.5f;
				Quaternion q = t.rotation;
				Vector3 ax = q * new Vector3(e.x, 0, 0), ay = q * new Vector3(0, e.y, 0), az = q * new Vector3(0, 0, e.z);
				Vector3 we = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x), Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y), Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
				return new Bounds(t.TransformPoint(center), we * 2f);
			}
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		internal Vector3 WorldCenter => transform.TransformPoint(center);
		internal float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); } }
		public override Bounds bounds { get { float d = WorldRadius * 2f; return new Bounds(WorldCenter, new Vector3(d, d, d)); } }
		internal override bool OverlapsSphere(Vector3 c, float r) { float R = WorldRadius + r; return (WorldCenter - c).sqrMagnitude <= R * R; }
		internal override bool RayHit(Ray ray, out float dist, out Vector3 normal)
		{
			Vector3 oc = ray.origin - WorldCenter;
			float r = WorldRadius, b = Vector3.Dot(oc, ray.direction), c = oc.sqrMagnitude - r * r, disc = b * b - c;
			dist = 0f;
			normal = Vector3.zero;
			if (c <= 0f || b > 0f || disc < 0f) return false;
			dist = -b - (float)Math.Sqrt(disc);
			normal = (ray.GetPoint(dist) - WorldCenter).normalized;
			return true;
		}
	}

	public class Rigidbody : Component
	{
		public float mass = 1f, drag = 0f, angularDrag = 0.05f, maxAngularVelocity = 7f;
		public bool useGravity = true, isKinematic;
		public RigidbodyConstraints constraints;
		public Vector3 velocity, angularVelocity;
		Vector3 m_Accel, m_DeltaV, m_AngAccel, m_AngDeltaV;
		public Vector3 position { get => transform.position; set => transform.position = value; }
		public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
		/// <summary>
		/// The body moves at once in this stub, unlike Unity, which applies the move during the
		/// next physics step.
		/// </summary>
		public void MovePosition(Vector3 p) { transform.position = p; }
		void Add(ref Vector3 acc, ref Vector3 dv, Vector3 f, ForceMode mode)
		{
			if (mode == ForceMode.Force) acc += f / mass;
			else if (mode == ForceMode.Acceleration) acc += f;
			else if (mode == ForceMode.Impulse) dv += f / mass;
			else dv += f;
		}
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) { Add(ref m_Accel, ref m_DeltaV, force, mode); }
		// Inertia is taken as the mass about every axis.
		public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { Add(ref m_AngAccel, ref m_AngDeltaV, torque, mode); }
		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force)
		{
			AddForce(force, mode);
			AddTorque(Vector3.Cross(position - transform.position, force), mode);
		}
		// Falls off linearly to zero at the radius (radius 0: no falloff); upwardsModifier lowers the source for the direction.
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
		{
			Vector3 p = transform.position;
			float dist = Vector3.Distance(p, explosionPosition);
			if (explosionRadius > 0f && dist > explosionRadius) return;
			float k = explosionRadius > 0f ? 1f - dist / explosionRadius : 1f;
			AddForce((p - (explosionPosition - Vector3.up * upwardsModifier)).normalized * explosionForce * k, mode);
		}
		internal void Integrate(float dt)
		{
			if (!isKinematic)
			{
				velocity += m_Accel * dt + m_DeltaV;
				if (useGravity) velocity += Physics.gravity * dt;
				velocity *= 1f / (1f + drag * dt);
				angularVelocity = Vector3.ClampMagnitude((angularVelocity + m_AngAccel * dt + m_AngDeltaV) * (1f / (1f + angularDrag * dt)), maxAngularVelocity);
				int c = (int)constraints;
				for (int i = 0; i < 3; i++)
				{
					if ((c & (2 << i)) != 0) velocity[i] = 0f;
					if ((c & (16 << i)) != 0) angularVelocity[i] = 0f;
				}
				Transform t = transform;
				if (velocity.sqrMagnitude > 0f) t.position += velocity * dt;
				float w = angularVelocity.magnitude;
				if (w > 0f) t.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, angularVelocity / w) * t.rotation;
			}
			m_Accel = m_DeltaV = m_AngAccel = m_AngDeltaV = Vector3.zero;
		}
	}

	public static class Physics
	{
		public const int IgnoreRaycastLayer = 4, DefaultRaycastLayers = -5, AllLayers = -1;
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		readonly struct Pair : IEquatable<Pair>
		{
			public readonly Collider a, b;
			public Pair(Collider a, Collider b) { this.a = a; this.b = b; }
			public bool Equals(Pair o) => ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b) || ReferenceEquals(a, o.b) && ReferenceEquals(b, o.a);
			public override bool Equals(object o) => o is Pair p && Equals(p);
			public override int GetHashCode() => RuntimeHelpers.GetHashCode(a) ^ RuntimeHelpers.GetHashCode(b);
		}
		static readonly HashSet<Pair> s_Ignored = new HashSet<Pair>();
		static HashSet<Pair> s_Touching = new HashSet<Pair>();

		static bool Live(Collider c) => c != null && c.enabled && c.gameObject.activeInHierarchy;
		static bool InMask(Collider c, int mask) => (mask & (1 << c.gameObject.layer)) != 0;

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = default;
			bool hit = false;
			foreach (Collider c in EngineHost.SceneComponents<Collider>())
			{
				if (!Live(c) || !InMask(c, layerMask) || !c.RayHit(ray, out float d, out Vector3 n) || d > maxDistance || hit && d >= hitInfo.distance) continue;
				hitInfo = new RaycastHit { point = ray.GetPoint(d), normal = n, distance = d, collider = c };
				hit = true;
			}
			return hit;
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
			Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
		public static bool Raycast(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) => Raycast(ray, out _, maxDistance, layerMask);

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
		{
			List<Collider> r = new List<Collider>();
			foreach (Collider c in EngineHost.SceneComponents<Collider>())
				if (Live(c) && InMask(c, layerMask) && c.OverlapsSphere(position, radius)) r.Add(c);
			return r.ToArray();
		}
		public static bool CheckSphere(Vector3 position, float radius, int layerMask = DefaultRaycastLayers)
		{
			foreach (Collider c in EngineHost.SceneComponents<Collider>())
				if (Live(c) && InMask(c, layerMask) && c.OverlapsSphere(position, radius)) return true;
			return false;
		}
		public static void IgnoreCollision(Collider a, Collider b, bool ignore = true)
		{
			if (ignore) s_Ignored.Add(new Pair(a, b)); else s_Ignored.Remove(new Pair(a, b));
		}

		// One fixed step: rigidbodies move, then trigger pairs (one a trigger, one with a Rigidbody) get Enter/Stay/Exit.
		internal static void Simulate(float dt)
		{
			// No contact between solid colliders is resolved and no OnCollision messages are sent
			// in this stub, unlike Unity, so bodies pass through each other.
			foreach (Rigidbody rb in EngineHost.SceneComponents<Rigidbody>())
				if (rb != null && rb.gameObject.activeInHierarchy) rb.Integrate(dt);
			s_Ignored.RemoveWhere(p => p.a == null || p.b == null);
			List<Collider> cols = new List<Collider>();
			List<Rigidbody> rbs = new List<Rigidbody>();
			List<Bounds> bnd = new List<Bounds>();
			foreach (Collider c in EngineHost.SceneComponents<Collider>())
				if (Live(c)) { cols.Add(c); rbs.Add(c.attachedRigidbody); bnd.Add(c.bounds); }
			HashSet<Pair> now = new HashSet<Pair>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++)
				{
					object ri = rbs[i], rj = rbs[j];
					if (!cols[i].isTrigger && !cols[j].isTrigger || ri == rj || !bnd[i].Intersects(bnd[j]) || !cols[i].Overlaps(cols[j])) continue;
					Pair p = new Pair(cols[i], cols[j]);
					if (!s_Ignored.Contains(p)) now.Add(p);
				}
			HashSet<Pair> before = s_Touching;
			s_Touching = now;
			foreach (Pair p in now) Send(p, before.Remove(p) ? "OnTriggerStay" : "OnTriggerEnter");
			// Pairs that stopped overlapping or lost a collider; a pair that no longer has a trigger or a Rigidbody drops silently.
			foreach (Pair p in before)
				if (!Live(p.a) || !Live(p.b) || (p.a.isTrigger || p.b.isTrigger) && (p.a.attachedRigidbody != null || p.b.attachedRigidbody != null))
					Send(p, "OnTriggerExit");
		}
		static void Send(Pair p, string msg) { SendTo(p.a, p.b, msg); SendTo(p.b, p.a, msg); }
		static void SendTo(Collider c, Collider other, string msg)
		{
			if (c == null || !c.gameObject.activeInHierarchy) return;
			EngineHost.SendMessage(c.gameObject, msg, other);
			Rigidbody rb = c.attachedRigidbody;
			if (rb != null && rb.gameObject != c.gameObject) EngineHost.SendMessage(rb.gameObject, msg, other);
		}
	}
}
