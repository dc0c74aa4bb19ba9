// Stand-in for Unity's physics queries and bodies (UnityEngine.Physics, Collider, BoxCollider,
// CapsuleCollider, MeshCollider, Rigidbody, RaycastHit): rays and spheres against enabled boxes
// and capsules of active objects. No physics engine: a Rigidbody only moves by its velocity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Only two modes exist in this stub, unlike Unity, which also has Acceleration and
	/// VelocityChange.
	/// </summary>
	public enum ForceMode { Force = 0, Impulse = 1 }

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Rigidbody rigidbody => collider ? collider.GetComponentInParent<Rigidbody>() : null;
	}

	public class PhysicMaterial : Object
	{
		public float dynamicFriction, staticFriction, bounciness;
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public PhysicMaterial material;

		/// <summary>Distance along a unit ray to the surface; false when missed or when the ray starts inside.</summary>
		internal virtual bool Cast(Vector3 origin, Vector3 dir, out float distance, out Vector3 normal)
		{
			distance = 0;
			normal = Vector3.zero;
			return false;
		}

		internal virtual float DistanceTo(Vector3 p) => float.PositiveInfinity;
	}

	/// <summary>
	/// MeshCollider keeps the base Cast and DistanceTo in this stub. Raycasts therefore never hit
	/// it, and OverlapSphere with any finite radius never returns it. Unity, by contrast, tests
	/// against the mesh.
	/// </summary>
	public class MeshCollider : Collider { }

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override bool Cast(Vector3 origin, Vector3 dir, out float distance, out Vector3 normal)
		{
			distance = 0;
			normal = Vector3.zero;
			Vector3 o = transform.InverseTransformPoint(origin) - center;
			Vector3 d = transform.InverseTransformPoint(origin + dir) - transform.InverseTransformPoint(origin);
			float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
			int axis = -1;
			bool inside = true;
			for (int i = 0; i < 3; i++) {
				float h = size[i] / 2;
				if (Math.Abs(o[i]) > h) inside = false;
				if (Math.Abs(d[i]) < 1e-9f) {
					if (Math.Abs(o[i]) > h) return false;
					continue;
				}
				float t1 = (-h - o[i]) / d[i], t2 = (h - o[i]) / d[i];
				if (t1 > t2) (t1, t2) = (t2, t1);
				if (t1 > tMin) { tMin = t1; axis = i; }
				tMax = Math.Min(tMax, t2);
			}
			if (inside || tMin > tMax || tMin < 0 || axis < 0) return false;
			Vector3 local = o + d * tMin;
			distance = (transform.TransformPoint(local + center) - origin).magnitude;
			var n = new Vector3(axis == 0 ? 1 : 0, axis == 1 ? 1 : 0, axis == 2 ? 1 : 0) * -Math.Sign(d[axis]);
			normal = transform.TransformDirection(n).normalized;
			return true;
		}

		internal override float DistanceTo(Vector3 p)
		{
			Vector3 o = transform.InverseTransformPoint(p) - center;
			var clamped = new Vector3(Mathf.Clamp(o.x, -size.x / 2, size.x / 2), Mathf.Clamp(o.y, -size.y / 2, size.y / 2), Mathf.Clamp(o.z, -size.z / 2, size.z / 2));
			return (transform.TransformPoint(clamped + center) - p).magnitude;
		}
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f, height = 2;
		public int direction = 1;

		void Segment(out Vector3 a, out Vector3 b, out float r)
		{
			Vector3 s = transform.lossyScale;
			float axial = Math.Abs(s[direction]);
			float radial = Math.Max(Math.Abs(s[(direction + 1) % 3]), Math.Abs(s[(direction + 2) % 3]));
			r = radius * radial;
			var axisLocal = new Vector3(direction == 0 ? 1 : 0, direction == 1 ? 1 : 0, direction == 2 ? 1 : 0);
			Vector3 axis = transform.TransformDirection(axisLocal) * Math.Max(height * axial / 2 - r, 0);
			Vector3 c = transform.TransformPoint(center);
			a = c - axis;
			b = c + axis;
		}

		static Vector3 Closest(Vector3 p, Vector3 a, Vector3 b)
		{
			Vector3 ab = b - a;
			float len = ab.sqrMagnitude;
			return len < 1e-12f ? a : a + ab * Mathf.Clamp(Vector3.Dot(p - a, ab) / len, 0, 1);
		}

		internal override float DistanceTo(Vector3 p)
		{
			Segment(out Vector3 a, out Vector3 b, out float r);
			return Math.Max(0, (p - Closest(p, a, b)).magnitude - r);
		}

		internal override bool Cast(Vector3 origin, Vector3 dir, out float distance, out Vector3 normal)
		{
			Segment(out Vector3 a, out Vector3 b, out float r);
			distance = -1;
			normal = Vector3.zero;
			if ((origin - Closest(origin, a, b)).magnitude <= r) return false;
			Vector3 ba = b - a, oa = origin - a;
			float baba = Vector3.Dot(ba, ba), bard = Vector3.Dot(ba, dir), baoa = Vector3.Dot(ba, oa);
			float rdoa = Vector3.Dot(dir, oa), oaoa = Vector3.Dot(oa, oa);
			float qa = baba - bard * bard, qb = baba * rdoa - baoa * bard, qc = baba * oaoa - baoa * baoa - r * r * baba;
			float h = qb * qb - qa * qc;
			if (h >= 0 && qa > 1e-9f) {
				float t = (-qb - (float)Math.Sqrt(h)) / qa, y = baoa + t * bard;
				if (y > 0 && y < baba) distance = t;
			}
			foreach (Vector3 cap in new[] { oa, origin - b }) {
				float cb = Vector3.Dot(dir, cap), ch = cb * cb - Vector3.Dot(cap, cap) + r * r;
				float t = ch > 0 ? -cb - (float)Math.Sqrt(ch) : -1;
				if (t >= 0 && (distance < 0 || t < distance)) distance = t;
			}
			if (distance < 0) return false;
			Vector3 p = origin + dir * distance;
			normal = (p - Closest(p, a, b)).normalized;
			return true;
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool useGravity = true, isKinematic, freezeRotation;
		public float mass = 1;

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) =>
			velocity += mode == ForceMode.Impulse ? force / mass : force * (Time.fixedDeltaTime / mass);

		/// <summary>
		/// The position is ignored in this stub, so only the velocity changes. Unity also applies
		/// the torque that an off-centre force produces.
		/// </summary>
		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force) => AddForce(force, mode);
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		const int DefaultRaycastLayers = -5;

		static IEnumerable<Collider> Colliders(int layerMask)
		{
			foreach (Collider c in Engine.All<Collider>())
				if (c.Alive && c.enabled && c.gameObject.activeInHierarchy && (layerMask & (1 << c.gameObject.layer)) != 0) yield return c;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
			Raycast(origin, direction, out RaycastHit hit, maxDistance, layerMask);

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = new RaycastHit { distance = float.PositiveInfinity };
			Vector3 dir = direction.normalized;
			foreach (Collider c in Colliders(layerMask))
				if (c.Cast(origin, dir, out float d, out Vector3 n) && d <= maxDistance && d < hitInfo.distance)
					hitInfo = new RaycastHit { point = origin + dir * d, normal = n, distance = d, collider = c };
			return hitInfo.collider != null;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			var result = new List<Collider>();
			foreach (Collider c in Colliders(-1))
				if (c.DistanceTo(position) <= radius) result.Add(c);
			return result.ToArray();
		}
	}
}
