// Stand-in for the Unity engine's Camera and CameraClearFlags: perspective or orthographic projection from the camera's transform onto the Screen.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;		//< vertical, degrees
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public bool orthographic;
		public float orthographicSize = 5f;	//< half the viewport height in world units
		public float depth;
		public int cullingMask = -1;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public Color backgroundColor = new Color(0.192156866f, 0.3019608f, 0.4745098f, 0.0196078438f);
		public RenderTexture targetTexture;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);	//< viewport rectangle, in screen fractions

		float m_Aspect = -1f;

		/// Width over height of the camera's pixel rectangle, unless set.
		public float aspect
		{
			get { return m_Aspect > 0f ? m_Aspect : pixelWidth / pixelHeight; }
			set { m_Aspect = value; }
		}
		public void ResetAspect() { m_Aspect = -1f; }

		public Rect pixelRect
		{
			get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); }
			set { rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); }
		}
		public float pixelWidth { get { return pixelRect.width; } }
		public float pixelHeight { get { return pixelRect.height; } }

		/// The enabled camera of an active object tagged "MainCamera", else the first enabled camera.
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (Camera cam in allCameras)
				{
					if (cam.gameObject.tag == "MainCamera")
						return cam;
					if (first == null)
						first = cam;
				}
				return first;
			}
		}

		/// The enabled cameras of active objects.
		public static Camera[] allCameras
		{
			get
			{
				List<Camera> list = new List<Camera>();
				foreach (Component c in Engine.ActiveComponents())
				{
					Camera cam = c as Camera;
					if ((object)cam != null && cam.enabled)
						list.Add(cam);
				}
				return list.ToArray();
			}
		}
		public static int allCamerasCount { get { return allCameras.Length; } }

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
