// Stand-in for Unity's Ray, RaycastHit, Physics.Raycast, Collider (BoxCollider, SphereCollider, MeshCollider)
// and Collision. No simulation: every enabled Collider on an active object is a box of its transform's
// world position, rotation and scale, and a ray hits the nearest one it enters.
using System;
using System.Globalization;

namespace UnityEngine
{
	public struct Ray
	{
		Vector3 o, d;
		public Ray(Vector3 origin, Vector3 direction) { o = origin; d = direction.normalized; }
		public Vector3 origin { get { return o; } set { o = value; } }
		public Vector3 direction { get { return d; } set { d = value.normalized; } }
		public Vector3 GetPoint(float distance) { return o + d * distance; }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "Origin: {0}, Dir: {1}", o, d); }
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
		public float distance { get; internal set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray) { return Raycast(ray, out _, Mathf.Infinity); }
		public static bool Raycast(Ray ray, float maxDistance) { return Raycast(ray, out _, maxDistance); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, Mathf.Infinity); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) { return Raycast(new Ray(origin, direction), out hitInfo, maxDistance); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = default;
			bool found = false;
			foreach (var go in Engine.AllObjects())
			{
				if (!go.activeInHierarchy) continue;
				foreach (var c in go.GetComponents<Collider>())
					if (c.enabled && c.Intersect(ray, out float d, out Vector3 n) && d <= maxDistance)
					{
						maxDistance = d;
						hitInfo = new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d), normal = n };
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
		internal bool Intersect(Ray ray, out float distance, out Vector3 normal)
		{
			distance = 0; normal = Vector3.zero;
			Transform t = transform;
			Quaternion inv = Quaternion.Inverse(t.rotation);
			Vector3 o = inv * (ray.origin - t.position), d = inv * ray.direction, s = t.lossyScale;
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			int axis = 0;
			for (int i = 0; i < 3; i++)
			{
				float h = Math.Abs(s[i]) * 0.5f;
				if (Math.Abs(d[i]) < 1e-9f) { if (Math.Abs(o[i]) > h) return false; continue; }
				float t1 = (-h - o[i]) / d[i], t2 = (h - o[i]) / d[i];
				if (t1 > t2) { float x = t1; t1 = t2; t2 = x; }
				if (t1 > tmin) { tmin = t1; axis = i; }
				if (t2 < tmax) tmax = t2;
			}
			if (tmax < tmin || tmin < 0) return false;
			Vector3 nl = Vector3.zero;
			nl[axis] = d[axis] > 0 ? -1 : 1;
			distance = tmin;
			normal = t.rotation * nl;
			return true;
		}
	}

	public class BoxCollider : Collider { }
	public class SphereCollider : Collider { }
	public class MeshCollider : Collider { }

	public class Collision
	{
		public Collider collider { get; set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
	}
}
