// Stand-in for the Unity engine's Collision: what OnCollisionEnter receives.
namespace UnityEngine
{
	public class Collision
	{
	}
}
