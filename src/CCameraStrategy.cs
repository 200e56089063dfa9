using UnityEngine;

/// <summary>
/// The level's strategy camera. This object is the pivot on the ground that the camera looks at;
/// the camera itself (the Camera on a child, created if missing) orbits it at the yaw angle, a
/// pitch given by the mode and the zoom distance. After placing the camera each frame it updates
/// the objects registered with CCameraManager.AddUpdateAfter.
/// </summary>
public class CCameraStrategy : MonoBehaviour
{
	public enum ECameraType
	{
		BASIC,
		ENHANCED,
	}

	// value is the initial yaw in degrees
	public enum EInitialCameraRot
	{
		DEG_245 = 245,
	}

	public float m_OutdoorPitch = 50f;
	public float m_IndoorPitch = 70f;
	public float m_MinZoomDist = 6f;
	public float m_OutdoorMaxZoomDist = 24f;
	public float m_IndoorMaxZoomDist = 14f;
	public float m_ZoomDist = 15f;

	const float c_RotationSpeed = 270f;		// degrees per second toward the target yaw
	const float c_ZoomOvershoot = 0.1f;		// a pinch may go 10 % past the limits until released
	const float c_BasicMaxZoomFactor = 0.85f;	// the basic camera type sees less far

	Camera m_Camera;
	ECameraType m_CamType = ECameraType.BASIC;
	ECameraStrategyMode m_Mode = ECameraStrategyMode.OUTDOOR;
	float m_Angle;
	float m_TargetAngle;
	float m_MaxZoomDist;
	bool m_Moving;
	Vector3 m_MoveTarget;
	bool m_InActionCam;
	Transform m_ActionCamFrom;
	Transform m_ActionCamTo;

	void Awake()
	{
		m_Camera = GetComponentInChildren<Camera>();
		if (!m_Camera)
		{
			GameObject camGO = new GameObject("Camera");
			camGO.transform.parent = transform;
			m_Camera = camGO.AddComponent<Camera>();
			camGO.AddComponent<AudioListener>();
		}
		// idle fly-through drives this camera
		if (!GetComponent<CCameraIdleFlyThru>())
			gameObject.AddComponent<CCameraIdleFlyThru>();

		m_Angle = m_TargetAngle = transform.eulerAngles.y;
		UpdateMaxZoomDist();
	}

	void Start()
	{
		CLevelInit[] inits = FindObjectsOfType(typeof(CLevelInit)) as CLevelInit[];
		if (inits != null && inits.Length > 0)
			SetPivotRotationDirectly((float)inits[0].m_StrategyCameraInitialRotation);
	}

	void Update()
	{
		if (m_Moving)
		{
			// Fast enough to arrive within about a quarter of a second from any distance.
			float dist = Vector3.Distance(transform.position, m_MoveTarget);
			transform.position = Vector3.MoveTowards(transform.position, m_MoveTarget, Mathf.Max(10f, dist * 4f) * Time.deltaTime);
			if ((transform.position - m_MoveTarget).sqrMagnitude < 0.0001f)
				m_Moving = false;
		}
		m_Angle = Mathf.MoveTowardsAngle(m_Angle, m_TargetAngle, c_RotationSpeed * Time.deltaTime);
	}

	void LateUpdate()
	{
		transform.rotation = Quaternion.Euler(0f, m_Angle, 0f);

		if (m_InActionCam && (!m_ActionCamFrom || !m_ActionCamTo))
			SetActionCamera(null, null);

		if (m_InActionCam)
		{
			// Over the attacker's right shoulder, looking at the target's chest.
			Vector3 dir = m_ActionCamTo.position - m_ActionCamFrom.position;
			dir.y = 0f;
			dir.Normalize();
			Vector3 right = Vector3.Cross(Vector3.up, dir);
			Vector3 pos = m_ActionCamFrom.position + Vector3.up * 1.8f - dir * 2.2f + right * 0.7f;
			m_Camera.transform.position = pos;
			m_Camera.transform.rotation = Quaternion.LookRotation(m_ActionCamTo.position + Vector3.up * 1.2f - pos);
		}
		else
		{
			Quaternion rot = Quaternion.Euler(GetPitch(), m_Angle, 0f);
			m_Camera.transform.position = transform.position - rot * Vector3.forward * m_ZoomDist;
			m_Camera.transform.rotation = rot;
		}

		CCameraManager.UpdateAfterCamera();
	}

	float GetPitch()
	{
		return m_Mode == ECameraStrategyMode.INDOOR ? m_IndoorPitch : m_OutdoorPitch;
	}

