// Stand-in for the Unity engine's Rigidbody, ForceMode and RigidbodyConstraints: a body that Physics.Step moves.
namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	[System.Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezePosition = 14,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezeRotation = 112, FreezeAll = 126
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float mass = 1f;
		public float drag;
		public float angularDrag = 0.05f;
		public bool useGravity = true;
		public bool isKinematic;
		public bool detectCollisions = true;
		public RigidbodyConstraints constraints;

		// accelerations and velocity changes from AddForce/AddTorque, applied at the next physics step
		internal Vector3 m_PendingAccel, m_PendingVelocity, m_PendingAngularAccel, m_PendingAngular;

		public bool freezeRotation
		{
			get { return (constraints & RigidbodyConstraints.FreezeRotation) == RigidbodyConstraints.FreezeRotation; }
			set
			{
				if (value) constraints |= RigidbodyConstraints.FreezeRotation;
				else constraints &= ~RigidbodyConstraints.FreezeRotation;
			}
		}

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

		public void MovePosition(Vector3 position) { transform.position = position; }
		public void MoveRotation(Quaternion rot) { transform.rotation = rot; }

		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (mode == ForceMode.Force || mode == ForceMode.Acceleration)
				m_PendingAccel += mode == ForceMode.Force ? force / mass : force;
			else
				m_PendingVelocity += mode == ForceMode.Impulse ? force / mass : force;
		}
		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z), ForceMode.Force); }
		public void AddTorque(Vector3 torque, ForceMode mode)
		{
			if (mode == ForceMode.Force || mode == ForceMode.Acceleration)
				m_PendingAngularAccel += mode == ForceMode.Force ? torque / mass : torque;
			else
				m_PendingAngular += mode == ForceMode.Impulse ? torque / mass : torque;
		}
		public void AddTorque(Vector3 torque) { AddTorque(torque, ForceMode.Force); }

	}
}
