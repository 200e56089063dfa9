using UnityEngine;

/// <summary>
/// Reads the engine's input every frame (the first touch, or mouse button 0 when there is no touch)
/// and turns it into the gestures of the input handler set with SetInputHandler (CControls):
/// touch, drag past a small threshold, drag released, release, double tap, hold and hold release;
/// two fingers pinch, three or more tap. Back (Escape) and Menu keys are passed on as buttons.
/// Scene gestures are sent only while scene touch controls are enabled; NGUI buttons check
/// NGUIButtonsEnabled themselves.
/// </summary>
public class CInput : MonoBehaviour
{
	const float c_DragThreshold = 10f;		// pixels from the touch start before a drag begins
	const float c_HoldTime = 0.6f;			// seconds held still before a hold
	const float c_DoubleTapTime = 0.35f;	// seconds from a tap's release to the next touch
	const float c_DoubleTapDist = 40f;		// pixels between the two taps

	static IInputHandler s_InputHandler = null;
	static bool s_SceneTouchControlsEnabled = true;
	static bool s_SceneTouchTempActive = false;
	static bool s_SceneTouchBeforeTemp = true;
	static bool s_NGUIButtonsEnabled = true;
	static bool s_NGUIButtonsTempActive = false;
	static bool s_NGUIButtonsBeforeTemp = true;

	bool m_Pressed;
	bool m_IgnoreUntilUp;
	bool m_Dragging;
	bool m_HoldFired;
	bool m_IsSecondTap;
	Vector2 m_StartPos;
	Vector2 m_LastPos;
	float m_PressTime;
	float m_LastTapTime = -1f;
	Vector2 m_LastTapPos;
	bool m_Pinching;
	float m_PinchDist;
	bool m_MultiTouched;

	public static void ResetStaticVars()
	{
		s_InputHandler = null;
		s_SceneTouchControlsEnabled = true;
		s_SceneTouchTempActive = false;
		s_NGUIButtonsEnabled = true;
		s_NGUIButtonsTempActive = false;
	}

	public static void SetInputHandler(IInputHandler handler)
	{
		s_InputHandler = handler;
	}

	/// <summary>
	/// A temporary change (e.g. the datapad map enabling drags) is undone by the next temporary
	/// disable, which brings back the state from before it.
	/// </summary>
	public static void EnableSceneTouchControls(bool enable, bool temporary)
	{
		SetState(enable, temporary, ref s_SceneTouchControlsEnabled, ref s_SceneTouchTempActive, ref s_SceneTouchBeforeTemp);
	}

	public static void EnableNGUIButtons(bool enable, bool temporary = false)
	{
		SetState(enable, temporary, ref s_NGUIButtonsEnabled, ref s_NGUIButtonsTempActive, ref s_NGUIButtonsBeforeTemp);
	}

	static void SetState(bool enable, bool temporary, ref bool state, ref bool temp_active, ref bool before_temp)
	{
		if (!temporary)
		{
			state = enable;
			temp_active = false;
		}
		else if (enable)
		{
			if (!temp_active)
				before_temp = state;
			temp_active = true;
			state = true;
		}
		else
		{
			state = temp_active ? before_temp : false;
			temp_active = false;
		}
	}

	public static bool NGUIButtonsEnabled()
	{
		return s_NGUIButtonsEnabled;
	}

	// ---------------------------------------------------------------------------------------------

	void Update()
	{
		if (s_InputHandler == null || !CControls.s_ButtonControlsEnabled)
			return;

		if (Input.GetKeyDown(KeyCode.Escape))
		{
			s_InputHandler.Input_Button_Back();
			CControls.PressedBack();
		}
		if (Input.GetKeyDown(KeyCode.Menu))
			s_InputHandler.Input_Button_Menu();

		int touches = Input.touchCount;
		if (touches >= 2)
		{
			UpdateMultiTouch(touches);
			return;
		}
		EndMultiTouch();

		bool down;
		Vector2 pos;
		if (touches == 1)
		{
			Touch touch = Input.touches[0];
			down = touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled;
			pos = touch.position;
		}
		else
		{
			down = Input.GetMouseButton(0);
			pos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
		}

		// a gesture cut off by disabling just ends; a finger down meanwhile is ignored until lifted
		if (!s_SceneTouchControlsEnabled)
		{
			m_Pressed = m_Dragging = false;
			m_IgnoreUntilUp = down;
			return;
		}
		if (m_IgnoreUntilUp)
		{
			m_IgnoreUntilUp = down;
			return;
		}

		if (down && !m_Pressed)
			Press(pos);
		else if (down && m_Pressed)
			Held(pos);
		else if (!down && m_Pressed)
			Release(pos);
	}

