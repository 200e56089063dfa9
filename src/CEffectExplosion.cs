using UnityEngine;

/// <summary>
/// Explosion effect added to an empty object placed where a grenade, mine or mortar shell went
/// off: a burst of particles at that spot, then the object is removed.
/// </summary>
public class CEffectExplosion : MonoBehaviour
{
	private const float c_LifeTime = 3.0f;

	// Start, not Awake: the callers set the position after adding the component.
	void Start()
	{
		gameObject.AddComponent<ParticleSystem>().Play();
		gameObject.AddComponent<CDelayedDestroy>().Init(c_LifeTime);
	}
}
