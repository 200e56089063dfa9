/*
 * Holds two private flags, both starting false, and defines no behaviour of its own.
 */
using UnityEngine;

public class CGUIMouseCatcher : MonoBehaviour
{
	#region VARS

	private bool m_ProcessExtMouseTouches = false;
	private bool m_DoSingleFrameUpdate = false;

	#endregion
}
