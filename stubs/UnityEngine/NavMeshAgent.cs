// Stand-in for the Unity engine's NavMeshAgent: walks straight to its destination at speed each physics step, turning toward where it walks.
namespace UnityEngine
{
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		public float angularSpeed = 120f;
		public float acceleration = 8f;
		public float stoppingDistance;
		public bool updateRotation = true;

		Vector3 m_Destination;
		Vector3 m_Velocity;
		bool m_HasPath;
		bool m_Stopped;

		public Vector3 destination { get { return m_Destination; } set { SetDestination(value); } }
		public bool hasPath { get { return m_HasPath; } }
		public bool pathPending { get { return false; } }
		public bool isOnNavMesh { get { return true; } }
		public Vector3 velocity { get { return m_Velocity; } }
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

		public void Stop() { m_Stopped = true; m_Velocity = Vector3.zero; }
		public void Stop(bool stopUpdates) { Stop(); }
		public void Resume() { m_Stopped = false; }

		public void ResetPath() { m_HasPath = false; m_Velocity = Vector3.zero; }

		public bool Warp(Vector3 newPosition)
		{
			transform.position = newPosition;
			ResetPath();
			return true;
		}

		/// One physics step: walk toward the destination, stopping at stoppingDistance; the path ends when the destination is reached.
		internal void Step(float deltaTime)
		{
			if (!m_HasPath || m_Stopped)
			{
				m_Velocity = Vector3.zero;
				return;
			}
			Transform t = transform;
			Vector3 to = m_Destination - t.position;
			float left = to.magnitude - stoppingDistance;
			if (left <= 0f)
			{
				m_Velocity = Vector3.zero;
				if (to.magnitude == 0f)
					m_HasPath = false;
				return;
			}
			Vector3 dir = to / to.magnitude;
			float walk = speed * deltaTime;
			if (walk >= left)
			{
				t.position = stoppingDistance > 0f ? t.position + dir * left : m_Destination;
				m_Velocity = Vector3.zero;
				if (stoppingDistance <= 0f)
					m_HasPath = false;
			}
			else
			{
				t.position += dir * walk;
				m_Velocity = dir * speed;
			}
			Vector3 flat = new Vector3(dir.x, 0f, dir.z);
			if (updateRotation && flat.sqrMagnitude > 1e-8f)
				t.rotation = Quaternion.RotateTowards(t.rotation, Quaternion.LookRotation(flat), angularSpeed * deltaTime);
		}
	}
}
