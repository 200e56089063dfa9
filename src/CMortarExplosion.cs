/*
 * Runs turn-based mortar strikes over spots placed in the scene. Each spot adds itself to a shared
 * static list in Awake, and once mortar fire is enabled EvaluateMortarExplosions counts down the
 * active spots and then activates new ones, preferring spots near the characters. An active spot
 * shows its particle emission, and when its turn countdown reaches zero it deals area damage and
 * spawns an explosion effect. A shared active count links activation and explosion;
 * ResetStaticVars clears the list, the count and the enabled flag, but not the min and max bounds.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class CMortarExplosion : MonoBehaviour
{   
    /// <summary>
    /// Excludes the spot from random activation and keeps Explode from decrementing the shared
    /// active count.
    /// </summary>
    public bool m_KeepDisabled;
	public bool m_Active = false;
	public int m_TurnsTillExplodes = 2;
	/// <summary>
	/// Starts high so a fresh spot passes the more-than-two-turns idle check on its first
	/// evaluation.
	/// </summary>
	public int m_TurnsSinceActive = 99;
	
    public Transform m_Transform;

    public ParticleSystem m_ParticleSystem;

    #region SSSSSSSSSSSSSSSSSSSSSSSSSSSSSSSSSSSSSSSSSSSSSSSSSSSSSSSSSSSSSSSSSSSSS
    public static bool s_MortarExplosionsActive = false;

	private static List<CMortarExplosion> s_ExplosionsList = new List<CMortarExplosion>();
    
	private static int s_CurrentlyActiveCount = 0;

	private static int s_MaxTurnsTillExplodes = 2;
	private static int s_MinTurnsTillExplodes = 1;
	private static int s_MinActive = 2;
	private static int s_MaxActive = 3;

    public static void ResetStaticVars()
    {
        s_ExplosionsList.Clear();
        s_CurrentlyActiveCount = 0;
        s_MortarExplosionsActive = false;
    }

    public static void EvaluateMortarExplosions()
    {
		if (!s_MortarExplosionsActive)
		{
			return;
		}
		
        // Spots that explode in this call free their slots before new spots are chosen, and spots
        // activated in this call are not counted down until the next call.
        if (s_ExplosionsList.Count > 0)
        {
            CountdownActive();
            ActivateSpots();
        }
    }
    
    public static void ActivateSpots()
    {
        Dictionary<CMortarExplosion, float> spots = new Dictionary<CMortarExplosion, float>();

		// get potetional candidates for activation
        foreach (CMortarExplosion spot in s_ExplosionsList)
        {
            // A spot that has exploded has its idle counter at 0, so it becomes a candidate again
            // three evaluations later, when the counter reaches 3.
            if (!spot.m_Active && spot.m_TurnsSinceActive > 2 && !spot.m_KeepDisabled)
            {
                float closestPlayerSpotterDist = float.PositiveInfinity;

                // Takes the squared distance to the nearest of character indexes 0 to 3; squaring
                // keeps the ordering and skips the square root.
                for (int i = 0; i < 4; ++i)
                {
                    float toChar = (CCharacterManager.GetCharForIdx(i).transform.position - spot.m_Transform.position).sqrMagnitude;
                    if (toChar < closestPlayerSpotterDist)
                    {
                        closestPlayerSpotterDist = toChar;
                    }
                }

                spots.Add(spot, closestPlayerSpotterDist);
            }
        } 
			
		// list of spots ordered by closeness to Player (I guess they are always the ones who call in a bombardment)
		List<KeyValuePair<CMortarExplosion, float>> sortedSpotsList = spots.ToList();
        sortedSpotsList.Sort((firstPair, nextPair) =>  firstPair.Value.CompareTo(nextPair.Value));
		
        // Random.Range with ints excludes the upper bound, hence the +1, so bounds of 2 and 3 give
        // a target of 2 or 3. With a target of 3 and 1 spot already active, 2 spots are added; if
        // more are needed than there are candidates, none are added.
        int numToActivate = Random.Range(s_MinActive, s_MaxActive+1);
        int numActiveIsSoFar = s_CurrentlyActiveCount;
        int nToToActivate = numToActivate-numActiveIsSoFar;

        if (nToToActivate <= 0 || nToToActivate > sortedSpotsList.Count)
        {
            return;
        }
		
        // consider the 3 spots closest to the player, select one of them
        int iters = 0;
        for (int j = 0; j < nToToActivate; j++)
        {
			iters++;
			CMortarExplosion element;
            // The first pick comes from the closest three candidates, or fewer if fewer exist;
            // later picks come from all candidates.
            if (j == 0)
            {
                element = sortedSpotsList[Random.Range(0, Mathf.Min(3, sortedSpotsList.Count))].Key;	// create at one of the closest 3 to char
            }
            else
            {
                element = sortedSpotsList[Random.Range(0, sortedSpotsList.Count)].Key; //< create at random location
            }
            
            // If the pick was already activated earlier in this loop, the step is undone and a new
            // pick is made; iters caps these retries at about 100.
            if (element.m_Active)
            {
                j--;
            }
            else
            {
                element.Init();
            }
            if (iters > 100)
            {
                break;
            }
        }
    }
    
    #endregion
    private static void CountdownActive()
    {
        foreach (CMortarExplosion spot in s_ExplosionsList)
        {
            if (spot.m_Active)
            {
                spot.DecreaseCountdown();
            }
            else
            {
                spot.m_TurnsSinceActive++;
            }
        }
    }
    
    #region MonoBehaviour
    void Awake()
    {
        if (m_ParticleSystem)
        {
            m_ParticleSystem.enableEmission = false;
        }
		
		m_Transform = transform;
		
		if (!s_ExplosionsList.Contains(this))
		{
			s_ExplosionsList.Add(this);
		}
		
		m_Transform.position = m_Transform.position + Vector3.up*0.025f;
		
        // get the particle system. it's easier to find the "Particle" child gameobject with the particle system rather then search the whole hierarchy.
        if (!m_ParticleSystem)
        {
            Transform tr = transform.Find("Particle");
            if (tr)
            {
                m_ParticleSystem = tr.GetComponent<ParticleSystem>();
                if (m_ParticleSystem)
                {
                    m_ParticleSystem.enableEmission = false;
                }
            }
        }
    }

	#endregion
    
    /// <summary>
    /// A spot without a particle system is never activated, but ActivateSpots still counts the
    /// attempt toward its quota.
    /// </summary>
    private void Init()
    {
        if (m_ParticleSystem)
        {
            m_ParticleSystem.enableEmission = true;
        }
        else
        {
            return;
        }
            
        m_Active = true;

        // Inclusive bounds of 1 and 2 turns; a countdown of 2 explodes on the second evaluation
        // after activation.
        m_TurnsTillExplodes = Random.Range(s_MinTurnsTillExplodes, s_MaxTurnsTillExplodes+1);
        s_CurrentlyActiveCount++;
    }

    
    private bool DecreaseCountdown()
    {
        // The reset leaves the idle counter at 0 when the spot explodes, which starts its
        // cooldown.
        m_TurnsSinceActive = 0;
        m_TurnsTillExplodes--;
        if (m_TurnsTillExplodes == 0)
        {
            Explode();
            return true;
        }
        return false;
    }

    /// <summary>
    /// noDamage keeps the visual effect and the count bookkeeping but skips the area damage.
    /// </summary>
    public void Explode(bool noDamage = false)
    {
        m_Active = false;

        if (m_ParticleSystem)
        {
            m_ParticleSystem.enableEmission = false;
        }

        if (!m_KeepDisabled)
        {
            s_CurrentlyActiveCount--;
        }
		
		if (!noDamage)
		{
        // apply damage
		CAreaDamage.SimulateExplosion(gameObject.transform.position,
                CAreaDamage.EExplosionType.MORTAR_SHELL);
		}
		
		
        GameObject go = new GameObject("MortarShellExplosion");
        go.AddComponent<CEffectExplosion>();
        go.transform.position = transform.position;
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = new Color(0.3f, 0.7f, 0.49f, 0.5f);
        Gizmos.DrawSphere(transform.position, 2f);
    }

    private void OnDrawGizmos()
    {
        if (m_Active)
        {
            Gizmos.color = Color.red;
            Gizmos.DrawSphere(transform.position, 2f);
        }
    }
	
	#region Statics
	public static bool IsMortarFireActive()
	{
		return s_MortarExplosionsActive;
	}
	
	/// <summary>
	/// Passing -1 for min or max leaves that bound unchanged, and any bound that is set stays in
	/// the statics afterwards. instaCreate runs an evaluation immediately, which also counts down
	/// the spots already active.
	/// </summary>
	public static void EnableMortarFire(bool enabled, bool instaCreate = false, int min = -1, int max = -1)
	{
		if (min != -1)
		{
			s_MinActive = min;
		}
		if (max != -1)
		{
			s_MaxActive = max;
		}
		s_MortarExplosionsActive = enabled;
		if (instaCreate)
		{
			CMortarExplosion.EvaluateMortarExplosions();
		}
	}
    #endregion

    #region Save game
    /// <summary>
    /// Restores every spot whose GameObject name matches; an active one also turns mortar fire on
    /// and adds to the shared active count.
    /// </summary>
    public static void SetFromSave(string name, bool isActive, bool keepDisabled, int turnsTillExpl,
        int turnsSinceActive )
    {
        foreach (CMortarExplosion mortarExpl in s_ExplosionsList)
        {
            if (mortarExpl.name == name)
            {
                if (isActive)
                {
                    EnableMortarFire(true);
                    s_CurrentlyActiveCount++;
                }
                
                mortarExpl.m_Active = isActive;
                if (mortarExpl.m_ParticleSystem)
                {
                    mortarExpl.m_ParticleSystem.enableEmission = isActive;
                }

                mortarExpl.m_KeepDisabled = keepDisabled;
                mortarExpl.m_TurnsTillExplodes = turnsTillExpl;
                mortarExpl.m_TurnsSinceActive = turnsSinceActive;
            }
        }
    }
    #endregion
}
