// Stand-in for NGUI's UIButtonKeys: the neighbours that keyboard and gamepad navigation move to.
using UnityEngine;

public class UIButtonKeys : MonoBehaviour
{
	public UIButtonKeys selectOnUp;
	public UIButtonKeys selectOnDown;
}
