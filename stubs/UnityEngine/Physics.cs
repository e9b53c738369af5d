// A stand-in for the Unity engine (see README.md): bodies, colliders and ray casts, with no simulation.
using System;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
		FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float drag;
		public float mass = 1;
		public bool useGravity = true;
		public bool isKinematic;
		public RigidbodyConstraints constraints;

		// Changes the velocity at once, as the physics step would.
		public void AddForce(Vector3 force, ForceMode mode)
		{
			switch (mode)
			{
				case ForceMode.Force: velocity += force / mass * Time.deltaTime; break;
				case ForceMode.Acceleration: velocity += force * Time.deltaTime; break;
				case ForceMode.Impulse: velocity += force / mass; break;
				default: velocity += force; break;
			}
		}
		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z), ForceMode.Force); }
		public void AddForce(float x, float y, float z, ForceMode mode) { AddForce(new Vector3(x, y, z), mode); }
	}

	/// <summary>
	/// Empty in this stub, so no force is ever applied, unlike Unity, whose ConstantForce pushes
	/// its body every physics step.
	/// </summary>
	public class ConstantForce : Behaviour { }

	public class Joint : Component { public Rigidbody connectedBody; }
	public class SpringJoint : Joint { }
	public class HingeJoint : Joint { }

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		// Distance along a unit ray to where it enters this collider's bounds; -1 for a miss or a start inside.
		internal virtual float Enter(Vector3 origin, Vector3 dir)
		{
			Vector3 c = transform.position, h = transform.lossyScale * 0.5f;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			float[] o = { origin.x, origin.y, origin.z }, d = { dir.x, dir.y, dir.z }, lo = { c.x - Math.Abs(h.x), c.y - Math.Abs(h.y), c.z - Math.Abs(h.z) }, hi = { c.x + Math.Abs(h.x), c.y + Math.Abs(h.y), c.z + Math.Abs(h.z) };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-9f) { if (o[i] < lo[i] || o[i] > hi[i]) return -1; continue; }
				float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			return near <= far && near >= 0 ? near : -1;
		}
	}
	public class BoxCollider : Collider { }
	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		internal override float Enter(Vector3 origin, Vector3 dir)
		{
			Vector3 s = transform.lossyScale;
			float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
			Vector3 m = origin - transform.position;
			float b = Vector3.Dot(m, dir), c = Vector3.Dot(m, m) - r * r;
			if (c <= 0) return -1;
			float disc = b * b - c;
			if (disc < 0 || b > 0) return -1;
			return -b - (float)Math.Sqrt(disc);
		}
	}
	/// <summary>
	/// A capsule is tested as the sphere above, unlike Unity, which uses the capsule's height and
	/// axis.
	/// </summary>
	public class CapsuleCollider : SphereCollider { }

	public struct ContactPoint
	{
		public Vector3 point;
		public Vector3 normal;
	}

	public class Collision
	{
		public GameObject gameObject;
		public Vector3 relativeVelocity;
		public ContactPoint[] contacts;
		public Collision(GameObject other, Vector3 normal, Vector3 point, Vector3 relativeVelocity)
		{
			gameObject = other;
			this.relativeVelocity = relativeVelocity;
			contacts = new ContactPoint[] { new ContactPoint { point = point, normal = normal } };
		}
		public Collider collider { get { return gameObject.collider; } }
		public Transform transform { get { return gameObject.transform; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
	}

	public struct Ray
	{
		public Vector3 origin;
		Vector3 dir;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; dir = direction.normalized; }
		public Vector3 direction { get { return dir; } set { dir = value.normalized; } }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		// Tests the bounds of every enabled, solid collider in the scene; the nearest hit wins.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			hit = new RaycastHit();
			Vector3 dir = direction.normalized;
			float best = distance;
			foreach (GameObject g in Engine.Live())
			{
				if ((layerMask & (1 << g.layer)) == 0) continue;
				foreach (Component c in g.components)
				{
					Collider col = c as Collider;
					if (col == null || !col.enabled || col.isTrigger) continue;
					float t = col.Enter(origin, dir);
					if (t >= 0 && t <= best)
					{
						best = t;
						hit.collider = col;
						hit.distance = t;
						hit.point = origin + dir * t;
					}
				}
			}
			return hit.collider != null;
		}
		public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray.origin, ray.direction, out hit); }
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hit, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(start, end - start, out hit, (end - start).magnitude, layerMask);
		}
		public static bool Linecast(Vector3 start, Vector3 end, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit hit;
			return Linecast(start, end, out hit, layerMask);
		}

		// Unity's physics would stop these two colliding; here the host reports contacts itself.
		public static void IgnoreCollision(Collider a, Collider b) { }
	}
}
