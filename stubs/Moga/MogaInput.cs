// Stand-in for the MOGA controller plugin's MogaInput: the component reports that no MOGA controller is connected.
using UnityEngine;

public class MogaInput : MonoBehaviour
{
	public bool IsControllerConnected() { return false; }

	public bool IsPocketVersion() { return false; }
}
