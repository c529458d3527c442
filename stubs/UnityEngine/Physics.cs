// Stand-in for Unity's physics (not rebuilt): rigid bodies move by their velocity under gravity each
// fixed step; raycasts test the world boxes of colliders; contacts are reported by the host.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
	[System.Flags]
	public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126 }

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public bool useGravity = true, isKinematic, detectCollisions = true;
		public RigidbodyConstraints constraints;
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

		public void AddForce(Vector3 f) { AddForce(f, ForceMode.Force); }
		public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
		/// <summary>
		/// Velocity changes at once here. Unity instead gathers forces for the next physics step,
		/// and it divides Force and Impulse by a mass that this stub lacks.
		/// </summary>
		public void AddForce(Vector3 f, ForceMode mode)
		{
			if (isKinematic) return;
			velocity += Scaled(f, mode);
		}
		public void AddTorque(float x, float y, float z) { AddTorque(new Vector3(x, y, z)); }
		public void AddTorque(Vector3 t) { AddTorque(t, ForceMode.Force); }
		public void AddTorque(Vector3 t, ForceMode mode) { if (!isKinematic) angularVelocity += Scaled(t, mode); }
		/// <summary>The change of velocity a force makes on a body of mass 1.</summary>
		static Vector3 Scaled(Vector3 f, ForceMode mode)
		{
			switch (mode)
			{
				case ForceMode.Force: return f * Time.fixedDeltaTime;
				case ForceMode.Acceleration: return f * Time.fixedDeltaTime;
				default: return f;
			}
		}
		/// <summary>
		/// Moves the transform at once; Unity moves the body during the next physics step.
		/// </summary>
		public void MovePosition(Vector3 p) { transform.position = p; }

		internal void Step(float dt)
		{
			if (isKinematic) return;
			if (useGravity) velocity += Physics.gravity * dt;
			// FreezePosition flags are not checked, so a frozen axis still moves; Unity keeps it
			// fixed.
			transform.position += velocity * dt;
			var av = angularVelocity * Mathf.Rad2Deg * dt;
			if ((constraints & RigidbodyConstraints.FreezeRotationX) != 0) av.x = 0;
			if ((constraints & RigidbodyConstraints.FreezeRotationY) != 0) av.y = 0;
			if ((constraints & RigidbodyConstraints.FreezeRotationZ) != 0) av.z = 0;
			if (av.sqrMagnitude > 0) transform.rotation = Quaternion.Euler(av) * transform.rotation;
		}
	}

	public class PhysicMaterial : Object { public float bounciness, dynamicFriction, staticFriction; }

	public class Collider : Component
	{
		internal bool isEnabled = true;
		public bool enabled { get { return isEnabled; } set { isEnabled = value; } }
		public bool isTrigger;
		public PhysicMaterial material = new PhysicMaterial();
		public Rigidbody attachedRigidbody
		{
			get { for (var t = transform; t != null; t = t.parent) { var rb = t.GetComponent<Rigidbody>(); if (rb != null) return rb; } return null; }
		}
		internal virtual Bounds LocalBox() { return new Bounds(Vector3.zero, Vector3.one); }
		public Bounds bounds { get { return transform.WorldBox(LocalBox()); } }
	}
	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		internal override Bounds LocalBox() { return new Bounds(center, size); }
	}

	public class Collision
	{
		public Collider collider;
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		internal static void Step(float dt)
		{
			foreach (var g in Engine.objects.ToArray())
				if (g.activeInHierarchy)
					foreach (var rb in g.GetComponents<Rigidbody>()) rb.Step(dt);
		}

		public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray, out hit, float.PositiveInfinity); }
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
		{
			hit = default(RaycastHit);
			float best = maxDistance;
			bool found = false;
			foreach (var g in Engine.objects)
			{
				if (g.destroyed || !g.activeInHierarchy) continue;
				foreach (var c in g.GetComponents<Collider>())
				{
					if (!c.enabled) continue;
					if (Slab(ray, c.bounds, out float d) && d <= best)
					{
						best = d; found = true;
						hit = new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d) };
					}
				}
			}
			return found;
		}

		static bool Slab(Ray r, Bounds b, out float dist)
		{
			float tmin = 0, tmax = float.PositiveInfinity;
			var mn = b.min; var mx = b.max;
			dist = 0;
			for (int i = 0; i < 3; i++)
			{
				float o = r.origin[i], d = r.direction[i];
				if (System.Math.Abs(d) < 1e-8f) { if (o < mn[i] || o > mx[i]) return false; continue; }
				float t1 = (mn[i] - o) / d, t2 = (mx[i] - o) / d;
				if (t1 > t2) { var t = t1; t1 = t2; t2 = t; }
				tmin = System.Math.Max(tmin, t1); tmax = System.Math.Min(tmax, t2);
				if (tmin > tmax) return false;
			}
			// A ray starting inside a box hits it at distance 0 here, and the test uses the world
			// box rather than the collider's shape; Unity does not report colliders that contain
			// the ray origin.
			dist = tmin;
			return true;
		}

		/// <summary>A contact reported by the host: OnTriggerEnter or OnCollisionEnter goes to the scripts of both objects.</summary>
		public static bool Contact(GameObject a, GameObject b)
		{
			var ca = a.GetComponents<Collider>().FirstOrDefault(c => c.enabled);
			var cb = b.GetComponents<Collider>().FirstOrDefault(c => c.enabled);
			if (ca == null || cb == null || !a.activeInHierarchy || !b.activeInHierarchy) return false;
			bool trigger = ca.isTrigger || cb.isTrigger;
			Deliver(a, cb, trigger); Deliver(b, ca, trigger);
			return true;
		}
		static void Deliver(GameObject to, Collider other, bool trigger)
		{
			if (to.destroyed) return;
			foreach (var mb in to.GetComponents<MonoBehaviour>())
			{
				if (trigger) Engine.Call(mb, "OnTriggerEnter", new object[] { other }, false);
				else Engine.Call(mb, "OnCollisionEnter", new object[] { new Collision { collider = other } }, false);
			}
		}
	}
}