	void Press(Vector2 pos)
	{
		float now = Time.realtimeSinceStartup;
		m_Pressed = true;
		m_Dragging = false;
		m_HoldFired = false;
		m_StartPos = m_LastPos = pos;
		m_PressTime = now;
		m_IsSecondTap = m_LastTapTime >= 0f && now - m_LastTapTime <= c_DoubleTapTime && Vector2.Distance(pos, m_LastTapPos) <= c_DoubleTapDist;

		s_InputHandler.Input_Touch_Touch(pos, string.Empty);
	}

	void Held(Vector2 pos)
	{
		Vector2 total = pos - m_StartPos;
		if (!m_Dragging && total.magnitude > c_DragThreshold)
		{
			m_Dragging = true;
			CControls.draggingInEffect = true;
		}

		if (m_Dragging)
		{
			if (pos != m_LastPos)
				s_InputHandler.Input_Touch_Drag(pos - m_LastPos, pos, total);
			m_LastPos = pos;
		}
		else if (!m_HoldFired && Time.realtimeSinceStartup - m_PressTime >= c_HoldTime)
		{
			m_HoldFired = true;
			s_InputHandler.Input_Touch_Hold(pos, string.Empty);
		}
	}

	void Release(Vector2 pos)
	{
		m_Pressed = false;
		if (m_Dragging)
		{
			m_Dragging = false;
			m_LastTapTime = -1f;
			s_InputHandler.Input_Touch_DragEndRaw();
			s_InputHandler.Input_Touch_DragReleased(pos);
		}
		else if (m_HoldFired)
		{
			m_LastTapTime = -1f;
			s_InputHandler.Input_Touch_HoldRelease(pos, string.Empty);
		}
		else if (m_IsSecondTap)
		{
			m_LastTapTime = -1f;
			s_InputHandler.Input_Touch_DoubleTap(pos);
		}
		else
		{
			m_LastTapTime = Time.realtimeSinceStartup;
			m_LastTapPos = pos;
			s_InputHandler.Input_Touch_Release(pos, string.Empty);
		}
	}

	/// <summary>
	/// Two fingers: their first touch together is a double touch, then the change of their distance
	/// (in screen widths) is a pinch. Three or more fingers landing is a multi tap.
	/// </summary>
	void UpdateMultiTouch(int touches)
	{
		if (!s_SceneTouchControlsEnabled)
			return;

		// a one-finger drag in progress ends; the finger left after the gesture is ignored
		if (m_Dragging)
		{
			s_InputHandler.Input_Touch_DragEndRaw();
			s_InputHandler.Input_Touch_DragReleased(m_LastPos);
		}
		m_Pressed = m_Dragging = false;
		m_IgnoreUntilUp = true;
		m_LastTapTime = -1f;

		if (touches >= 3)
		{
			if (!m_MultiTouched)
				s_InputHandler.Input_Touch_MultiTap();
			m_MultiTouched = true;
			return;
		}

		float dist = Vector2.Distance(Input.touches[0].position, Input.touches[1].position);
		if (!m_Pinching)
		{
			m_Pinching = true;
			m_PinchDist = dist;
			s_InputHandler.Input_Touch_DoubleTouch();
			return;
		}
		if (dist != m_PinchDist)
			s_InputHandler.Input_Touch_Pinch((dist - m_PinchDist) / Screen.width);
		m_PinchDist = dist;
	}

	void EndMultiTouch()
	{
		if (m_Pinching && s_SceneTouchControlsEnabled)
			s_InputHandler.Input_Touch_PinchRelease();
		m_Pinching = false;
		m_MultiTouched = false;
	}
}
