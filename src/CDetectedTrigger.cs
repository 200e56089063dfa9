using UnityEngine;

/// <summary>
/// Fires its game events once when the operators are detected: as soon as one of its watching
/// enemies (any enemy when none is listed) becomes aware of them. The save writes its name and
/// IsActive().
/// </summary>
public class CDetectedTrigger : MonoBehaviour
{
	public bool m_IsActive = true;
	public CCharacter[] m_Watchers = new CCharacter[0];
	public CGameEvents.TGameEvent[] m_GameEvents = new CGameEvents.TGameEvent[0];

	public static void ForceSetTrigg(string name, bool isActive)
	{
		foreach (CDetectedTrigger trigger in CTools.FindObjectsNamed<CDetectedTrigger>(name))
		{
			trigger.m_IsActive = isActive;
		}
	}

	public bool IsActive()
	{
		return m_IsActive;
	}

	void Update()
	{
		if (!m_IsActive)
		{
			return;
		}

		CCharacter[] watchers = m_Watchers.Length > 0 ? m_Watchers : CCharacterManager.GetCharsOfType(ECharType.TERRORIST).ToArray();
		foreach (CCharacter watcher in watchers)
		{
			if (watcher.GetCharState() != ECharStates.DEAD && watcher.GetAIComponent().Get_IsAwareOfEnemy())
			{
				m_IsActive = false;
				CGameEvents.RunEvents(m_GameEvents);
				return;
			}
		}
	}
}
