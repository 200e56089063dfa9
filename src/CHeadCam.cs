using UnityEngine;

/// <summary>
/// First-person view from an operator's head (double click on an operator button). A drag turns the
/// view, the scene following the finger; the strategy camera is off meanwhile and the HUD shows its
/// exit button.
/// </summary>
public class CHeadCam : MonoBehaviour
{
	const float c_HeadHeight = 1.7f;
	const float c_DegreesPerPixel = 0.2f;
	const float c_MaxPitch = 60f;

	static CHeadCam s_ActiveHeadCam = null;

	CCharacter m_Char;
	float m_Yaw;
	float m_Pitch;
	bool m_Rotating;
	Vector2 m_LastTouchPos;

	public static void InitHeadCam(CCharacter chr)
	{
		if (!chr)
			return;

		Hide();

		GameObject go = new GameObject("_HeadCam");
		go.AddComponent<Camera>();
		s_ActiveHeadCam = go.AddComponent<CHeadCam>();
		s_ActiveHeadCam.m_Char = chr;
		s_ActiveHeadCam.m_Yaw = chr.transform.eulerAngles.y;
		s_ActiveHeadCam.LateUpdate();

		CCameraManager.EnableStrategyCamera(false);
		CGUIHUD.ShowExitHeadCamModeButton(true);
	}

	public static CHeadCam GetActiveHeadCam()
	{
		return s_ActiveHeadCam;
	}

	public static bool IsHeadCamActive()
	{
		return s_ActiveHeadCam;
	}

	public static void Hide()
	{
		if (!s_ActiveHeadCam)
			return;

		Destroy(s_ActiveHeadCam.gameObject);
		s_ActiveHeadCam = null;

		CCameraManager.EnableStrategyCamera(true);
		CGUIHUD.ShowExitHeadCamModeButton(false);
	}

	public void StartRotation(Vector2 touch_pos)
	{
		m_Rotating = true;
		m_LastTouchPos = touch_pos;
	}

	public void Rotate(Vector2 touch_pos)
	{
		if (!m_Rotating)
			StartRotation(touch_pos);

		Vector2 delta = touch_pos - m_LastTouchPos;
		m_LastTouchPos = touch_pos;
		m_Yaw -= delta.x * c_DegreesPerPixel;
		m_Pitch = Mathf.Clamp(m_Pitch + delta.y * c_DegreesPerPixel, -c_MaxPitch, c_MaxPitch);
	}

	public void FinishRotation()
	{
		m_Rotating = false;
	}

	void LateUpdate()
	{
		// the operator may die or be removed while looking
		if (!m_Char)
		{
			Hide();
			return;
		}
		transform.position = m_Char.transform.position + Vector3.up * c_HeadHeight;
		transform.rotation = Quaternion.Euler(m_Pitch, m_Yaw, 0f);
	}
}
