// Stand-in for the MOGA controller plugin's MogaInput: the component reports that no MOGA controller is connected.
using UnityEngine;

public class MogaInput : MonoBehaviour
{
	bool m_Connected = false;
	bool m_PocketVersion = false;

	public bool IsControllerConnected() { return m_Connected; }

	public bool IsPocketVersion() { return m_PocketVersion; }
}
