using UnityEngine;

/// <summary>
/// The datapad's overhead map camera, created by CCameraManager.CreateMapCamera: it looks straight
/// down, pans with a drag inside the level's overhead area and changes height with a pinch.
/// </summary>
public class CCameraMap : MonoBehaviour
{
	const float c_MinHeight = 15f;
	const float c_MaxHeight = 60f;
	const float c_ContrastFadeTime = 0.5f;	// seconds of real time
	static readonly Color c_MapColor = new Color(0.2f, 0.3f, 0.25f, 1f);	// background at full contrast

	static CCameraMap s_Instance = null;

	Camera m_Camera;
	float m_Contrast = 0f;					// 0 plain, 1 full map contrast
	float m_ContrastTarget = 0f;
	float m_LastRealTime;

	void Awake()
	{
		s_Instance = this;
		m_Camera = GetComponent<Camera>();
		m_LastRealTime = Time.realtimeSinceStartup;
	}

	/// <summary>
	/// The map's contrast (its background from black to the map colour) fades in real time, since
	/// the game is paused while the datapad is open.
	/// </summary>
	void Update()
	{
		float delta = Time.realtimeSinceStartup - m_LastRealTime;
		m_LastRealTime = Time.realtimeSinceStartup;
		m_Contrast = Mathf.MoveTowards(m_Contrast, m_ContrastTarget, delta / c_ContrastFadeTime);
		m_Camera.backgroundColor = Color.Lerp(Color.black, c_MapColor, m_Contrast);
	}

	public static void ResetStaticVars()
	{
		s_Instance = null;
	}

	public static bool Exists()
	{
		return s_Instance;
	}

	/// <summary>
	/// Creates the map camera when it does not exist yet.
	/// </summary>
	public static Camera GetCamera()
	{
		if (!s_Instance)
			CCameraManager.CreateMapCamera();
		return s_Instance.m_Camera;
	}

	public static void DestroyCam()
	{
		if (s_Instance)
			Destroy(s_Instance.gameObject);
		s_Instance = null;
	}

	/// <summary>
	/// The map under the finger follows the drag; the camera stays above the level's overhead area.
	/// </summary>
	public static void MoveCam(Vector2 drag_delta)
	{
		if (!s_Instance)
			return;

		Transform t = s_Instance.transform;
		float unitsPerPixel = 2f * t.position.y * Mathf.Tan(s_Instance.m_Camera.fieldOfView * 0.5f * Mathf.Deg2Rad) / Screen.height;
		Vector3 pos = t.position - new Vector3(drag_delta.x, 0f, drag_delta.y) * unitsPerPixel;

		if (CLevelInit.IsPlayableLvl())
		{
			Vector2 max, min;
			CLevelInit.GetOvrhdCamLevelValues(out max, out min);
			pos.x = Mathf.Clamp(pos.x, min.x, max.x);
			pos.z = Mathf.Clamp(pos.z, min.y, max.y);
		}
		t.position = pos;
	}

	/// <summary>
	/// Pinching out lowers the camera, pinching in raises it.
	/// </summary>
	public static void ElevateCam(float pinch_delta)
	{
		if (!s_Instance)
			return;

		Vector3 pos = s_Instance.transform.position;
		pos.y = Mathf.Clamp(pos.y - pinch_delta * 10f, c_MinHeight, c_MaxHeight);
		s_Instance.transform.position = pos;
	}

	public static void FadeCameraContrastStat(bool fade_in)
	{
		if (s_Instance)
			s_Instance.m_ContrastTarget = fade_in ? 1f : 0f;
	}
}
