// Stand-in for Unity's physics: colliders with world-space bounds, raycasts, rigidbodies that move under gravity
// and forces each fixed step, overlap messages (OnTriggerEnter / OnCollisionEnter) with solid push-out, and
// WheelCollider ground contact. Plain, not a physics engine: no friction, no rotation from contacts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		internal bool isEnabled = true;
		public bool enabled { get => isEnabled; set => isEnabled = value; }
		public bool isTrigger;
		public Rigidbody attachedRigidbody
		{
			get { for (Transform t = transform; t != null; t = t.parent) { Rigidbody r = t.GetComponent<Rigidbody>(); if (r != null) return r; } return null; }
		}
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
		internal static Bounds BoxBounds(Transform t, Vector3 center, Vector3 size)
		{
			Matrix4x4 m = t.localToWorldMatrix;
			Vector3 h = size * 0.5f;
			var b = new Bounds(m.MultiplyPoint3x4(center), Vector3.zero);
			for (int i = 0; i < 8; i++)
				b.Encapsulate(m.MultiplyPoint3x4(center + new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z)));
			return b;
		}
		internal virtual bool Raycast(Ray ray, out float distance, out Vector3 normal) => Physics.RayBox(ray, bounds, out distance, out normal);
		internal bool Usable => isEnabled && !destroyed && gameObject.InScene && !(this is WheelCollider);
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		public override Bounds bounds => BoxBounds(transform, center, size);
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public override Bounds bounds
		{
			get { Vector3 s = transform.lossyScale; float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); return new Bounds(transform.TransformPoint(center), Vector3.one * r * 2); }
		}
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f, height = 2f;
		public override Bounds bounds => BoxBounds(transform, center, new Vector3(radius * 2, Math.Max(height, radius * 2), radius * 2));
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;
		public override Bounds bounds
		{
			get
			{
				if (sharedMesh == null) return new Bounds(transform.position, Vector3.zero);
				Bounds mb = sharedMesh.bounds;
				return BoxBounds(transform, mb.center, mb.size);
			}
		}
		// A ray against the mesh's own triangles.
		internal override bool Raycast(Ray ray, out float distance, out Vector3 normal)
		{
			distance = float.PositiveInfinity; normal = Vector3.up;
			if (sharedMesh == null || sharedMesh.triangles.Length < 3) return false;
			Matrix4x4 m = transform.localToWorldMatrix;
			Vector3[] v = sharedMesh.vertices.Select(m.MultiplyPoint3x4).ToArray();
			int[] tri = sharedMesh.triangles;
			bool hit = false;
			for (int i = 0; i + 2 < tri.Length; i += 3)
			{
				Vector3 a = v[tri[i]], e1 = v[tri[i + 1]] - a, e2 = v[tri[i + 2]] - a;
				Vector3 p = Vector3.Cross(ray.direction, e2);
				float det = Vector3.Dot(e1, p);
				if (Math.Abs(det) < 1e-9f) continue;
				Vector3 s = ray.origin - a;
				float u = Vector3.Dot(s, p) / det;
				if (u < 0 || u > 1) continue;
				Vector3 q = Vector3.Cross(s, e1);
				float w = Vector3.Dot(ray.direction, q) / det;
				if (w < 0 || u + w > 1) continue;
				float d = Vector3.Dot(e2, q) / det;
				if (d > 0 && d < distance)
				{
					distance = d; hit = true;
					normal = Vector3.Cross(e1, e2).normalized;
					if (Vector3.Dot(normal, ray.direction) > 0) normal = -normal;
				}
			}
			return hit;
		}
	}

	public class WheelCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public override Bounds bounds => new Bounds(transform.TransformPoint(center), Vector3.one * radius * 2);
		// Grounded while a solid collider, not of this wheel's own body, lies within the radius below its centre.
		public bool isGrounded
		{
			get
			{
				Rigidbody own = attachedRigidbody;
				return Physics.Cast(new Ray(transform.TransformPoint(center), Vector3.down), radius + 0.01f, Physics.DefaultRaycastLayers,
					c => !c.isTrigger && (own == null || c.attachedRigidbody != own), out _);
			}
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public float mass = 1f, drag, angularDrag = 0.05f;
		public bool useGravity = true, isKinematic;
		public Vector3 centerOfMass;
		Vector3 force, torque;
		bool sleeping;

		public Vector3 position { get => transform.position; set => transform.position = value; }
		public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
		public Vector3 worldCenterOfMass => transform.TransformPoint(centerOfMass);

		public void AddForce(Vector3 f) { sleeping = false; force += f; }
		public void AddForceAtPosition(Vector3 f, Vector3 position)
		{
			AddForce(f);
			torque += Vector3.Cross(position - worldCenterOfMass, f);
		}
		public void Sleep() { sleeping = true; velocity = angularVelocity = Vector3.zero; force = torque = Vector3.zero; }

		/// <summary>
		/// Torque is divided by mass here, where Unity uses the inertia tensor, and a sleeping body
		/// wakes only through AddForce or AddForceAtPosition.
		/// </summary>
		internal void Step(float dt)
		{
			if (isKinematic || sleeping) { force = torque = Vector3.zero; return; }
			if (useGravity) velocity += Physics.gravity * dt;
			velocity += force / mass * dt;
			angularVelocity += torque / mass * dt;
			force = torque = Vector3.zero;
			velocity *= Math.Max(0, 1 - drag * dt);
			angularVelocity *= Math.Max(0, 1 - angularDrag * dt);
			transform.position += velocity * dt;
			float w = angularVelocity.magnitude;
			if (w > 1e-6f) transform.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
	}

	/// <summary>
	/// Collision carries only the other collider; Unity's also gives contact points and relative
	/// velocity.
	/// </summary>
	public class Collision
	{
		public Collider collider;
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		internal static List<Collider> Colliders() => Engine.InScene<Collider>().Where(c => c.Usable).ToList();

		internal static bool RayBox(Ray ray, Bounds b, out float distance, out Vector3 normal)
		{
			distance = 0; normal = Vector3.zero;
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				float o = ray.origin[i], d = ray.direction[i], lo = b.min[i], hi = b.max[i];
				if (Math.Abs(d) < 1e-9f) { if (o < lo || o > hi) return false; continue; }
				float t1 = (lo - o) / d, t2 = (hi - o) / d;
				Vector3 n = Vector3.zero; n[i] = -Math.Sign(d);
				if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
				if (t1 > tmin) { tmin = t1; normal = n; }
				tmax = Math.Min(tmax, t2);
				if (tmin > tmax) return false;
			}
			if (tmin < 0) return false; // starts inside, or behind
			distance = tmin;
			return true;
		}

		internal static bool Cast(Ray ray, float maxDistance, int layerMask, Func<Collider, bool> filter, out RaycastHit hit)
		{
			hit = new RaycastHit { distance = float.PositiveInfinity };
			foreach (Collider c in Colliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0 || (filter != null && !filter(c))) continue;
				if (c.Raycast(ray, out float d, out Vector3 n) && d <= maxDistance && d < hit.distance)
					hit = new RaycastHit { collider = c, distance = d, normal = n, point = ray.GetPoint(d) };
			}
			return hit.collider != null;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit) => Raycast(origin, direction, out hit, Mathf.Infinity);
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance) => Cast(new Ray(origin, direction), distance, DefaultRaycastLayers, null, out hit);
		public static bool Raycast(Ray ray, out RaycastHit hit) => Raycast(ray, out hit, Mathf.Infinity);
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance) => Raycast(ray, out hit, distance, DefaultRaycastLayers);
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask) => Cast(ray, distance, layerMask, null, out hit);

		internal static void Step(float dt)
		{
			foreach (Rigidbody body in Engine.InScene<Rigidbody>()) body.Step(dt);
			List<Collider> all = Colliders();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					if ((ra == null && rb == null) || (ra != null && ra == rb)) continue;
					Bounds ba = a.bounds, bb = b.bounds;
					// Contacts are judged by world axis-aligned bounds, so a sphere or a rotated
					// box touches whatever its bounding box touches, where Unity tests the true
					// shapes.
					if (!Overlap(ba, bb, 0.01f)) continue;
					now.Add((a, b));
					bool solid = !a.isTrigger && !b.isTrigger;
					if (solid)
					{
						Rigidbody mover = ra != null && !ra.isKinematic ? ra : rb != null && !rb.isKinematic ? rb : null;
						if (mover != null) PushOut(mover, mover == ra ? ba : bb, mover == ra ? bb : ba);
					}
					// Only the Enter messages are sent, once for each new pair; Unity also sends
					// OnTriggerStay, OnTriggerExit, OnCollisionStay and OnCollisionExit.
					if (touching.Contains((a, b))) continue;
					if (solid)
					{
						Notify(a, "OnCollisionEnter", new Collision { collider = b });
						Notify(b, "OnCollisionEnter", new Collision { collider = a });
					}
					else
					{
						Notify(a, "OnTriggerEnter", b);
						Notify(b, "OnTriggerEnter", a);
					}
				}
			touching.Clear();
			touching.UnionWith(now);
		}

		static void Notify(Collider c, string message, object arg)
		{
			if (c.destroyed) return;
			Engine.SendTo(c.gameObject, message, arg);
			Rigidbody r = c.attachedRigidbody;
			if (r != null && r.gameObject != c.gameObject) Engine.SendTo(r.gameObject, message, arg);
		}

		static bool Overlap(Bounds a, Bounds b, float tolerance) =>
			a.min.x <= b.max.x + tolerance && a.max.x >= b.min.x - tolerance &&
			a.min.y <= b.max.y + tolerance && a.max.y >= b.min.y - tolerance &&
			a.min.z <= b.max.z + tolerance && a.max.z >= b.min.z - tolerance;

		// Moves the body out of the solid along the axis of least penetration and removes its velocity into it.
		static void PushOut(Rigidbody body, Bounds mine, Bounds other)
		{
			int axis = -1; float best = float.PositiveInfinity, sign = 0;
			for (int i = 0; i < 3; i++)
			{
				float up = other.max[i] - mine.min[i], down = mine.max[i] - other.min[i];
				if (up < best) { best = up; axis = i; sign = 1; }
				if (down < best) { best = down; axis = i; sign = -1; }
			}
			if (axis < 0 || best <= 0) return;
			Vector3 shift = Vector3.zero; shift[axis] = sign * best;
			body.transform.position += shift;
			Vector3 v = body.velocity;
			if (v[axis] * sign < 0) { v[axis] = 0; body.velocity = v; }
		}

		// A click's ray from the main camera: the object whose collider it hits first gets OnMouseDown.
		internal static void SendMouseDown()
		{
			Camera cam = Camera.main;
			if (cam == null) return;
			if (Cast(cam.ScreenPointToRay(Input.mousePosition), Mathf.Infinity, DefaultRaycastLayers, null, out RaycastHit hit))
				Engine.SendTo(hit.collider.gameObject, "OnMouseDown");
		}

		internal static void Reset() => touching.Clear();
	}
}
