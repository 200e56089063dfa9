using UnityEngine;

/// <summary>
/// Full-screen black overlay faded in real time (it also runs while the game is paused). Its object
/// is created on first use in each scene.
/// A fade to black may remember the current level as the base that FadeFromBlack(time, true) returns
/// to, e.g. a dialog dims the scene to 0.35, fades to full black for a cut and back to the dim base.
/// </summary>
public class CCameraFade : MonoBehaviour
{
	static CCameraFade s_Instance = null;

	float m_Alpha = 0f;
	float m_StartAlpha = 0f;
	float m_TargetAlpha = 0f;
	float m_StartTime = 0f;
	float m_Duration = 0f;
	float m_BaseAlpha = 0f;
	bool m_OverGUI = false;

	void Awake()
	{
		s_Instance = this;
	}

	static CCameraFade GetInstance()
	{
		if (!s_Instance)
			new GameObject("_CameraFade").AddComponent<CCameraFade>();
		return s_Instance;
	}

	void Update()
	{
		float t = m_Duration > 0f ? (Time.realtimeSinceStartup - m_StartTime) / m_Duration : 1f;
		m_Alpha = Mathf.Lerp(m_StartAlpha, m_TargetAlpha, t);
	}

	void OnGUI()
	{
		if (m_Alpha <= 0f)
			return;
		// lower depth draws on top of the other GUI
		GUI.depth = m_OverGUI ? -1000 : 1000;
		GUI.color = new Color(0f, 0f, 0f, m_Alpha);
		GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), Texture2D.whiteTexture);
	}

	void StartFade(float time, float target)
	{
		m_StartAlpha = m_Alpha;
		m_TargetAlpha = target;
		m_StartTime = Time.realtimeSinceStartup;
		m_Duration = time;
		Update();
	}

	public static void ShowBlack(bool show)
	{
		CCameraFade fade = GetInstance();
		fade.m_BaseAlpha = 0f;
		fade.m_Alpha = show ? 1f : 0f;
		fade.StartFade(0f, fade.m_Alpha);
	}

	public static void FadeToBlack(float time, bool keep_curr_as_base, float alpha = 1f, bool over_gui = false)
	{
		CCameraFade fade = GetInstance();
		if (keep_curr_as_base)
			fade.m_BaseAlpha = fade.m_Alpha;
		fade.m_OverGUI = over_gui;
		fade.StartFade(time, alpha);
	}

	public static void FadeFromBlack(float time, bool to_base = false)
	{
		CCameraFade fade = GetInstance();
		if (!to_base)
			fade.m_BaseAlpha = 0f;
		fade.StartFade(time, fade.m_BaseAlpha);
		if (fade.m_BaseAlpha == 0f)
			fade.m_OverGUI = false;
	}
}
