// Stand-in for the Unity engine: Camera with Unity's perspective projection onto the host's screen size.
using System;
using System.Linq;

namespace UnityEngine {
	public class Camera : Behaviour {
		public float fieldOfView { get; set; } = 60;
		public float nearClipPlane { get; set; } = 0.3f;
		public float aspect => (float)Screen.width / Screen.height;

		// The first active, enabled camera of the scene.
		public static Camera main => EngineHost.objects.ToArray().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Camera>()).FirstOrDefault(c => c.isOn);

		// Half the view's height at one unit of depth.
		float halfHeight => (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);

		// Pixels from the bottom left; z is the distance in front of the camera.
		public Vector3 WorldToScreenPoint(Vector3 p) {
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float nx = l.x / (l.z * halfHeight * aspect), ny = l.y / (l.z * halfHeight);
			return new Vector3((nx + 1) / 2 * Screen.width, (ny + 1) / 2 * Screen.height, l.z);
		}

		public Ray ScreenPointToRay(Vector3 p) {
			float nx = p.x / Screen.width * 2 - 1, ny = p.y / Screen.height * 2 - 1;
			Vector3 offset = new Vector3(nx * halfHeight * aspect, ny * halfHeight, 0);
			Vector3 dir = transform.rotation * (offset + Vector3.forward);
			return new Ray(transform.position + dir * nearClipPlane, dir);
		}
	}
}
