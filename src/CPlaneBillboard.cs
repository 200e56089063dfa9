/*
 * Each frame, turns a mesh about one chosen local axis so that the normal of its first vertex
 * points toward the strategy camera. Start builds a mask with a zero on that axis. Update uses the
 * mask to flatten the direction to the camera, so that the rotation stays about that axis.
 */
using UnityEngine;

public class CPlaneBillboard : MonoBehaviour
{
    public enum ERotationAxis
    {
        RotateAroundX,
        RotateAroundY,
        RotateAroundZ
    }

    public ERotationAxis m_RotationAxis = ERotationAxis.RotateAroundZ;

    Vector3 m_NullVector;
    Mesh m_Mesh;

    void Start()
    {
        m_Mesh = GetComponent<MeshFilter>().mesh;
        
        // All ones except the chosen axis, which the switch sets to zero.
        m_NullVector = Vector3.one;

        switch (m_RotationAxis)
        {
            case ERotationAxis.RotateAroundX:
                m_NullVector.x = 0f;
                break;
            case ERotationAxis.RotateAroundY:
                m_NullVector.y = 0f;
                break;
            case ERotationAxis.RotateAroundZ:
                m_NullVector.z = 0f;
                break;
        }
    }

    void Update()
    {
        Camera cam = CCameraManager.GetStrategyCamera().GetCameraComponent();

        // The first vertex normal stands for the facing of the whole mesh, which fits a flat
        // plane.
        Vector3 gonormal = transform.TransformDirection(m_Mesh.normals[0]);
        Vector3 camdir = cam.transform.position - transform.position;
        Vector3 localcamdir = transform.InverseTransformDirection(camdir);
        // Zeroing the component along the rotation axis projects the camera direction onto the
        // plane perpendicular to that axis, so only a spin about that axis can result.
        localcamdir.Scale(m_NullVector);
        localcamdir.Normalize();
        localcamdir = transform.TransformDirection(localcamdir);

        Quaternion p = Quaternion.FromToRotation(gonormal, localcamdir);

        float angle;
        Vector3 axis;
        // The rotation is split into angle and axis, the axis is converted to local space, and the
        // turn is applied on top of the current rotation.
        p.ToAngleAxis(out angle, out axis);
        axis = transform.InverseTransformDirection(axis);
        transform.Rotate(axis, angle, Space.Self);
    }
}
