using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A trigger collider in the level, e.g. an exit zone. It counts the characters of its side
/// inside; when one enters (or the last operator needed), while the zone is active and its
/// conditions hold, it fires its game events once and goes inactive. It may show a point of
/// interest on the map, a map object, a highlight while the move ghost is inside, and may redirect
/// a move ending in it to its own position object. A zone marked m_KillEnemiesFirst, entered while
/// any of its m_CharsToKill lives, plays the generic kill-enemies-first dialog and stays active.
/// </summary>
public class CTriggerZone : MonoBehaviour
{
	public bool m_IsActive = true;
	public ECharType m_TriggeredBy = ECharType.OPERATOR;
	public bool m_AllOperatorsNeeded = false;	//< fires only with every active operator inside
	public string[] m_ActiveOnConditions = new string[0];
	public CGameEvents.TGameEvent[] m_GameEvents = new CGameEvents.TGameEvent[0];
	public bool m_KillEnemiesFirst = false;
	public CCharacter[] m_CharsToKill = new CCharacter[0];

	public bool m_CreatePOI = false;
	public string m_POIText = string.Empty;
	public GameObject m_ParentObject = null;	//< the POI label sits on it when set
	public GameObject m_MapObject = null;
	public GameObject m_GhostHiliteObject = null;
	public GameObject m_OverridePosObject = null;

	private static bool s_IgnoreEntriesEvents = false;

	private List<CCharacter> m_CharsInside = new List<CCharacter>();

	public static void ResetStaticVars()
	{
		s_IgnoreEntriesEvents = false;
	}

	/// <summary>
	/// While a loaded game puts its characters in place, they enter and leave no zone.
	/// </summary>
	public static void SetIgnoreEntriesEvents(bool ignore)
	{
		s_IgnoreEntriesEvents = ignore;
	}

	public static void ForceSetZone(string name, bool isActive, int numCharsInside, List<string> charsInside)
	{
		foreach (CTriggerZone zone in CTools.FindObjectsNamed<CTriggerZone>(name))
		{
			zone.SetActiveState(isActive);
			zone.m_CharsInside = CCharacterManager.GetCharsForNames(charsInside);
		}
	}

	void OnTriggerEnter(Collider other)
	{
		CCharacter chr = other.GetComponent<CCharacter>();
		if (s_IgnoreEntriesEvents || !chr || chr.GetCharType() != m_TriggeredBy || m_CharsInside.Contains(chr))
		{
			return;
		}
		m_CharsInside.Add(chr);

		if (!m_IsActive || !CGameEvents.AreConditionsTrue(m_ActiveOnConditions))
		{
			return;
		}
		if (m_AllOperatorsNeeded && GetCharsInside().Count < CCharacterManager.GetActiveOperatorsCount())
		{
			return;
		}
		if (m_KillEnemiesFirst && !System.Array.TrueForAll(m_CharsToKill, CKillTrigger.IsOut))
		{
			CGUICharIngameTalk.PlayDialog("Dlg_GenericKillEnmsFirst", chr.gameObject, true);
			return;
		}
		SetActiveState(false);
		CGameEvents.RunEvents(m_GameEvents);
	}

	void OnTriggerExit(Collider other)
	{
		if (!s_IgnoreEntriesEvents)
		{
			m_CharsInside.Remove(other.GetComponent<CCharacter>());
		}
	}

	public void SetActiveState(bool active)
	{
		m_IsActive = active;
		EnableMapGO(active);
	}

	public bool IsActive()
	{
		return m_IsActive;
	}

	public void EnableMapGO(bool enable)
	{
		if (m_MapObject)
		{
			m_MapObject.SetActive(enable);
		}
	}

	/// <summary>
	/// The living characters inside; the save writes their names and count.
	/// </summary>
	public List<CCharacter> GetCharsInside()
	{
		m_CharsInside.RemoveAll(chr => !chr || chr.GetCharState() == ECharStates.DEAD);
		return m_CharsInside;
	}

	public void GhostDestEnteredZone()
	{
		if (m_GhostHiliteObject)
		{
			m_GhostHiliteObject.SetActive(true);
		}
	}

	public void GhostDestLeftZone()
	{
		if (m_GhostHiliteObject)
		{
			m_GhostHiliteObject.SetActive(false);
		}
	}

	public bool HasOverridePosObject()
	{
		return m_OverridePosObject != null;
	}

	public GameObject GetOverridePosObject()
	{
		return m_OverridePosObject;
	}
}
