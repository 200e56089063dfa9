/*
 * Builds trigger colliders on the bones of a character rig, so that overlaps can be tied to named
 * body parts. Create stores the rig root in a static field and then calls the shape helpers. Each
 * helper finds a bone by a slash-separated path below that root and parents a new child named
 * "BodyPartCollider" to it. It then sets the child's local pose and collider shape, and attaches a
 * CPhysicalLayers component flagged as a body part plus a CBodyPartCollider that carries the part
 * name. The helpers read whatever root the most recent Create call stored.
 */
using UnityEngine;

public class CBodyPartsCreator : MonoBehaviour
{
    /// <summary>
    /// Rig root shared by every shape helper. Only Create sets it and nothing clears it, so it
    /// keeps pointing at the last object passed in.
    /// </summary>
    static GameObject s_ParentGO = null;

    public static void Create(GameObject go)
    {
        // This must be assigned before any helper runs, because each helper resolves its bone path
        // through this root.
        s_ParentGO = go;

        // LEFT LEG part 1
        CreateCapsule("Hips/LeftUpLeg",
                     new Vector3(0.0069f,-0.1414f,0f),                      //pos
                     new Vector3(0f,0f,-6.0158f),                           //rot
                     0.10f, 0.50f, 1,                                       //radius,height,axis
                     "leftThigh",                                           //name
                     30, 40);                                               //min/max damage

        // LEFT LEG part 2
        CreateCapsule("Hips/LeftUpLeg/LeftLeg",
                     new Vector3(0f,-0.1448f,-0.0472f),
                     new Vector3(10.819f,0f,0),
                     0.08f,0.50f, 1,
                     "leftCalf",
                     30, 40);


        // RIGHT LEG part 1
        CreateCapsule("Hips/RightUpLeg",
                     new Vector3(0f,-0.1979f,0),
                     new Vector3(10f,0f,0f),
                     0.1f,0.5f, 1,
                     "rightThigh",
                     30, 40);

        // RIGHT LEG part 2
        CreateCapsule("Hips/RightUpLeg/RightLeg",
                     new Vector3(0f, -0.2211f, -0.0814f),
                     new Vector3(10.0674f, 0f, 0f),
                     0.08f,0.5f, 1,
                     "rightCalf",
                     30, 40);

        // CHEST
        CreateCapsule("Hips/Spine/Spine1/Spine2",
                     new Vector3(0, -0.06401229f, 0),
                     new Vector3(0, 0, 0),
                     0.18f,0.65f,1,
                     "chest",
                     50, 75);

        // LEFT ARM part 1
        CreateCapsule("Hips/Spine/Spine1/Spine2/LeftShoulder/LeftArm",
                     new Vector3(-0.08422f, -0.0832f, 0.0373f),
                     new Vector3(-13.886f, 11.0083f, -46.327f),
                     0.06f, 0.4f, 1,
                     "leftArm",
                     30, 40);

        // LEFT ARM part 2
        CreateCapsule("Hips/Spine/Spine1/Spine2/LeftShoulder/LeftArm/LeftForeArm",
                     new Vector3(-0.08422f, -0.08323f, 0.03734f),
                     new Vector3(-13.886f, 11.0083f, -46.3278f),
                     0.06f, 0.4f, 0,
                     "leftForeArm",
                     30, 40);

        // RIGHT ARM part 1
        CreateCapsule("Hips/Spine/Spine1/Spine2/RightShoulder/RightArm",
                     new Vector3(0.0754f, -0.0765f, 0.0276f),
                     new Vector3(-9.1327f, -11.3255f, -44.3167f),
                     0.06f, 0.4f, 0,
                     "rightArm",
                     30, 40);

        // RIGHT ARM part 2
        CreateCapsule("Hips/Spine/Spine1/Spine2/RightShoulder/RightArm/RightForeArm",
                     new Vector3(0.17721f, 0f, 0f),
                     new Vector3(0f, 0f, 0f),
                     0.05f, 0.4f, 0,
                     "rightForeArm",
                     30, 40);

        // HEAD
        CreateSphere("Hips/Spine/Spine1/Spine2/Neck/Head",
                     new Vector3(0.0f, 0.0676f, 0f),
                     0.12f,                                                 //radius
                     "head",
                     70, 100);
    }

    /// <summary>
    /// Adds a capsule whose pose is given in the bone's local space, with rot in Euler degrees.
    /// axis is Unity's capsule direction index: 0 = X, 1 = Y, 2 = Z.
    /// </summary>
    static void CreateCapsule(string path, Vector3 pos, Vector3 rot, float radius, float height, int axis, string name, int dmg_min, int dmg_max)
    {
        GameObject part;
        CapsuleCollider collider;

        part = new GameObject("BodyPartCollider");
        // Transform.Find returns null when the path matches no child. The part then ends up at the
        // scene root, and the local position below acts as a world position.
        part.transform.parent = s_ParentGO.transform.Find(path);
        part.transform.localPosition = pos;
        part.transform.localEulerAngles = new Vector3(rot.x, rot.y, rot.z);

        collider = part.AddComponent<CapsuleCollider>();
        collider.radius = radius;
        collider.height = height;
        // The height runs along this axis, so the calls that pass 0 lay the capsule along the
        // bone's X axis instead of Y.
        collider.direction = axis;
        // As a trigger, the collider reports overlaps through trigger events but never pushes
        // other rigidbodies.
        collider.isTrigger = true;

        AddPhysLayer(part);
        AddScript(part, name, dmg_min, dmg_max);
    }

    /// <summary>
    /// Box variant: no rotation is applied, so the box stays aligned with the bone's own axes and
    /// size is measured in that bone's local units.
    /// </summary>
    static void CreateBox(string path, Vector3 pos, Vector3 size, string name, int dmg_min, int dmg_max)
    {
        GameObject part;
        BoxCollider collider;

        part = new GameObject("BodyPartCollider");
        part.transform.parent = s_ParentGO.transform.Find(path);
        part.transform.localPosition = pos;

        collider = part.AddComponent<BoxCollider>();
        collider.size = size;
        collider.isTrigger = true;

        AddPhysLayer(part);
        AddScript(part, name, dmg_min, dmg_max);
    }

    /// <summary>
    /// Sphere variant: it takes no rotation because a sphere looks the same from every orientation.
    /// </summary>
    static void CreateSphere(string path, Vector3 pos, float radius, string name, int dmg_min, int dmg_max)
    {
        GameObject part;
        SphereCollider collider;

        part = new GameObject("BodyPartCollider");
        part.transform.parent = s_ParentGO.transform.Find(path);
        part.transform.localPosition = pos;

        collider = part.AddComponent<SphereCollider>();
        collider.radius = radius;
        collider.isTrigger = true;

        AddPhysLayer(part);
        AddScript(part, name, dmg_min, dmg_max);
    }

    /// <summary>
    /// Tags the part through CPhysicalLayers with the body-part flag set.
    /// </summary>
    static void AddPhysLayer(GameObject go)
    {
        CPhysicalLayers layer = go.AddComponent<CPhysicalLayers>();
        layer.m_BodyPart = true;
    }

    /// <summary>
    /// Attaches the per-part script and records the part name on it, for example "head" or
    /// "leftThigh".
    /// </summary>
    static void AddScript(GameObject go, string name, int dmg_min, int dmg_max)
    {
        CBodyPartCollider script = go.AddComponent<CBodyPartCollider>();
        script.m_BodyPartName = name;
    }
}
