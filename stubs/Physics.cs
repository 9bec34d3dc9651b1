// Stand-in for the Unity engine's physics: axis-aligned box and sphere colliders, rigidbodies without gravity, triggers, raycasts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force, Impulse, VelocityChange }

	public enum RigidbodyConstraints { None = 0, FreezeAll = 126 }

	public class Rigidbody : Component
	{
		public bool isKinematic;
		public Vector3 velocity;
		public RigidbodyConstraints constraints;

		/// <summary>
		/// Every mode adds the force straight to velocity, ignoring mass and time step, unlike
		/// Unity, where Force and Impulse divide by mass and Force also scales by the physics step.
		/// </summary>
		public void AddForce(Vector3 force, ForceMode mode) => velocity += force;

		/// <summary>
		/// The upwards modifier and the force mode are ignored here, unlike Unity, which uses the
		/// modifier to add lift to the push and applies the mode.
		/// </summary>
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
		{
			Vector3 away = transform.position - explosionPosition;
			velocity += away.normalized * explosionForce * Math.Max(0f, 1f - away.magnitude / explosionRadius);
		}
	}

	public abstract class Collider : Behaviour
	{
		public bool isTrigger;
		public Vector3 center;

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					if (t.GetComponent<Rigidbody>() is Rigidbody body)
					{
						return body;
					}
				}
				return null;
			}
		}

		internal Vector3 Center => transform.position + center;

		internal abstract Vector3 Closest(Vector3 point);

		internal abstract float Enter(Ray ray);
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;

		internal override Vector3 Closest(Vector3 p)
		{
			Vector3 c = Center, h = size / 2;
			return new Vector3(Math.Clamp(p.x, c.x - h.x, c.x + h.x), Math.Clamp(p.y, c.y - h.y, c.y + h.y), Math.Clamp(p.z, c.z - h.z, c.z + h.z));
		}

		internal override float Enter(Ray ray)
		{
			Vector3 c = Center, h = size / 2;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] lo = { c.x - h.x, c.y - h.y, c.z - h.z }, hi = { c.x + h.x, c.y + h.y, c.z + h.z };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-6f)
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
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;

		internal override Vector3 Closest(Vector3 p)
		{
			Vector3 c = Center, away = p - c;
			return away.magnitude <= radius ? p : c + away.normalized * radius;
		}

		internal override float Enter(Ray ray)
		{
			Vector3 toCenter = Center - ray.origin;
			float along = Vector3.Dot(toCenter, ray.direction), miss = toCenter.magnitude * toCenter.magnitude - along * along;
			return miss > radius * radius ? -1 : along - MathF.Sqrt(radius * radius - miss);
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Transform transform => collider.transform;
	}

	public static class LayerMask
	{
		public static int NameToLayer(string layerName) =>
			Array.IndexOf(new[] { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "AI" }, layerName);
	}

	public static class Physics
	{
		internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		static List<Collider> Colliders() => Host.objects.Where(o => o.activeInHierarchy)
			.SelectMany(o => o.components.OfType<Collider>()).Where(c => c.enabled).ToList();

		static bool Overlap(Collider a, Collider b)
		{
			if (b is SphereCollider)
			{
				(a, b) = (b, a);
			}
			Vector3 near = b.Closest(a.Center);
			return a is SphereCollider s ? Vector3.Distance(near, a.Center) <= s.radius : Vector3.Distance(a.Closest(near), near) <= 1e-4f;
		}

		/// <summary>
		/// Bodies move by velocity alone, with no gravity, and only OnTriggerEnter is ever sent,
		/// unlike Unity, which applies gravity and also sends OnTriggerStay and OnTriggerExit.
		/// </summary>
		internal static void Step(float dt)
		{
			foreach (Rigidbody body in Host.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Rigidbody>()).ToList())
			{
				if (!body.isKinematic && body.constraints != RigidbodyConstraints.FreezeAll)
				{
					body.transform.position += body.velocity * dt;
				}
			}
			List<Collider> colliders = Colliders();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					if ((a.isTrigger || b.isTrigger) && (ra != null || rb != null) && ra != rb && Overlap(a, b) && now.Add((a, b)) && !touching.Contains((a, b)))
					{
						a.SendMessage("OnTriggerEnter", b, SendMessageOptions.DontRequireReceiver);
						b.SendMessage("OnTriggerEnter", a, SendMessageOptions.DontRequireReceiver);
					}
				}
			}
			touching = now;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) =>
			Raycast(ray.origin, ray.direction, out hitInfo, maxDistance);

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask = ~(1 << 2))
		{
			var ray = new Ray(origin, direction);
			hitInfo = default;
			float best = maxDistance;
			foreach (Collider c in Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
			{
				float t = c.Enter(ray);
				if (t >= 0 && t <= best)
				{
					best = t;
					hitInfo = new RaycastHit { collider = c };
				}
			}
			return hitInfo.collider != null;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius) =>
			Colliders().Where(c => Vector3.Distance(c.Closest(position), position) <= radius).ToArray();
	}
}
