// Stand-in for the Unity engine's SphereCollider: a sphere of radius around the object, scaled by the largest lossy scale axis.
namespace UnityEngine
{
	public class SphereCollider : Collider
	{
		public float radius = 0.5f;

		internal override PhysicsShape GetShape()
		{
			Vector3 s = AbsScale();
			return PhysicsShape.Sphere(WorldPoint(Vector3.zero), radius * Mathf.Max(s.x, s.y, s.z));
		}
	}
}
