// Stand-in for the Unity engine, not the engine: plain physics. Bodies fall and move; colliders are
// axis-aligned boxes (a sphere counts as its box); a body entering a trigger gets OnTriggerEnter and
// OnTriggerExit, a body entering a solid collider gets OnCollisionEnter and bounces off it.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool useGravity = true, isKinematic;
		/// <summary>
		/// Nothing in this file reads sleepVelocity, and a body sleeps only through Sleep, whereas
		/// Unity puts slow bodies to sleep by itself.
		/// </summary>
		public float mass = 1, sleepVelocity;
		/// <summary>
		/// Unity's Rigidbody has no bounciness, since it comes from a physics material there; here
		/// each solid contact uses this factor.
		/// </summary>
		public float bounciness = 0.9f;
		internal bool sleeping;
		internal List<Collider> touching = new List<Collider>();

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
		public void Sleep() { sleeping = true; velocity = Vector3.zero; }
		public void WakeUp() { sleeping = false; }
		public void AddForce(float x, float y, float z, ForceMode mode) { AddForce(new Vector3(x, y, z), mode); }

		public void AddForce(Vector3 force, ForceMode mode)
		{
			sleeping = false;
			if (mode == ForceMode.Force) velocity += force / mass * Time.fixedDeltaTime;
			else if (mode == ForceMode.Acceleration) velocity += force * Time.fixedDeltaTime;
			else if (mode == ForceMode.Impulse) velocity += force / mass;
			else velocity += force;
		}
	}

	public class Collider : Component
	{
		public bool isTrigger, enabled = true;
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero, size = Vector3.one;
		public override Bounds bounds { get { return new Bounds(transform.position + center, size); } }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public override Bounds bounds { get { return new Bounds(transform.position + center, Vector3.one * radius * 2); } }
	}

	public class Collision
	{
		public Collider collider;
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		const float step = 0.01f, skin = 0.002f;

		internal static void Step(float dt)
		{
			List<Collider> colliders = new List<Collider>();
			List<Rigidbody> bodies = new List<Rigidbody>();
			foreach (GameObject go in Host.objects)
			{
				if (!go.activeInHierarchy) continue;
				Collider c = go.collider;
				Rigidbody b = go.rigidbody;
				if (c != null && c.enabled) colliders.Add(c);
				// Bodies on a parented object are not moved here; Unity simulates a non-kinematic
				// child body on its own.
				if (b != null && !b.isKinematic && !b.sleeping && go.transform.parent == null) bodies.Add(b);
			}
			foreach (Rigidbody body in bodies)
			{
				if (body.useGravity) body.velocity += gravity * dt;
				// Small sub-steps, so a fast ball cannot jump over a thin racket or the net.
				int n = 1 + (int)(body.velocity.magnitude * dt / step);
				for (int i = 0; i < n && body.gameObject.activeInHierarchy; i++)
				{
					body.transform.position += body.velocity * (dt / n);
					Contacts(body, colliders);
				}
			}
		}

		static void Contacts(Rigidbody body, List<Collider> colliders)
		{
			Collider own = body.collider;
			if (own == null || !own.enabled) return;
			foreach (Collider other in colliders)
			{
				if (other.gameObject == body.gameObject || !other.gameObject.activeInHierarchy) continue;
				Bounds a = own.bounds, b = other.bounds;
				bool was = body.touching.Contains(other);
				bool solid = !other.isTrigger && !own.isTrigger;
				if (a.Intersects(b))
				{
					if (solid) Bounce(body, a, b);
					if (was) continue;
					body.touching.Add(other);
					if (solid)
					{
						Host.Send(body.gameObject, "OnCollisionEnter", new Collision { collider = other });
					}
					else
					{
						Host.Send(body.gameObject, "OnTriggerEnter", other);
						Host.Send(other.gameObject, "OnTriggerEnter", own);
					}
				}
				else if (was && !new Bounds(a.center, a.size + Vector3.one * skin * 2).Intersects(b))
				{
					// Leaving a solid collider sends no OnCollisionExit, which Unity does send.
					body.touching.Remove(other);
					if (!solid)
					{
						Host.Send(body.gameObject, "OnTriggerExit", other);
						Host.Send(other.gameObject, "OnTriggerExit", own);
					}
				}
			}
		}

		/// <summary>Pushes the body out along the axis of least overlap and reverses its speed on that axis, damped.</summary>
		static void Bounce(Rigidbody body, Bounds a, Bounds b)
		{
			int axis = 0;
			float best = float.MaxValue, sign = 1;
			for (int i = 0; i < 3; i++)
			{
				float up = b.max[i] - a.min[i], down = a.max[i] - b.min[i];
				float overlap = Mathf.Min(up, down);
				if (overlap < best) { best = overlap; axis = i; sign = up < down ? 1 : -1; }
			}
			Vector3 p = body.transform.position;
			p[axis] += sign * best;
			body.transform.position = p;
			Vector3 v = body.velocity;
			if (v[axis] * sign < 0) v[axis] = -v[axis] * body.bounciness;
			body.velocity = v;
		}
	}
}
