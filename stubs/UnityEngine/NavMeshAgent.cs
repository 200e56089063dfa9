// Stand-in for the Unity engine's NavMeshAgent: walks straight to its destination at speed each physics step, turning toward where it walks.
namespace UnityEngine
{
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		public float stoppingDistance;

		Vector3 m_Destination;
		bool m_HasPath;
		bool m_Stopped;

		public bool hasPath { get { return m_HasPath; } }
		public float remainingDistance { get { return m_HasPath ? Vector3.Distance(transform.position, m_Destination) : 0f; } }

		public bool SetDestination(Vector3 target)
		{
			m_Destination = target;
			m_HasPath = true;
			m_Stopped = false;
			return true;
		}

		public bool CalculatePath(Vector3 targetPosition, NavMeshPath path)
		{
			path.SetStraight(transform.position, targetPosition);
			return true;
		}

		public void Stop() { m_Stopped = true; }
		public void Resume() { m_Stopped = false; }

		public void ResetPath() { m_HasPath = false; }

		/// One physics step: walk toward the destination, stopping at stoppingDistance; the path ends when the destination is reached.
		internal void Step(float deltaTime)
		{
			if (!m_HasPath || m_Stopped)
				return;
			Transform t = transform;
			Vector3 to = m_Destination - t.position;
			float left = to.magnitude - stoppingDistance;
			if (left <= 0f)
			{
				if (to.magnitude == 0f)
					m_HasPath = false;
				return;
			}
			Vector3 dir = to / to.magnitude;
			float walk = speed * deltaTime;
			if (walk >= left)
			{
				t.position = stoppingDistance > 0f ? t.position + dir * left : m_Destination;
				if (stoppingDistance <= 0f)
					m_HasPath = false;
			}
			else
				t.position += dir * walk;
			Vector3 flat = new Vector3(dir.x, 0f, dir.z);
			if (flat.sqrMagnitude > 1e-8f)
				t.rotation = Quaternion.RotateTowards(t.rotation, Quaternion.LookRotation(flat), 120f * deltaTime);	//< the engine's default angular speed
		}
	}
}
