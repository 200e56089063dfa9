// Stand-in for the Unity engine's BoxCollider: a box of size around center, turned and scaled with its transform.
namespace UnityEngine
{
	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		internal override PhysicsShape GetShape()
		{
			return PhysicsShape.Box(WorldPoint(center), transform.rotation, Vector3.Scale(AbsScale(), size) * 0.5f);
		}
	}
}
