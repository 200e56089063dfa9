using UnityEngine;

/// <summary>
/// Bullet tracer: travels from the muzzle along the shot at the bullet's speed and is removed once
/// it has covered the shot's distance, leaving a level impact when the bullet hit the level.
/// </summary>
public class CShootTrailMoving : MonoBehaviour
{
	private Vector3 m_Origin;
	private Vector3 m_Direction;
	private float m_Distance;
	private float m_Speed;
	private bool m_HitsLevel;
	private float m_Travelled = 0;

	public static void CreateShootTrail(Vector3 origin, Vector3 direction, float distance, float speed, bool hitsLevel)
	{
		GameObject go = new GameObject("ShootTrail");
		go.transform.position = origin;
		CShootTrailMoving trail = go.AddComponent<CShootTrailMoving>();
		trail.m_Origin = origin;
		trail.m_Direction = direction.normalized;
		trail.m_Distance = distance;
		trail.m_Speed = speed;
		trail.m_HitsLevel = hitsLevel;
	}

	void Update()
	{
		m_Travelled = Mathf.Min(m_Travelled + m_Speed * Time.deltaTime, m_Distance);
		transform.position = m_Origin + m_Direction * m_Travelled;

		if (m_Travelled >= m_Distance)
		{
			if (m_HitsLevel)
			{
				CEffectBulletHit.CreateBulletHitEffect(transform.position, m_Direction, CEffectBulletHit.EHitType.LEVEL_HIT, 0);
			}
			Destroy(gameObject);
		}
	}
}
