// Stand-in for the Unity engine's Camera: perspective or orthographic projection from the camera's transform onto the Screen.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;		//< vertical, degrees
		public float nearClipPlane = 0.3f;
		public bool orthographic;
		public float orthographicSize = 5f;	//< half the viewport height in world units
		public Color backgroundColor = new Color(0.192156866f, 0.3019608f, 0.4745098f, 0.0196078438f);

		/// Width over height of the camera's pixel rectangle.
		public float aspect { get { return pixelWidth / pixelHeight; } }

		public Rect pixelRect { get { return new Rect(0f, 0f, Screen.width, Screen.height); } }
		public float pixelWidth { get { return pixelRect.width; } }
		public float pixelHeight { get { return pixelRect.height; } }

		Vector3 ToLocal(Vector3 world) { return Quaternion.Inverse(transform.rotation) * (world - transform.position); }

		/// x, y in 0..1 across the camera's rectangle, z the depth in world units in front of the camera.
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 p = ToLocal(position);
			if (orthographic)
				return new Vector3(0.5f + 0.5f * p.x / (orthographicSize * aspect), 0.5f + 0.5f * p.y / orthographicSize, p.z);
			float tan = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Vector3(0.5f + 0.5f * p.x / (p.z * tan * aspect), 0.5f + 0.5f * p.y / (p.z * tan), p.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float halfH = orthographic ? orthographicSize : position.z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			Vector3 local = new Vector3((2f * position.x - 1f) * halfH * aspect, (2f * position.y - 1f) * halfH, position.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 ViewportToScreenPoint(Vector3 position)
		{
			Rect r = pixelRect;
			return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			Rect r = pixelRect;
			return new Vector3((position.x - r.x) / r.width, (position.y - r.y) / r.height, position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }

		/// A ray from the near plane through the viewport point.
		public Ray ViewportPointToRay(Vector3 position)
		{
			Vector3 origin = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			return new Ray(origin, orthographic ? transform.rotation * Vector3.forward : origin - transform.position);
		}

		public Ray ScreenPointToRay(Vector3 position) { return ViewportPointToRay(ScreenToViewportPoint(position)); }
	}
}
