// Stand-in for the Unity engine (UnityEngine): box colliders, raycasts, trigger messages, the layer matrix and rigidbody motion.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		internal virtual Vector3 Min { get { return transform.position; } }
		internal virtual Vector3 Max { get { return transform.position; } }
	}

	/// <summary>
	/// Axis-aligned at the transform's world position.
	/// </summary>
	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		/// <summary>
		/// The transform's rotation and scale never enter these bounds. Unity's box rotates and
		/// scales with its object, so a size of (1, 1, 1) under a scale of 2 is 2 wide in Unity but
		/// stays 1 wide here.
		/// </summary>
		internal override Vector3 Min { get { return transform.position + center - size / 2f; } }
		internal override Vector3 Max { get { return transform.position + center + size / 2f; } }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
		public Vector3 point;
	}

	public class Rigidbody : Component
	{
		bool kinematic;
		public bool useGravity = true;
		public float mass = 1f;
		public Vector3 velocity;

		public bool isKinematic
		{
			get { return kinematic; }
			set
			{
				kinematic = value;
				if (value)
				{
					velocity = Vector3.zero;
				}
			}
		}

		/// <summary>
		/// A force acting over one physics step of Unity's default 0.02 s.
		/// </summary>
		public void AddForce(float x, float y, float z)
		{
			if (!kinematic)
			{
				velocity += new Vector3(x, y, z) * (0.02f / mass);
			}
		}
	}

	public static class Physics
	{
		static HashSet<(int, int)> ignored = new HashSet<(int, int)>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			var key = (Math.Min(layer1, layer2), Math.Max(layer1, layer2));
			if (ignore)
			{
				ignored.Add(key);
			}
			else
			{
				ignored.Remove(key);
			}
		}

		public static bool GetIgnoreLayerCollision(int layer1, int layer2)
		{
			return ignored.Contains((Math.Min(layer1, layer2), Math.Max(layer1, layer2)));
		}

		internal static void Clear()
		{
			touching.Clear();
		}

		static List<Collider> Live_Colliders()
		{
			return Scene.Live<Collider>().Where(c => c.enabled).ToList();
		}

		/// <summary>
		/// The nearest enabled collider on a layer in the mask; a box that holds the origin is not hit.
		/// </summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask)
		{
			hit = new RaycastHit();
			float best = float.MaxValue;
			direction = direction / direction.magnitude;
			foreach (Collider c in Live_Colliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0)
				{
					continue;
				}
				float d = Ray_Box(origin, direction, c.Min, c.Max);
				if (d >= 0f && d <= maxDistance && d < best)
				{
					best = d;
					hit = new RaycastHit { collider = c, distance = d, point = origin + direction * d };
				}
			}
			return hit.collider != null;
		}

		static float Ray_Box(Vector3 o, Vector3 d, Vector3 min, Vector3 max)
		{
			float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, mins = { min.x, min.y, min.z }, maxs = { max.x, max.y, max.z };
			float enter = float.MinValue, leave = float.MaxValue;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(ds[i]) < 1e-8f)
				{
					if (os[i] < mins[i] || os[i] > maxs[i])
					{
						return -1f;
					}
					continue;
				}
				float t1 = (mins[i] - os[i]) / ds[i], t2 = (maxs[i] - os[i]) / ds[i];
				enter = Math.Max(enter, Math.Min(t1, t2));
				leave = Math.Min(leave, Math.Max(t1, t2));
			}
			if (enter > leave || enter < 0f)
			{
				return -1f;
			}
			return enter;
		}

		static Rigidbody Body(Collider c)
		{
			for (Transform t = c.transform; t != null; t = t.parent_tr)
			{
				Rigidbody r = t.gameObject.GetComponent<Rigidbody>();
				if (r != null)
				{
					return r;
				}
			}
			return null;
		}

		static bool Overlap(Collider a, Collider b)
		{
			Vector3 a_min = a.Min, a_max = a.Max, b_min = b.Min, b_max = b.Max;
			return a_min.x < b_max.x && b_min.x < a_max.x && a_min.y < b_max.y && b_min.y < a_max.y && a_min.z < b_max.z && b_min.z < a_max.z;
		}

		/// <summary>
		/// Moves the bodies that are not kinematic, then sends OnTriggerEnter for each pair that has
		/// just begun to overlap.
		/// </summary>
		internal static void Step()
		{
			foreach (Rigidbody r in Scene.Live<Rigidbody>())
			{
				if (!r.isKinematic)
				{
					if (r.useGravity)
					{
						r.velocity += new Vector3(0f, -9.81f, 0f) * Time.deltaTime;
					}
					r.transform.position += r.velocity * Time.deltaTime;
				}
			}
			List<Collider> colliders = Live_Colliders();
			Dictionary<Collider, Rigidbody> bodies = colliders.ToDictionary(c => c, Body);
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			List<(Collider, Collider)> entered = new List<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					// Unlike Unity, pairs with no trigger are skipped entirely, so solid colliders
					// pass through each other and OnCollisionEnter is never sent. OnTriggerStay
					// and OnTriggerExit are never sent either.
					if (!a.isTrigger && !b.isTrigger || GetIgnoreLayerCollision(a.gameObject.layer, b.gameObject.layer))
					{
						continue;
					}
					Rigidbody body_a = bodies[a], body_b = bodies[b];
					if (body_a == null && body_b == null || body_a == body_b || !Overlap(a, b))
					{
						continue;
					}
					now.Add((a, b));
					if (!touching.Contains((a, b)))
					{
						entered.Add((a, b));
					}
				}
			}
			touching = now;
			foreach (var (a, b) in entered)
			{
				a.gameObject.SendMessage("OnTriggerEnter", b);
				b.gameObject.SendMessage("OnTriggerEnter", a);
			}
		}
	}
}
