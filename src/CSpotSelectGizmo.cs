/*
 * Spins the object about its local up axis at 50 degrees per second, independent of frame rate.
 */
using UnityEngine;

/// <summary>
/// Rotates the prefab.
/// </summary>
public class CSpotSelectGizmo : MonoBehaviour {
	private Transform m_Transform;
	
	#region MonoBehaviour
    void Awake()
    {
        m_Transform = transform;
    }
	
	void Update()
    {
        m_Transform.Rotate(Vector3.up*Time.deltaTime*50);
    }
	#endregion
}
