// Stand-in for Unity's Camera: Camera.main, field of view and background colour, and the perspective
// mapping between the world and the screen (Screen.width x Screen.height pixels, origin bottom left).
using System;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		const float Near = 0.3f; // Unity's default near clip plane

		public float fieldOfView { get; set; } = 60f;
		public Color backgroundColor { get; set; }

		// The first enabled camera tagged "MainCamera" on an active object.
		public static Camera main
		{
			get { return Engine.AllObjects().SelectMany(go => go.GetComponents<Camera>()).FirstOrDefault(c => c.enabled && c.gameObject.activeInHierarchy && c.tag == "MainCamera"); }
		}

		float TanHalfFov { get { return (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }
		static float Aspect { get { return (float)Screen.width / Screen.height; } }

		// x, y in screen pixels; z the depth in front of the camera in world units
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float th = TanHalfFov;
			return new Vector3(Screen.width * 0.5f * (1 + v.x / (v.z * th * Aspect)), Screen.height * 0.5f * (1 + v.y / (v.z * th)), v.z);
		}

		// The ray from the near plane through the screen pixel
		public Ray ScreenPointToRay(Vector3 position)
		{
			float th = TanHalfFov;
			Vector3 d = new Vector3((2 * position.x / Screen.width - 1) * th * Aspect, (2 * position.y / Screen.height - 1) * th, 1);
			Vector3 world = transform.rotation * d;
			return new Ray(transform.position + world * Near, world);
		}
	}
}
