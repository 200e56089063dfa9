using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Fires its game events once when every character it lists and every character of its spawn
/// group is dead or incapacitated (a group counts once it has members). The save writes the
/// characters still listed (GetCharsList) and m_SpawnGroup.
/// </summary>
public class CKillTrigger : MonoBehaviour
{
	public CCharacter[] m_CharsToKill = new CCharacter[0];
	public string m_SpawnGroup = string.Empty;
	public CGameEvents.TGameEvent[] m_GameEvents = new CGameEvents.TGameEvent[0];

	private static List<CKillTrigger> s_KillTriggers = new List<CKillTrigger>();

	private List<CCharacter> m_CharsList = new List<CCharacter>();
	private bool m_HasCharsToKill;
	private bool m_Fired = false;

	void Awake()
	{
		s_KillTriggers.Add(this);
		m_CharsList.AddRange(m_CharsToKill);
		m_HasCharsToKill = m_CharsList.Count > 0;
	}

	void OnDestroy()
	{
		s_KillTriggers.Remove(this);
	}

	public static void ClearList()
	{
		s_KillTriggers.Clear();
	}

	public static void ForceStoreListChars(string name, List<string> charNames, string spawnGroup)
	{
		foreach (CKillTrigger trigger in s_KillTriggers)
		{
			if (trigger.name != name)
			{
				continue;
			}
			trigger.m_CharsList = CCharacterManager.GetCharsForNames(charNames);
			trigger.m_SpawnGroup = spawnGroup;
		}
	}

	public List<CCharacter> GetCharsList()
	{
		m_CharsList.RemoveAll(chr => IsOut(chr));
		return m_CharsList;
	}

	void Update()
	{
		if (m_Fired || GetCharsList().Count > 0)
		{
			return;
		}

		if (string.IsNullOrEmpty(m_SpawnGroup))
		{
			if (!m_HasCharsToKill)
				return;
		}
		else
		{
			bool groupHasMembers = false;
			foreach (CCharacter chr in CCharacterManager.GetCharsOfType(ECharType.TERRORIST))
			{
				if (chr.m_SpawnGroupName == m_SpawnGroup)
				{
					if (!IsOut(chr))
						return;
					groupHasMembers = true;
				}
			}
			if (!groupHasMembers)
				return;
		}

		m_Fired = true;
		CGameEvents.RunEvents(m_GameEvents);
	}

	public static bool IsOut(CCharacter chr)
	{
		return !chr || chr.GetCharState() == ECharStates.DEAD || chr.GetCharState() == ECharStates.INCAPACITATED;
	}
}
