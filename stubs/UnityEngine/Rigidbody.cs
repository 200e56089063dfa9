// Stand-in for the Unity engine's Rigidbody: a body that Physics.Step moves.
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float drag;
		public bool useGravity = true;
		public bool isKinematic;
	}
}
