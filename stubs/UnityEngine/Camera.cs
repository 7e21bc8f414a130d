// Stand-in for the Unity engine's Camera: the main camera, and the mapping between screen, viewport and world
// (perspective or orthographic) that taps are raycast with. Nothing is drawn.
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public float near { get { return nearClipPlane; } set { nearClipPlane = value; } }
		public float far { get { return farClipPlane; } set { farClipPlane = value; } }
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public Color backgroundColor { get; set; }
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
		/// <summary>
		/// Taken from the whole screen and read-only here; Unity's aspect follows the camera's
		/// pixel rect and can be set.
		/// </summary>
		public float aspect { get { return (float)Screen.width / Screen.height; } }
		public Rect pixelRect { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); } }

		public static Camera main { get { return All().FirstOrDefault(c => c.CompareTag("MainCamera")); } }
		public static Camera mainCamera { get { return main; } }
		public static Camera[] allCameras { get { return All().ToArray(); } }
		static System.Collections.Generic.IEnumerable<Camera> All() { return World.behaviours.OfType<Camera>().Where(c => c.isActiveAndEnabled); }

		public Ray ViewportPointToRay(Vector3 v)
		{
			float x = v.x * 2f - 1f, y = v.y * 2f - 1f;
			Transform t = transform;
			if (orthographic)
			{
				Vector3 origin = t.position + t.right * (x * orthographicSize * aspect) + t.up * (y * orthographicSize) + t.forward * nearClipPlane;
				return new Ray(origin, t.forward);
			}
			float tan = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			Vector3 dir = (t.forward + t.right * (x * tan * aspect) + t.up * (y * tan)).normalized;
			return new Ray(t.position + dir * (nearClipPlane / Vector3.Dot(dir, t.forward)), dir);
		}
		public Ray ScreenPointToRay(Vector3 p) { return ViewportPointToRay(ScreenToViewportPoint(p)); }
		public Vector3 ScreenToViewportPoint(Vector3 p) { Rect r = pixelRect; return new Vector3((p.x - r.x) / r.width, (p.y - r.y) / r.height, p.z); }
		public Vector3 ViewportToScreenPoint(Vector3 v) { Rect r = pixelRect; return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z); }

		/// <summary>The world point at the viewport point, v.z units in front of the camera.</summary>
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Ray ray = ViewportPointToRay(v);
			if (orthographic) return ray.origin + transform.forward * (v.z - nearClipPlane);
			return transform.position + ray.direction * (v.z / Vector3.Dot(ray.direction, transform.forward));
		}
		public Vector3 ScreenToWorldPoint(Vector3 p) { return ViewportToWorldPoint(ScreenToViewportPoint(p)); }
		public Vector3 WorldToViewportPoint(Vector3 w)
		{
			Transform t = transform;
			Vector3 local = t.InverseTransformDirection(w - t.position);
			if (orthographic) return new Vector3(local.x / (orthographicSize * aspect) * 0.5f + 0.5f, local.y / orthographicSize * 0.5f + 0.5f, local.z);
			float tan = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Vector3(local.x / (local.z * tan * aspect) * 0.5f + 0.5f, local.y / (local.z * tan) * 0.5f + 0.5f, local.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 w) { return ViewportToScreenPoint(WorldToViewportPoint(w)); }
	}
}
