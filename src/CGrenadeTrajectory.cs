using UnityEngine;

/// <summary>
/// Ballistic arc of a thrown grenade: the launch velocity that carries it from a start point to a
/// target under Physics.gravity. One shared instance; Compute overwrites its result.
/// </summary>
public class CGrenadeTrajectory
{
	private static CGrenadeTrajectory s_Instance = null;

	private Vector3 m_StartVelocity;

	private CGrenadeTrajectory() { }

	public static CGrenadeTrajectory GetInstance()
	{
		if (s_Instance == null)
		{
			s_Instance = new CGrenadeTrajectory();
		}
		return s_Instance;
	}

	/// <summary>
	/// The flight time is the one of a 45 degree throw over the horizontal distance (kept at least
	/// that of a 1 m drop when the target lies high); the velocity then follows from
	/// target = start + v*t + g*t*t/2.
	/// </summary>
	public void Compute(Vector3 start, Vector3 target)
	{
		Vector3 delta = target - start;
		float gravity = Physics.gravity.magnitude;
		float horizDist = new Vector3(delta.x, 0, delta.z).magnitude;

		float flightTime = Mathf.Sqrt(2.0f * Mathf.Max(horizDist - delta.y, 1.0f) / gravity);
		m_StartVelocity = (delta - 0.5f * Physics.gravity * flightTime * flightTime) / flightTime;
	}

	public Vector3 GetStartVelocity()
	{
		return m_StartVelocity;
	}
}
