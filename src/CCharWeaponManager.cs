using UnityEngine;

/// <summary>
/// The character's weapon: built from the weapon that CCharData stores (or one drawn from its
/// weapon group) out of CWeaponList's prefab, with the stats its CWeaponData carries, the ammo,
/// silencer and upgrade bonus.
/// </summary>
public class CCharWeaponManager : MonoBehaviour
{
	public float m_WeaponBonusHitProb = 0.0f;	// weapon upgrades

	private EWeaponList m_WeaponListEntry;
	private EWeaponType m_WeaponType = EWeaponType.NONE;
	private GameObject m_WeaponGO;
	private CWeaponData m_WeaponData;
	private int m_AmmoCount;
	private int m_MaxAmmo = 5;
	private bool m_Silencer = false;
	private bool m_Equipped = false;

	void Start()
	{
		if (!m_Equipped)
			EquipStoredWeapon();
	}

	/// <summary>
	/// Replaces the weapon in hand by the stored one, with a full magazine.
	/// </summary>
	public void EquipStoredWeapon()
	{
		CCharData charData = GetComponent<CCharData>();
		if (!System.Enum.TryParse(charData.GetWeapon(), out m_WeaponListEntry))
		{
			EWeaponGroup group;
			System.Enum.TryParse(charData.GetWeaponGroup(), out group);
			m_WeaponListEntry = CWeaponList.GetRandWeaponFromWeaponGroup(group);
			charData.SetWeapon(m_WeaponListEntry.ToString());
		}

		if (m_WeaponGO)
			Destroy(m_WeaponGO);
		m_WeaponGO = null;
		m_WeaponData = null;
		m_WeaponType = CWeaponList.GetWeaponTypeForListEntry(m_WeaponListEntry);

		Object prefab = Resources.Load(CWeaponList.GetWeaponResPath(m_WeaponListEntry));
		if (prefab)
		{
			m_WeaponGO = Instantiate(prefab) as GameObject;
			Transform hand = FindDeep(transform, "RightHand");
			m_WeaponGO.transform.parent = hand ? hand : transform;
			m_WeaponData = m_WeaponGO.GetComponent<CWeaponData>();
			if (m_WeaponData)
			{
				m_WeaponGO.transform.localPosition = m_WeaponData.GetLocalPosDelta();
				m_WeaponGO.transform.localEulerAngles = m_WeaponData.GetLocalRotDelta();
				m_WeaponType = m_WeaponData.GetWeaponType();
				m_MaxAmmo = m_WeaponData.GetMaxAmmo();
			}
		}

		m_AmmoCount = m_MaxAmmo;
		m_Equipped = true;
		AttachSilencer(m_Silencer);
	}

	/// <summary>
	/// On death the weapon falls from the hand; CWeaponData lays it still once it has fallen.
	/// </summary>
	public void DropWeapon()
	{
		if (!m_WeaponGO || !m_WeaponGO.rigidbody)
			return;
		m_WeaponGO.transform.parent = null;
		m_WeaponGO.rigidbody.isKinematic = false;
		m_WeaponGO.rigidbody.useGravity = true;
		if (m_WeaponData)
			m_WeaponData.enabled = true;
	}

	private static Transform FindDeep(Transform t, string childName)
	{
		foreach (Transform child in t)
		{
			if (child.name == childName)
				return child;
			Transform found = FindDeep(child, childName);
			if (found)
				return found;
		}
		return null;
	}

	#region weapon stats
	/// <summary>
	/// The equipped weapon's data, null when it has none.
	/// </summary>
	public CWeaponData GetWeaponData()
	{
		return m_WeaponData;
	}

	public EWeaponType GetWeaponType()
	{
		return m_WeaponType;
	}

	public string GetWeaponIconName()
	{
		return "WeaponIcon_" + m_WeaponListEntry;
	}

	public float GetWeaponHitStrength()
	{
		return m_WeaponData ? m_WeaponData.GetWeaponBaseHitStrength() : 1.0f;
	}

	public float GetBulletSpeed()
	{
		return m_WeaponData ? m_WeaponData.GetBulletSpeed() : 40.0f;
	}

	public bool ShowsBulletTrail()
	{
		return m_WeaponData ? m_WeaponData.ShouldShowTrail() : true;
	}

	/// <summary>
	/// Bullets per round of one attack.
	/// </summary>
	public int GetShotsInRound()
	{
		if (!m_WeaponData)
			return 1;
		int min, max;
		m_WeaponData.GetMinMaxShots(out min, out max);
		return Random.Range(min, max + 1);
	}

	/// <summary>
	/// The weapon's "Nozzle" child, else the weapon itself, else in front of the chest.
	/// </summary>
	public Vector3 GetWeaponNozzlePos()
	{
		if (m_WeaponGO)
		{
			Transform nozzle = FindDeep(m_WeaponGO.transform, "Nozzle");
			return nozzle ? nozzle.position : m_WeaponGO.transform.position;
		}
		return GetComponent<CCharacter>().GetBodyTargetPosition(ECharBodyTargetTypes.CHEST) + transform.forward * 0.5f;
	}

	public float GetWeaponBonusHitProbValue()
	{
		return m_WeaponBonusHitProb;
	}
	#endregion

	#region ammo
	public int GetAmmoCount()
	{
		return m_AmmoCount;
	}

	public void SetAmmoCount(int count)
	{
		m_AmmoCount = Mathf.Clamp(count, 0, m_MaxAmmo);
	}

	public int GetAmmoMaxCount()
	{
		return m_MaxAmmo;
	}

	public string GetAmmoCountFormatedString()
	{
		return m_AmmoCount + "/" + m_MaxAmmo;
	}

	/// <summary>
	/// The tutorial's shooting lesson starts with a full magazine.
	/// </summary>
	public void SetTutorialLvlAmmo()
	{
		m_AmmoCount = m_MaxAmmo;
	}
	#endregion

	#region silencer
	public bool HasSilencerAttached()
	{
		return m_Silencer;
	}

	public void AttachSilencer(bool attach)
	{
		m_Silencer = attach;
		Transform silencer = m_WeaponGO ? FindDeep(m_WeaponGO.transform, "Silencer") : null;
		if (silencer)
			silencer.gameObject.SetActive(attach);
	}
	#endregion
}
