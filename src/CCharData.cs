using UnityEngine;

/// <summary>
/// A character's numbers: action points, hit points, how far it walks for 1 and for 2 AP, the
/// death countdown, the weapon (or weapon group) it carries and the remote mine it laid.
/// </summary>
public class CCharData : MonoBehaviour
{
	public int m_MaxAP = 2;
	public float m_MaxHP = 100.0f;
	public float m_NearMaxWalkDist = 6.0f;		// walked for 1 AP
	public float m_FarMaxWalkDist = 12.0f;		// walked for 2 AP
	public string m_Weapon = string.Empty;		// EWeaponList member name
	public string m_WeaponGroup = string.Empty;	// EWeaponGroup member name, used when no weapon is set

	private int m_CurrAP;
	private float m_HP;
	private int m_TurnsBeforeDies = -1;
	private CMine m_RemoteMine;

	void Awake()
	{
		m_CurrAP = m_MaxAP;
		m_HP = m_MaxHP;
	}

	/// <summary>
	/// Whether any operator in the normal state still has AP this turn.
	/// </summary>
	public static bool HasAnyOperatorSpareAP()
	{
		return CCharacterManager.GetNextActiveOperatorIdx(true, true) != -1;
	}

	#region AP
	public int GetCurrAP()
	{
		return m_CurrAP;
	}

	public void SetAP(int ap)
	{
		m_CurrAP = Mathf.Clamp(ap, 0, m_MaxAP);
	}

	public void UseAP(int ap)
	{
		if (!CLevelInit.InifiniteAPEnabled())
			SetAP(m_CurrAP - ap);
	}

	/// <summary>
	/// Full AP for a character in the normal state; none for the sleeping, dying and dead.
	/// </summary>
	public void ResetAP()
	{
		CCharacter ch = GetComponent<CCharacter>();
		m_CurrAP = (!ch || ch.GetCurrState() == ECharStates.NORMAL) ? m_MaxAP : 0;
	}
	#endregion

	#region HP
	public float GetHP()
	{
		return m_HP;
	}

	public float GetMaxHP()
	{
		return m_MaxHP;
	}

	public void SetHP(float hp)
	{
		m_HP = Mathf.Min(hp, m_MaxHP);
	}
	#endregion

	#region walking
	public float GetNearMaxWalkDist()
	{
		return m_NearMaxWalkDist;
	}

	public float GetFarMaxWalkDist()
	{
		return m_FarMaxWalkDist;
	}
	#endregion

	#region dying
	/// <summary>
	/// -1 while the character is not dying.
	/// </summary>
	public int GetTurnsBeforeDies()
	{
		return m_TurnsBeforeDies;
	}

	public void SetTurnsBeforeDies(int turns)
	{
		m_TurnsBeforeDies = turns;
	}
	#endregion

	#region weapon
	public string GetWeapon()
	{
		return m_Weapon;
	}

	public void SetWeapon(string weapon)
	{
		m_Weapon = weapon;
	}

	public string GetWeaponGroup()
	{
		return m_WeaponGroup;
	}

	public void SetWeaponGroup(string group)
	{
		m_WeaponGroup = group;
	}
	#endregion

	#region remote mine
	public void StoreRemoteMine(CMine mine)
	{
		m_RemoteMine = mine;
	}

	/// <summary>
	/// Null when none was laid or it has gone off.
	/// </summary>
	public CMine GetRemoteMine()
	{
		return m_RemoteMine ? m_RemoteMine : null;
	}
	#endregion
}
