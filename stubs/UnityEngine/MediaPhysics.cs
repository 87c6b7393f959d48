// Stand-in for Unity's Ray, RaycastHit, Physics.Raycast, Collider, BoxCollider and Collision. No simulation:
// every enabled Collider on an active object is a box of its transform's world position, rotation and scale,
// and a ray hits the nearest one it enters.
using System;

namespace UnityEngine
{
	public struct Ray
	{
		internal Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		internal Collider collider;
		public Vector3 point { get; internal set; }
		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = default;
			bool found = false;
			foreach (var go in Engine.AllObjects())
			{
				if (!go.activeInHierarchy) continue;
				foreach (var c in go.GetComponents<Collider>())
					if (c.enabled && c.Intersect(ray, out float d) && d <= maxDistance)
					{
						maxDistance = d;
						hitInfo = new RaycastHit { collider = c, point = ray.origin + ray.direction * d };
						found = true;
					}
			}
			return found;
		}
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;

		// Slab test in the box's own frame; a ray starting inside the box does not hit it (as in Unity).
		internal bool Intersect(Ray ray, out float distance)
		{
			Transform t = transform;
			Quaternion inv = Quaternion.Inverse(t.rotation);
			Vector3 o = inv * (ray.origin - t.position), d = inv * ray.direction, s = t.lossyScale;
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			distance = 0;
			for (int i = 0; i < 3; i++)
			{
				float h = Math.Abs(s[i]) * 0.5f;
				if (Math.Abs(d[i]) < 1e-9f) { if (Math.Abs(o[i]) > h) return false; continue; }
				float t1 = (-h - o[i]) / d[i], t2 = (h - o[i]) / d[i];
				tmin = Math.Max(tmin, Math.Min(t1, t2));
				tmax = Math.Min(tmax, Math.Max(t1, t2));
			}
			distance = tmin;
			return tmax >= tmin && tmin >= 0;
		}
	}

	public class BoxCollider : Collider { }

	public class Collision
	{
		public GameObject gameObject { get; }
	}
}
