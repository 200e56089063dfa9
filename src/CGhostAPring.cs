using UnityEngine;

/// <summary>
/// The AP ring under the destination ghost: it pulses so the remaining AP catches the eye.
/// </summary>
public class CGhostAPring : MonoBehaviour
{
	private const float c_PulseSpeed = 4.0f;
	private const float c_PulseSize = 0.1f;

	private Vector3 m_BaseScale;

	void Start()
	{
		m_BaseScale = transform.localScale;
	}

	void Update()
	{
		transform.localScale = m_BaseScale * (1.0f + c_PulseSize * Mathf.Sin(Time.time * c_PulseSpeed));
	}
}
