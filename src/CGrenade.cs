///////////////////////////////////////////////////////////////////////////////
// CGrenade
// Component of grenade projectiles for frag grenades, 
// flashbangs, and smoke grenades.
//////////////////////////////////////////////////////////////////////////////
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Projectile for frag, flashbang and smoke grenades. It flies kinematically on a computed arc,
/// switches to physics at the apex, and explodes a fixed delay after its first collision.
/// </summary>
public class CGrenade : MonoBehaviour 
{	
	//////////////////////////////////////////////////////////////////////////
	// Enums, consts
	
	public enum EGrenadeTypes
	{
		FRAG_GRENADE,
		FLASHBANG,
		SMOKE_GRENADE,
	}
	
	/// <summary>
	/// The countdown starts at the first collision, not at the throw, so a long throw never bursts
	/// in mid-air.
	/// </summary>
	const float c_ExplosionTime = 1.5f;		//< Explosion seconds after impact.
	const float c_AngularVelocityX = 720;
	const float c_AngularVelocityY = 360;
	const float c_GrenadeBasicMinThrowDist = 2.5f;	//< minimum allowed distance to throw the grenade (meters)
	const float c_GrenadeBasicMaxThrowDist = 12.0f;	//< maximum allowed distance to throw a grenade, without character bonus, meters.
	
	//////////////////////////////////////////////////////////////////////////
	// Member vars
	int m_GrenadeType;
	Vector3 m_StartPosition;	//< starting point of trajectory (thrower)
	Vector3 m_StartVelocity;	//< starting velocity applied to trajectory
	float m_ThrowTime;			//< point in time when grenade was thrown
	bool m_ExplosionCountDown;
	float m_ExplosionStartTime;	//< seconds since impact
    GameObject m_TrailGO = null;

	
	#region MonoBehaviour implementation
	void Update()
	{
		// if moving as projectile
		if (rigidbody.isKinematic)
		{
			// The arc is recomputed from the throw time each frame instead of being integrated, so
			// a frame-rate hitch cannot make the grenade drift off its path.
			float timeFromThrow = Time.time - m_ThrowTime;
			
			// hand over to physics once the grenade starts falling
			Vector3 vel = m_StartVelocity + 10*Vector3.down * timeFromThrow;
			// This check uses a fixed 10 m/s² while the position below uses Physics.gravity, so
			// the hand-over point shifts if the project gravity changes.
			if(vel.y < 0) {
				// After the apex, physics takes over so the grenade can bounce and collide. The
				// current velocity is carried over so the motion stays continuous.
				rigidbody.isKinematic = false;
				rigidbody.velocity = vel;
			}
			else {
				transform.position = m_StartPosition
					+ m_StartVelocity * timeFromThrow
					+ 0.5f * Physics.gravity * (timeFromThrow * timeFromThrow); //< 1/2 * at^2
			}
		}
		
		// while waiting for explosion
		if (m_ExplosionCountDown)
		{
			// Explode destroys the object, so this fires at most once per grenade.
			if (Time.time - m_ExplosionStartTime >= c_ExplosionTime)
			{
				Explode();
			}
		}
		
		// fade-in the part of the trail
		gameObject.renderer.material.color = new Color(1,1,1,
				gameObject.renderer.material.color.a + Time.deltaTime*1.0f);
	}
	
	/// <summary>
	/// Spawns the effect for the type, applies area damage where it applies, then removes the
	/// grenade and asks the turn manager to check whether the turn has ended.
	/// </summary>
	void Explode()
	{
		// show corresponding explosion/smoke particle
		switch (m_GrenadeType)
		{
		case (int)EGrenadeTypes.FRAG_GRENADE:
		{
			// The frag grenade reuses the mine's explosion object name and effect.
			GameObject go = new GameObject("ProximityMineExplosion");
			go.AddComponent<CEffectExplosion>();
			go.transform.position = transform.position;
			// apply AoE damage
			// y cast-position is raised up, hurting the floor between feet,
			// so grenade will always harm e.g. a guy in the trigger
			CAreaDamage.SimulateExplosion(
					transform.position+Vector3.up*0.35f, //< y value raised up!
					CAreaDamage.EExplosionType.FRAG_GRENADE);
			// send message to characters
			CCharacterManager.NotifyCharactersAboutExplosion(ECharType.TERRORIST, transform.position);
			break;
		}
		case (int)EGrenadeTypes.FLASHBANG:
		{
			// The flashbang and smoke grenade effects are lifted 1 m so the particles start at
			// about chest height rather than inside the floor.
			GameObject go = (GameObject)GameObject.Instantiate(
					Resources.Load("Prefabs/Particles/Flashbang"));
			// raise pos
			go.transform.position = transform.position + Vector3.up*1.0f;
			// apply AoE damage
			CAreaDamage.SimulateExplosion(
					transform.position,
					CAreaDamage.EExplosionType.FLASHBANG);
			// send message to characters
			CCharacterManager.NotifyCharactersAboutExplosion(ECharType.TERRORIST, transform.position);
			break;
		}
		// Smoke deals no damage and alerts nobody, so its position stays hidden from the enemy.
		case (int)EGrenadeTypes.SMOKE_GRENADE:
		{
			GameObject go = (GameObject)GameObject.Instantiate(
					Resources.Load("Prefabs/Particles/SmokeGrenade"));
			// raise pos
			go.transform.position = transform.position + Vector3.up*1.0f;
			// can't send "compromised" message to terrorists... they wont know where you are
			
			break;
		}
		}
		// remove grenade
		Destroy( gameObject );
		// force a turn check; this prevents AI thinking still gets done after we have "used up" our turn by throwing a grenade
		CTurnManager.CheckForTurnAutoEnd(1f);
	}
	
