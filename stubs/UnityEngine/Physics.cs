// Stand-in for the Unity engine, not Unity itself: plain physics. Bodies fall, take forces and rest on
// colliders that have no body; colliders are boxes along the axes; overlaps raise trigger and
// collision messages and nothing else.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public float mass = 1;
		public float drag;
		public bool useGravity = true;
		public Vector3 velocity, angularVelocity;
		internal Vector3 force;

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }

		public void AddForce (Vector3 f)
		{
			force = force + f;
		}
	}

	public class Collider : Component
	{
		public bool isTrigger;
		public Vector3 center;
		internal virtual Vector3 extents { get { return Vector3.zero; } }

		internal Vector3 min { get { return transform.position + center - extents; } }
		internal Vector3 max { get { return transform.position + center + extents; } }

		internal bool Overlaps (Collider other)
		{
			for (int i = 0; i < 3; i++)
				if (min [i] >= other.max [i] - 0.001f || other.min [i] >= max [i] - 0.001f)
					return false;
			return true;
		}

		internal bool Contains (Vector3 point)
		{
			for (int i = 0; i < 3; i++)
				if (point [i] < min [i] || point [i] > max [i])
					return false;
			return true;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		internal override Vector3 extents { get { return size / 2; } }
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		internal override Vector3 extents { get { return Vector3.one * radius; } }
	}

	public class Collision
	{
		public Collider collider;
		public Vector3 impulse;
	}

	public static class Physics
	{
		internal static HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>> ();

		/// <summary>
		/// Hits colliders along the ray within maxDistance, skipping any that holds the ray's start.
		/// </summary>
		public static bool Raycast (Vector3 origin, Vector3 direction, float maxDistance)
		{
			Vector3 d = direction / direction.magnitude;
			foreach (Collider c in Object.FindObjectsOfType<Collider> ()) {
				if (c.Contains (origin))
					continue;
				float near = 0, far = maxDistance;
				for (int i = 0; i < 3 && near <= far; i++) {
					if (Math.Abs (d [i]) < 1e-6f) {
						if (origin [i] < c.min [i] || origin [i] > c.max [i])
							far = -1;
						continue;
					}
					float t1 = (c.min [i] - origin [i]) / d [i], t2 = (c.max [i] - origin [i]) / d [i];
					near = Math.Max (near, Math.Min (t1, t2));
					far = Math.Min (far, Math.Max (t1, t2));
				}
				if (near <= far)
					return true;
			}
			return false;
		}

		internal static void Step ()
		{
			float dt = Time.deltaTime;
			Collider[] colliders = Object.FindObjectsOfType<Collider> ();
			foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody> ()) {
				body.velocity = body.velocity + (body.force / body.mass + (body.useGravity ? new Vector3 (0, -9.81f, 0) : Vector3.zero)) * dt;
				body.velocity = body.velocity * Math.Max (0, 1 - body.drag * dt);
				body.force = Vector3.zero;
				body.position = body.position + body.velocity * dt;
				Collider own = body.GetComponent<Collider> ();
				foreach (Collider ground in colliders) {
					if (own != null && !ground.isTrigger && ground.GetComponent<Rigidbody> () == null && own.Overlaps (ground)) {
						body.position = body.position + Vector3.up * (ground.max.y - own.min.y);
						body.velocity.y = Math.Max (0, body.velocity.y);
					}
				}
			}
			HashSet<Tuple<Collider, Collider>> now = new HashSet<Tuple<Collider, Collider>> ();
			for (int i = 0; i < colliders.Length; i++) {
				for (int j = i + 1; j < colliders.Length; j++) {
					Collider a = colliders [i], b = colliders [j];
					if (a.GetComponent<Rigidbody> () == null && b.GetComponent<Rigidbody> () == null || !a.Overlaps (b))
						continue;
					Tuple<Collider, Collider> pair = Tuple.Create (a, b);
					now.Add (pair);
					if (!touching.Contains (pair))
						Enter (a, b);
				}
			}
			// Only the first frame of an overlap sends a message; a pair that parts is dropped
			// without one, where Unity would send OnTriggerExit or OnCollisionExit.
			touching = now;
		}

		static void Enter (Collider a, Collider b)
		{
			if (a.isTrigger || b.isTrigger) {
				a.gameObject.SendMessage ("OnTriggerEnter", b);
				b.gameObject.SendMessage ("OnTriggerEnter", a);
				return;
			}
			Vector3 va = a.GetComponent<Rigidbody> () != null ? a.GetComponent<Rigidbody> ().velocity : Vector3.zero;
			Vector3 vb = b.GetComponent<Rigidbody> () != null ? b.GetComponent<Rigidbody> ().velocity : Vector3.zero;
			// The impulse is the other collider's body mass times the relative velocity, with mass
			// 0 for a collider without a body; Unity reports the impulse its solver applied to
			// separate the pair.
			a.gameObject.SendMessage ("OnCollisionEnter", new Collision { collider = b, impulse = (vb - va) * Mass (b) });
			b.gameObject.SendMessage ("OnCollisionEnter", new Collision { collider = a, impulse = (va - vb) * Mass (a) });
		}

		static float Mass (Collider c)
		{
			return c.GetComponent<Rigidbody> () != null ? c.GetComponent<Rigidbody> ().mass : 0;
		}
	}
}
