// Stand-in for the Unity engine's CapsuleCollider: treated as its bounding box (height along direction 0=X 1=Y 2=Z, 2*radius across).
namespace UnityEngine
{
	public class CapsuleCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public float height = 2f;
		public int direction = 1;

		internal override PhysicsShape GetShape()
		{
			float d = 2f * radius;
			Vector3 size = new Vector3(d, d, d);
			size[direction] = Mathf.Max(height, d);
			return PhysicsShape.Box(WorldPoint(center), transform.rotation, Vector3.Scale(AbsScale(), size) * 0.5f);
		}
	}
}
