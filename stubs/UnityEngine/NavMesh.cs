// Stand-in for the Unity engine's NavMesh, NavMeshHit, NavMeshPath and NavMeshPathStatus: the whole ground is walkable and a path is a straight line.
namespace UnityEngine
{
	public enum NavMeshPathStatus { PathComplete = 0, PathInvalid = 2 }

	public struct NavMeshHit
	{
		public Vector3 position { get; set; }
	}

	public sealed class NavMeshPath
	{
		Vector3[] m_Corners = new Vector3[0];

		public Vector3[] corners { get { return (Vector3[])m_Corners.Clone(); } }
		public NavMeshPathStatus status { get; internal set; }

		public NavMeshPath() { status = NavMeshPathStatus.PathInvalid; }

		internal void SetStraight(Vector3 from, Vector3 to)
		{
			m_Corners = new Vector3[] { from, to };
			status = NavMeshPathStatus.PathComplete;
		}

	}

	public static class NavMesh
	{
		public const int AllAreas = -1;

		/// Every point is on the walkable ground, so the nearest navigation point is the point itself.
		public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int allowedMask)
		{
			hit = new NavMeshHit();
			hit.position = sourcePosition;
			return true;
		}

		public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int passableMask, NavMeshPath path)
		{
			path.SetStraight(sourcePosition, targetPosition);
			return true;
		}
	}
}
