using UnityEngine;

/// <summary>
/// A trigger collider whose events wait for the end of the operators' turn: an operator entering
/// it hands it to CTurnManager, which calls CheckTriggerState when the turn ends. Its events fire
/// once, when its conditions hold then.
/// </summary>
public class CEventTrigger : MonoBehaviour
{
	public string[] m_Conditions = new string[0];
	public CGameEvents.TGameEvent[] m_GameEvents = new CGameEvents.TGameEvent[0];

	private bool m_Done = false;

	void OnTriggerEnter(Collider other)
	{
		CCharacter chr = other.GetComponent<CCharacter>();
		if (!m_Done && chr && chr.GetCharType() == ECharType.OPERATOR)
		{
			CTurnManager.SetEventTrigToRunAtOpTurnEnd(this);
		}
	}

	public void CheckTriggerState()
	{
		if (!m_Done && CGameEvents.AreConditionsTrue(m_Conditions))
		{
			m_Done = true;
			CGameEvents.RunEvents(m_GameEvents);
		}
	}
}
