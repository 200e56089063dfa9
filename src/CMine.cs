using UnityEngine;
using System.Collections;

/// <summary>
/// Mine dropped in front of a character. A proximity mine detonates when a character enters its
/// trigger; a remote mine waits for a Detonate call.
/// </summary>
public class CMine : MonoBehaviour
{
    #region Variables
    /// <summary>
    /// Whether the mine ignores friendlies.
    /// </summary>
    private bool m_IgnoreFriendlies = false;

    /// <summary>
    /// The mine arms after a short delay.
    /// </summary>
    private bool m_IsActive = false;

    /// <summary>
    /// Game object for explosion. Assigned when mine is triggered.
    /// </summary>
    private GameObject m_Explosion = null;

    /// <summary>
    /// The mine's type.
    /// </summary>
    public EMineType m_MineType = new EMineType();

    /// <summary>
    /// Character who dropped the mine, if remote.
    /// </summary>
    public CCharacter m_CharWithRemote = null;

    /// <summary>
    /// Char type of the char which laid the mine, so mine will ignote friendlies.
    /// </summary>
    public ECharType m_LaidByCharType;

    /// <summary>
    /// Extension of the explosion damage radius.
    /// </summary>
    public float m_DmgRadiusExtenstion;
    #endregion
    #region MonoBehaviour implementation
	IEnumerator Start ()
	{
		// The 1 s arming delay keeps the mine from blowing up under the character who just laid
		// it.
		yield return new WaitForSeconds(1.0f);
		m_IsActive = true;
	}
    
	public static void DropMine(CCharacter chr, bool is_remote, float dmgRadiusExt = 0)
	{
		GameObject mine_go = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Props/ProximityMine"));
        mine_go.name = "ProximityMine";

		// add script
		CMine mine = mine_go.AddComponent<CMine>();

		// The mine is placed 0.85 m ahead of the character, facing the same way.
		mine_go.transform.position = chr.gameObject.transform.position + chr.gameObject.transform.forward * 0.85f;
		mine_go.transform.rotation = chr.gameObject.transform.rotation;
		mine.m_LaidByCharType = chr.GetCharType();
        mine.m_DmgRadiusExtenstion = dmgRadiusExt;
		
		if (is_remote)
		{
			mine.m_MineType = EMineType.REMOTELY_CONTROLED_MINE;
			mine.m_CharWithRemote = chr;
			// The layer keeps a reference to the mine so it can later call Detonate remotely.
			chr.GetCharDataComponent().StoreRemoteMine(mine);
		}
	}
	
	void OnTriggerEnter(Collider other)
	{
		if (!m_IsActive)
		{
			return;
		}
		
		// Any collider whose tag contains "Character" must also carry a CCharacter, or the next
		// check throws.
		if (!other.gameObject.tag.Contains("Character"))
		{
			return;
		}
		
		if (m_LaidByCharType == other.GetComponent<CCharacter>().GetCharType() && m_IgnoreFriendlies)
		{
			return;
		}
		
		// Remote mines ignore the trigger completely.
		if ((int)m_MineType == (int)EMineType.PROXIMIY_MINE)
		{
			// goes off once, however many colliders enter before it does
			m_IsActive = false;
			StartCoroutine(OnTriggerEnteredDelayed(other));
		}
	}
	
	IEnumerator OnTriggerEnteredDelayed(Collider other)
	{
		// need to wait a short interval, so the player movement trigger gets called as well
		yield return new WaitForFixedUpdate();
		Detonate();
	}
    #endregion
    #region Public
    public void Detonate()
    {
	    CAreaDamage.SimulateExplosion(this.gameObject.transform.position,
                CAreaDamage.EExplosionType.FRAG_GRENADE, m_DmgRadiusExtenstion);

        m_Explosion = new GameObject("ProximityMineExplosion");
        m_Explosion.AddComponent<CEffectExplosion>();
        m_Explosion.transform.position = this.transform.position;

        // The explosion effect lives on a separate object, so it survives the mine being
        // destroyed.
        GameObject.Destroy(this.gameObject);
    }
    #endregion
}