	// ---------------------------------------------------------------------------------------------

	public Camera GetCameraComponent()
	{
		return m_Camera;
	}

	/// <summary>
	/// Pans by a screen drag: the ground under the finger follows it (world units per pixel at the
	/// pivot's distance). Stops a glide in progress.
	/// </summary>
	public void Move(Vector2 screen_delta)
	{
		m_Moving = false;
		float unitsPerPixel = 2f * m_ZoomDist * Mathf.Tan(m_Camera.fieldOfView * 0.5f * Mathf.Deg2Rad) / Screen.height;
		Quaternion yaw = Quaternion.Euler(0f, m_Angle, 0f);
		transform.position -= (yaw * Vector3.right * screen_delta.x + yaw * Vector3.forward * screen_delta.y) * unitsPerPixel;
	}

	/// <summary>
	/// Glides the pivot to a world position; IsMoving() until it arrives.
	/// </summary>
	public void Move(Vector3 target)
	{
		m_MoveTarget = target;
		m_Moving = true;
	}

	public void CenterTo(Vector3 pos)
	{
		Move(pos);
	}

	public bool IsMoving()
	{
		return m_Moving;
	}

	public void Rotate(float degrees)
	{
		m_TargetAngle += degrees;
	}

	public void Zoom(float delta)
	{
		m_ZoomDist = Mathf.Clamp(m_ZoomDist - delta, m_MinZoomDist * (1f - c_ZoomOvershoot), m_MaxZoomDist * (1f + c_ZoomOvershoot));
	}

	public void PinchReleased()
	{
		m_ZoomDist = Mathf.Clamp(m_ZoomDist, m_MinZoomDist, m_MaxZoomDist);
	}

	/// <summary>
	/// After a pan, a pivot left outside the level's area glides back inside it.
	/// </summary>
	public void DragReleased()
	{
		if (!CLevelInit.IsPlayableLvl())
			return;

		Vector2 max, min;
		CLevelInit.GetOvrhdCamLevelValues(out max, out min);
		Vector3 pos = transform.position;
		Vector3 clamped = new Vector3(Mathf.Clamp(pos.x, min.x, max.x), pos.y, Mathf.Clamp(pos.z, min.y, max.y));
		if (clamped != pos)
			Move(clamped);
	}

	public void SetPivotPositionDirectly(Vector3 pos)
	{
		m_Moving = false;
		transform.position = pos;
	}

	public void SetPivotRotationDirectly(float angle)
	{
		m_Angle = m_TargetAngle = angle;
		transform.rotation = Quaternion.Euler(0f, angle, 0f);
	}

	public ECameraStrategyMode GetCameraMode()
	{
		return m_Mode;
	}

	public void SwitchCameraMode(ECameraStrategyMode mode)
	{
		m_Mode = mode;
		UpdateMaxZoomDist();
	}

	/// <summary>
	/// The enhanced type also runs the camera's colour image effect, if it has one.
	/// </summary>
	public void SetCameraObjType(ECameraType type)
	{
		m_CamType = type;
		PostColorsExt fx = m_Camera.GetComponent<PostColorsExt>();
		if (fx)
			fx.enabled = type == ECameraType.ENHANCED;
	}

	public void UpdateMaxZoomDist()
	{
		m_MaxZoomDist = m_Mode == ECameraStrategyMode.INDOOR ? m_IndoorMaxZoomDist : m_OutdoorMaxZoomDist;
		if (m_CamType == ECameraType.BASIC)
			m_MaxZoomDist *= c_BasicMaxZoomFactor;
		m_ZoomDist = Mathf.Clamp(m_ZoomDist, m_MinZoomDist, m_MaxZoomDist);
	}

	/// <summary>
	/// The ghost overlay camera (a child "GhostCam" of the camera, if the scene has one) follows the
	/// strategy camera's field of view and enabled state.
	/// </summary>
	public void RefreshGhostCam()
	{
		Transform ghost = m_Camera.transform.Find("GhostCam");
		if (!ghost)
			return;
		Camera ghostCam = ghost.GetComponent<Camera>();
		ghostCam.fieldOfView = m_Camera.fieldOfView;
		ghostCam.enabled = m_Camera.enabled;
	}

	// ---------------------------------------------------------------------------------------------

	public void SetActionCamera(Transform from, Transform to)
	{
		m_ActionCamFrom = from;
		m_ActionCamTo = to;
		m_InActionCam = from && to;
	}

	public bool IsInActionCamera()
	{
		return m_InActionCam;
	}
}
