/*
 * Most touch callbacks get a screen position, and touch, release, hold and hold-release also get a
 * button name; Input_Touch_Drag alone returns a value, a float, and receives both the step and the
 * total drag delta.
 */
using UnityEngine;

// receives the touch, drag and button events CInput recognizes
public interface IInputHandler
{
	void Input_Touch_Touch(Vector2 touch_pos, string butt_name);
	/// <summary>
	/// was_dragging defaults to false, so a caller that omits it reports a plain release.
	/// </summary>
	void Input_Touch_Release(Vector2 touch_pos, string butt_name, bool was_dragging = false);
	void Input_Touch_ShortTapRelease(Vector2 touch_pos);
	void Input_Touch_Hold(Vector2 touch_pos, string butt_name);
	void Input_Touch_HoldRelease(Vector2 touch_pos, string butt_name);
	float Input_Touch_Drag(Vector2 drag_delta, Vector2 touch_pos, Vector2 drag_delta_total);
	void Input_Touch_DragReleased(Vector2 touch_pos);
	void Input_Touch_DragEndRaw();
	void Input_Touch_DoubleTap(Vector2 screen_touch_pos);
	void Input_Touch_DoubleTapRelease(Vector2 touch_pos);
	void Input_Touch_DoubleTouch();
	void Input_Touch_DoubleDrag(Vector2 drag_delta);
	void Input_Touch_DoubleDragRelease();
	void Input_Touch_MultiTap();
	void Input_Touch_Pinch(float pinch_delta);
	void Input_Touch_PinchRelease();
	void Input_Button_Back();
	void Input_Button_Menu();
	void Input_Button_Debug(KeyCode keycode);
}
