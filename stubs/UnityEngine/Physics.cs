/*
 * Stand-in for Unity 4's physics: colliders are axis-aligned boxes from their transform (rotation
 * ignored), raycasts hit the nearest one in the layer mask, and each frame the overlaps of moving
 * colliders (those with a Rigidbody or CharacterController) send trigger and collision messages.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Vector3 center;

		internal virtual Vector3 Size { get { return Vector3.one; } }

		public Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				Vector3 size = Vector3.Scale(Size, s);
				// Rotation is ignored here: the box is the scaled size around the scaled center
				// offset. Unity's bounds is the world box that encloses the rotated collider.
				return new Bounds(transform.position + Vector3.Scale(center, s), new Vector3(Math.Abs(size.x), Math.Abs(size.y), Math.Abs(size.z)));
			}
		}

		internal bool Live { get { return enabled && !destroyed && gameObject.activeInHierarchy; } }
		internal bool Moves { get { return GetComponent<Rigidbody>() != null || this is CharacterController; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		internal override Vector3 Size { get { return size; } }
	}

	public class CharacterController : Collider
	{
		public float radius = 0.5f;
		public float height = 2f;
		public Vector3 velocity;
		internal override Vector3 Size { get { return new Vector3(2f * radius, Math.Max(height, 2f * radius), 2f * radius); } }

		/// <summary>Moves, pushes out of the solid colliders it then overlaps (calling OnControllerColliderHit) and sets velocity to motion / deltaTime.</summary>
		public void Move(Vector3 motion)
		{
			// Unlike Unity, which sweeps a capsule and returns CollisionFlags, this moves by the
			// whole motion at once, then pushes out of each solid box it overlaps, and returns
			// nothing.
			transform.position += motion;
			foreach (Collider other in Physics.All())
			{
				if (other == this || other.isTrigger || !other.Live || other.transform.IsChildOf(transform)) continue;
				Bounds a = bounds, b = other.bounds;
				if (!a.Intersects(b)) continue;
				Vector3 normal = Physics.PushOut(a, b);
				transform.position += normal;
				ControllerColliderHit hit = new ControllerColliderHit { collider = other, normal = normal.normalized, point = transform.position, controller = this };
				foreach (Component c in gameObject.components.ToArray())
					if (c is MonoBehaviour mb && mb.enabled) Messages.Invoke(mb, "OnControllerColliderHit", hit, false);
			}
			if (Time.deltaTime > 0f) velocity = motion / Time.deltaTime;
		}
	}

	public class Rigidbody : Component
	{
		/// <summary>
		/// Only isKinematic is kept. Unlike Unity's, this Rigidbody has no mass, velocity or
		/// gravity and never moves its object.
		/// </summary>
		public bool isKinematic;
	}

	public struct Bounds
	{
		public Vector3 center, size;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
		public Vector3 extents { get { return size * 0.5f; } }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }
		public bool Intersects(Bounds o)
		{
			return min.x < o.max.x && max.x > o.min.x && min.y < o.max.y && max.y > o.min.y && min.z < o.max.z && max.z > o.min.z;
		}
		public bool Contains(Vector3 p)
		{
			return p.x > min.x && p.x < max.x && p.y > min.y && p.y < max.y && p.z > min.z && p.z < max.z;
		}
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public class Collision
	{
		public Collider collider;
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public class ControllerColliderHit
	{
		public Collider collider;
		public CharacterController controller;
		public Vector3 normal, point;
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public static class LayerMask
	{
		static string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Surface", "Obstacle", "Ricochet", "Boundry" };
		public static int NameToLayer(string layerName) { return Array.IndexOf(names, layerName); }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		internal static void Reset() { touching.Clear(); }

		internal static List<Collider> All()
		{
			List<Collider> all = new List<Collider>();
			foreach (GameObject go in Engine.objects)
				if (!go.destroyed && go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is Collider col && col.Live) all.Add(col);
			return all;
		}

		/// <summary>The shortest move that takes box a out of box b.</summary>
		internal static Vector3 PushOut(Bounds a, Bounds b)
		{
			Vector3 best = Vector3.zero;
			float least = float.MaxValue;
			for (int axis = 0; axis < 3; axis++)
			{
				float up = b.max[axis] - a.min[axis], down = a.max[axis] - b.min[axis];
				float d = up < down ? up : -down;
				if (Math.Abs(d) < least)
				{
					least = Math.Abs(d);
					best = Vector3.zero;
					best[axis] = d;
				}
			}
			return best;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = new RaycastHit();
			Vector3 dir = direction.normalized;
			float nearest = distance;
			bool found = false;
			foreach (Collider c in All())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Bounds b = c.bounds;
				if (b.Contains(origin)) continue;
				float tmin = 0f, tmax = float.MaxValue;
				int hitAxis = -1;
				bool miss = false;
				for (int axis = 0; axis < 3 && !miss; axis++)
				{
					if (Math.Abs(dir[axis]) < 1e-8f)
					{
						miss = origin[axis] <= b.min[axis] || origin[axis] >= b.max[axis];
						continue;
					}
					float t1 = (b.min[axis] - origin[axis]) / dir[axis], t2 = (b.max[axis] - origin[axis]) / dir[axis];
					if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
					if (t1 > tmin) { tmin = t1; hitAxis = axis; }
					if (t2 < tmax) tmax = t2;
					miss = tmin > tmax;
				}
				if (miss || hitAxis < 0 || tmin > nearest) continue;
				nearest = tmin;
				found = true;
				Vector3 normal = Vector3.zero;
				normal[hitAxis] = dir[hitAxis] > 0 ? -1f : 1f;
				hitInfo = new RaycastHit { point = origin + dir * tmin, normal = normal, distance = tmin, collider = c };
			}
			return found;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask)
		{
			RaycastHit hit;
			return Raycast(origin, direction, out hit, distance, layerMask);
		}

		/// <summary>Sends OnTriggerEnter/Stay/Exit and OnCollisionEnter for the overlaps of moving colliders.</summary>
		internal static void Step()
		{
			List<Collider> all = All();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			List<(Collider, Collider)> order = new List<(Collider, Collider)>();
			foreach (Collider mover in all)
			{
				if (!mover.Moves) continue;
				Bounds b = mover.bounds;
				foreach (Collider other in all)
				{
					if (other == mover || other.gameObject == mover.gameObject || !b.Intersects(other.bounds)) continue;
					var pair = other.Moves && other.GetHashCode() < mover.GetHashCode() ? (other, mover) : (mover, other);
					if (now.Add(pair)) order.Add(pair);
				}
			}
			foreach (var pair in order)
			{
				bool trigger = pair.Item1.isTrigger || pair.Item2.isTrigger;
				bool entered = !touching.Contains(pair);
				if (trigger) Notify(pair, entered ? "OnTriggerEnter" : "OnTriggerStay");
				else if (entered)
				{
					// Solid pairs get only OnCollisionEnter here. Unity also sends OnCollisionStay
					// and OnCollisionExit.
					Send(pair.Item1, "OnCollisionEnter", new Collision { collider = pair.Item2 });
					Send(pair.Item2, "OnCollisionEnter", new Collision { collider = pair.Item1 });
				}
			}
			foreach (var pair in touching)
				if (!now.Contains(pair) && pair.Item1.Live && pair.Item2.Live && (pair.Item1.isTrigger || pair.Item2.isTrigger))
					Notify(pair, "OnTriggerExit");
			touching = now;
		}

		static void Notify((Collider, Collider) pair, string message)
		{
			Send(pair.Item1, message, pair.Item2);
			Send(pair.Item2, message, pair.Item1);
		}

		static void Send(Collider to, string message, object argument)
		{
			if (!to.Live) return;
			foreach (Component c in to.gameObject.components.ToArray())
				if (c is MonoBehaviour mb && mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Messages.Invoke(mb, message, argument, true);
		}
	}
}