	/// <summary>
	/// Any collision, floor or wall, arms the fuse. The drag of 2 makes the grenade settle quickly
	/// instead of rolling far.
	/// </summary>
	void OnCollisionEnter(Collision collision)
	{
		// stop
		rigidbody.drag = 2;
		// Only the first collision starts the timer. Later bounces must not reset it, or the
		// grenade could keep bouncing without ever exploding.
		if (!m_ExplosionCountDown)
		{
			m_ExplosionCountDown = true;
			m_ExplosionStartTime = Time.time;
		}
	}
	#endregion
	
	#region public interface
	/// <summary>
	/// initiate the grenade's moving to a target
	/// </summary>
	/// <param name="target">
	/// A <see cref="GameObject"/>
	/// </param>
	/// <param name="grenadeType">
	/// A <see cref="System.Int32"/>
	/// </param>
	public void Throw(GameObject target, int grenadeType)
	{
		Throw(target.transform.position, grenadeType);
	}
	
	/// <summary>
	/// The rigidbody must be kinematic here. Update treats isKinematic as "still on the scripted
	/// arc".
	/// </summary>
	public void Throw(Vector3 targetPos, int grenadeType)
	{
		m_GrenadeType = grenadeType;
		m_StartPosition = transform.position;
		
		// computes the needed speed to reach the target position
		CGrenadeTrajectory trajectory = CGrenadeTrajectory.GetInstance();
		// The shared trajectory helper returns the launch velocity that passes through targetPos
		// under gravity.
		trajectory.Compute(m_StartPosition, targetPos);
		m_StartVelocity = trajectory.GetStartVelocity();

		// does not fall down, just glide to the target
		rigidbody.isKinematic = true;		
		
		m_ThrowTime = Time.time;
		
		// turn grenade invisible, so smokeparticles can appear invisible as well
		gameObject.renderer.material.color = new Color(1,1,1,0);
	}
	#endregion

    #region trail anim
    public void SetTrailGO(GameObject trail_go)
    {
        m_TrailGO = trail_go;
        // The trail is hidden for 0.25 s so it does not streak from the thrower's hand toward the
        // spawn point.
        m_TrailGO.renderer.enabled = false;
        StartCoroutine(EnableTrail());
    }

    IEnumerator EnableTrail()
    {
        yield return new WaitForSeconds(0.25f);
        m_TrailGO.renderer.enabled = true;
    }
    #endregion
    
    #region character effects
    /// <summary>
    /// Characters within 4 m are told to take cover, and that order may interrupt whatever they are
    /// doing.
    /// </summary>
    void MakeNearCharsCover()
    {
        CCharacter[] allChars = (CCharacter[])FindObjectsOfType(typeof(CCharacter));
        TCharAction action;
        action = new TCharAction();
        action.Action = ECharActions.COVERING_FROM_GRENADE;
        action.CanInterruptCurrAction = true;
        foreach (CCharacter character in allChars)
        {
            float dist = Vector3.Distance(character.gameObject.transform.position, this.gameObject.transform.position);
            if (dist < 4.0f)
            {
                character.GetActionManagerComponent().InitAction(action);
            }
        }
    }
    #endregion

    #region statics
    /// <summary>
    /// Returns the basic minimum distance the grenade can be thrown, in meters.
    /// </summary>
    public static float GetBasicMinThrowDistance(CCharacter chr = null)
    {
        // The character argument is ignored, so the minimum distance is always 2.5 m.
        return c_GrenadeBasicMinThrowDist;
    } 
	
	/// <summary>
    /// Returns the basic maximum distance the grenade can be thrown, in meters.
    /// If character is given, his skills are applied to increase maximum
    /// throwing distance.
    /// </summary>
    public static float GetBasicMaxThrowDistance(CCharacter chr = null)
    {
		// With no character, the range is the plain 12 m. Otherwise the grenade-skill bonus is
		// added, for example 12 + 3 = 15 m for a bonus of 3.
		float add_dist = 0;
		if (chr)
		{
			add_dist = CCharSkills.GetGrenadeSkillDistanceAdd(chr.GetSkillComponent().GetCharSkill(CCharSkills.ECharSkills.GRENADE));
		}
        return c_GrenadeBasicMaxThrowDist + add_dist;
    } 
    #endregion
}
