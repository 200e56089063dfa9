// Stand-in for NGUI's UICamera: the event camera with the selected object and the current touch.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	// the object keys and the gamepad act on
	public static GameObject selectedObject;

	// id of the touch being processed: -1 left mouse button, -2 right, -3 middle, 0.. fingers
	public static int currentTouchID = -1;
}
