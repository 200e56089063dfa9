/*
 * Bobs the object around its starting local position: test2 sets the sine's speed, and test times
 * frame time sets its height.
 */
using UnityEngine;

public class CCarEngineIdle : MonoBehaviour
{
	public float test2;
	public float test;
	
	private Vector3 m_BasePos;
	private Transform m_Transform;
	
	private void Start()
	{
		m_Transform = transform;
		m_BasePos = m_Transform.localPosition;
	}
	
	private void Update()
	{
		m_Transform.localPosition = m_BasePos + Vector3.up * Mathf.Sin(Time.time * test2) * test * Time.deltaTime;
	}
}
