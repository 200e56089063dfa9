using UnityEngine;

/// <summary>
/// Shows the frame rate and frame time, measured from the frames counted over a window of real time.
/// </summary>
public class CGUIFPSLabel : MonoBehaviour
{
	private const float c_MeasureWindow = 0.5f;

	public UILabel m_Label;

	private static int s_CurrFPS;
	private static int s_CurrMs;

	private int m_Frames;
	private float m_WindowStart;

	public static void ResetStaticVars()
	{
		s_CurrFPS = 0;
		s_CurrMs = 0;
	}

	private void Start()
	{
		m_WindowStart = Time.realtimeSinceStartup;
	}

	private void Update()
	{
		// The frames counted so far all ended inside the window, so this frame opens the next one.
		float elapsed = Time.realtimeSinceStartup - m_WindowStart;
		if (elapsed >= c_MeasureWindow && m_Frames > 0)
		{
			s_CurrFPS = Mathf.RoundToInt(m_Frames / elapsed);
			s_CurrMs = Mathf.RoundToInt(elapsed * 1000f / m_Frames);
			m_Label.text = s_CurrFPS + " FPS / " + s_CurrMs + " ms";

			m_Frames = 0;
			m_WindowStart = Time.realtimeSinceStartup;
		}
		++m_Frames;
	}

	public static int GetCurrFPS()
	{
		return s_CurrFPS;
	}

	public static int GetCurrMs()
	{
		return s_CurrMs;
	}
}
