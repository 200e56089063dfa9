// Stand-in for the Unity engine's Collider: the base of the sphere, box and capsule colliders that physics queries test.
namespace UnityEngine
{
	public abstract class Collider : Component
	{
		bool m_Enabled = true;
		bool m_IsTrigger;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }

		/// The rigidbody on this object or the nearest parent.
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody rb = t.gameObject.GetComponent<Rigidbody>();
					if (rb != null)
						return rb;
				}
				return null;
			}
		}

		/// The collider's solid in world space, from the transform's position, rotation and lossy scale.
		internal abstract PhysicsShape GetShape();

		internal Vector3 WorldPoint(Vector3 local)
		{
			Transform t = transform;
			return t.position + t.rotation * Vector3.Scale(t.lossyScale, local);
		}

		internal Vector3 AbsScale()
		{
			Vector3 s = transform.lossyScale;
			return new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
		}
	}
}
