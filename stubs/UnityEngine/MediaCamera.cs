// Stand-in for Unity's Camera: Camera.main, field of view and background colour, and the perspective
// mapping between the world and the screen (Screen.width x Screen.height pixels, origin bottom left).
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		static Camera mainCamera;

		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public Color backgroundColor { get; set; } = new Color(0.192f, 0.302f, 0.475f, 0.02f);
		public float aspect { get { return (float)Screen.width / Screen.height; } }

		// The first enabled camera tagged "MainCamera" on an active object (kept while it stays so).
		public static Camera main
		{
			get
			{
				if (mainCamera != null && IsMain(mainCamera)) return mainCamera;
				mainCamera = null;
				foreach (var go in Engine.AllObjects())
					foreach (var c in go.GetComponents<Camera>())
						if (IsMain(c)) return mainCamera = c;
				return null;
			}
		}
		static bool IsMain(Camera c) { return c.enabled && c.gameObject.activeInHierarchy && c.gameObject.tag == "MainCamera"; }

		float TanHalfFov { get { return (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }

		// x, y in screen pixels; z the depth in front of the camera in world units
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float th = TanHalfFov;
			return new Vector3(Screen.width * 0.5f * (1 + v.x / (v.z * th * aspect)), Screen.height * 0.5f * (1 + v.y / (v.z * th)), v.z);
		}

		// The ray from the near plane through the screen pixel
		public Ray ScreenPointToRay(Vector3 position)
		{
			float th = TanHalfFov;
			Vector3 d = new Vector3((2 * position.x / Screen.width - 1) * th * aspect, (2 * position.y / Screen.height - 1) * th, 1);
			Vector3 world = transform.rotation * d;
			return new Ray(transform.position + world * nearClipPlane, world);
		}
	}
}
