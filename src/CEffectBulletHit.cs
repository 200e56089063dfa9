using UnityEngine;

/// <summary>
/// Impact of a bullet on a body or on the level. The particles start when the bullet arrives,
/// after its time of flight, and the object is removed a moment later.
/// </summary>
public class CEffectBulletHit : MonoBehaviour
{
	public enum EHitType
	{
		BODY_HIT,
		LEVEL_HIT,
	}

	private const float c_LifeTime = 1.0f;

	private float m_HitTime;
	private ParticleSystem m_Particles = null;

	public static void CreateBulletHitEffect(Vector3 pos, Vector3 dir, EHitType hitType, float delay)
	{
		GameObject go = new GameObject(hitType == EHitType.BODY_HIT ? "BulletHitBody" : "BulletHitLevel");
		go.transform.position = pos;
		// the particles spray back toward the shooter
		go.transform.rotation = Quaternion.FromToRotation(Vector3.forward, -dir);
		CEffectBulletHit effect = go.AddComponent<CEffectBulletHit>();
		effect.m_HitTime = Time.time + delay;
	}

	void Update()
	{
		if (!m_Particles && Time.time >= m_HitTime)
		{
			m_Particles = gameObject.AddComponent<ParticleSystem>();
			m_Particles.Play();
			gameObject.AddComponent<CDelayedDestroy>().Init(c_LifeTime);
		}
	}
}
