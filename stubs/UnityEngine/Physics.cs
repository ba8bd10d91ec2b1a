// Stand-in for the Unity engine's physics and camera: colliders are axis-aligned boxes in world space,
// bodies move under gravity and forces with no bounce, friction or spin; the camera is a plain
// perspective one looking along its +z.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1;
		public bool isKinematic;
		public bool useGravity = true;
		[NonSerialized] internal Vector3 acceleration;

		// Force and Acceleration act over the next physics step, Impulse and VelocityChange at once.
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			switch (mode)
			{
				case ForceMode.Force: acceleration += force / mass; break;
				case ForceMode.Acceleration: acceleration += force; break;
				case ForceMode.Impulse: velocity += force / mass; break;
				case ForceMode.VelocityChange: velocity += force; break;
			}
		}

		/// <summary>
		/// position is ignored, so no spin results, while Unity also adds torque about the centre
		/// of mass.
		/// </summary>
		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force) { AddForce(force, mode); }
	}

	public abstract class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

		internal abstract Vector3 localCenter { get; }
		internal abstract Vector3 localExtents { get; }
		internal Vector3 Center { get { return transform.position + transform.rotation * Vector3.Scale(transform.lossyScale, localCenter); } }
		internal Vector3 Extents
		{
			get { Vector3 e = Vector3.Scale(transform.lossyScale, localExtents); return new Vector3(Math.Abs(e.x), Math.Abs(e.y), Math.Abs(e.z)); }
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		internal override Vector3 localCenter { get { return center; } }
		internal override Vector3 localExtents { get { return size / 2; } }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		internal override Vector3 localCenter { get { return center; } }
		internal override Vector3 localExtents { get { return Vector3.one * radius; } }
	}

	public class Collision
	{
		public GameObject gameObject;
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
		public Transform transform { get { return collider.transform; } }
	}

	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
		/// <summary>
		/// Any name other than Default gives -1, even Unity's built-in layers such as UI.
		/// </summary>
		public static int NameToLayer(string name) { return name == "Default" ? 0 : -1; }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		static HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();

		internal static void Reset()
		{
			gravity = new Vector3(0, -9.81f, 0);
			touching.Clear();
		}

		internal static void Step(float dt)
		{
			// This runs once per frame with that frame's scaled time, not on Unity's fixed
			// timestep, so results depend on frame length.
			if (dt <= 0) return;
			foreach (var body in EngineHost.Active<Rigidbody>())
			{
				if (!body.isKinematic)
				{
					body.velocity += body.acceleration * dt;
					if (body.useGravity) body.velocity += gravity * dt;
					body.transform.position += body.velocity * dt;
				}
				body.acceleration = Vector3.zero;
			}
			var colliders = EngineHost.Active<Collider>().Where(c => c.enabled).ToList();
			var now = new HashSet<Tuple<Collider, Collider>>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					if ((ra == null && rb == null) || ra == rb || !Overlap(a, b)) continue;
					var pair = Tuple.Create(a, b);
					now.Add(pair);
					if (touching.Contains(pair)) continue;
					if (a.isTrigger || b.isTrigger)
					{
						Message(a, "OnTriggerEnter", b);
						Message(b, "OnTriggerEnter", a);
					}
					else
					{
						Message(a, "OnCollisionEnter", new Collision { gameObject = b.gameObject });
						Message(b, "OnCollisionEnter", new Collision { gameObject = a.gameObject });
					}
				}
			// Only triggers get exit messages; no OnCollisionExit, OnCollisionStay or
			// OnTriggerStay is ever sent, unlike Unity.
			foreach (var pair in touching.Where(p => !now.Contains(p) && colliders.Contains(p.Item1) && colliders.Contains(p.Item2)))
				if (pair.Item1.isTrigger || pair.Item2.isTrigger)
				{
					Message(pair.Item1, "OnTriggerExit", pair.Item2);
					Message(pair.Item2, "OnTriggerExit", pair.Item1);
				}
			touching = now;
		}

		static void Message(Collider to, string message, object argument)
		{
			foreach (var mb in to.gameObject.components.OfType<MonoBehaviour>().ToList())
				EngineHost.Send(mb, message, argument);
		}

		static bool Overlap(Collider a, Collider b)
		{
			Vector3 d = a.Center - b.Center, e = a.Extents + b.Extents;
			return Math.Abs(d.x) < e.x && Math.Abs(d.y) < e.y && Math.Abs(d.z) < e.z;
		}

		// Where the ray enters the box grown by radius, or -1; 0 when it starts inside.
		static float Enter(Ray ray, Collider c, float radius)
		{
			Vector3 min = c.Center - c.Extents - Vector3.one * radius, max = c.Center + c.Extents + Vector3.one * radius;
			float near = 0, far = float.PositiveInfinity;
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-9f)
				{
					if (o[i] < lo[i] || o[i] > hi[i]) return -1;
					continue;
				}
				float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			return near <= far ? near : -1;
		}

		static RaycastHit[] Cast(Ray ray, float radius, float maxDistance, int layerMask)
		{
			var hits = new List<RaycastHit>();
			foreach (var c in EngineHost.Active<Collider>().Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0))
			{
				float t = Enter(ray, c, radius);
				if (t >= 0 && t <= maxDistance)
					hits.Add(new RaycastHit { point = ray.origin + ray.direction * t, distance = t, collider = c });
			}
			return hits.OrderBy(h => h.distance).ToArray();
		}

		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
		{
			// A collider that holds the ray's origin is not hit.
			hit = Cast(ray, 0, maxDistance, layerMask).FirstOrDefault(h => h.distance > 0);
			return hit.collider != null;
		}

		public static RaycastHit[] SphereCastAll(Ray ray, float radius, float maxDistance, int layerMask)
		{
			// Hits come sorted nearest first, while Unity's SphereCastAll promises no order.
			return Cast(ray, radius, maxDistance, layerMask);
		}
	}

	public static class Screen
	{
		public static int width { get; internal set; } = 800;
		public static int height { get; internal set; } = 600;
	}

	public class Camera : Behaviour
	{
		public Rect rect = new Rect(0, 0, 1, 1);
		public float orthographicSize = 5;
		public float fieldOfView = 60;

		public static Camera main
		{
			get
			{
				return EngineHost.Live().Where(go => go.activeInHierarchy && go.tag == "MainCamera")
					.Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
			}
		}

		float TanHalf { get { return (float)Math.Tan(fieldOfView * Math.PI / 360); } }
		float Aspect { get { return (float)Screen.width / Screen.height; } }

		public Ray ScreenPointToRay(Vector3 position)
		{
			float x = (position.x / Screen.width * 2 - 1) * TanHalf * Aspect, y = (position.y / Screen.height * 2 - 1) * TanHalf;
			// The ray starts at the camera's position and ignores rect, while Unity's starts on
			// the near clip plane within the camera's pixel rectangle.
			return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1));
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3((p.x / (p.z * TanHalf * Aspect) + 1) / 2 * Screen.width, (p.y / (p.z * TanHalf) + 1) / 2 * Screen.height, p.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
		}
	}
}
