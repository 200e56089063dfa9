/*
 * Each frame, after normal updates, puts this object at the x/z of one transform and the y of
 * another, so it follows both without being parented to either.
 */
using UnityEngine;

public class CChildLink : MonoBehaviour
{
    public Transform m_HorizontalParent;
    public Transform m_VerticalParent;
    Transform m_Transform;

    void Awake()
    {
        m_Transform = transform;
    }

    /// <summary>
    /// LateUpdate runs after both sources have moved this frame, so there is no one-frame lag.
    /// </summary>
    void LateUpdate()
    {
        m_Transform.position = new Vector3(m_HorizontalParent.position.x,
                                           m_VerticalParent.position.y,
                                           m_HorizontalParent.position.z);
    }
}
