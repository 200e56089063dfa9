using UnityEngine;

/// <summary>
/// Game events set for one turn and moment of it (ETurnProgressTime), fired then when the
/// conditions hold.
/// </summary>
public class CTurnBasedEvent : MonoBehaviour
{
	public int m_Turn = 1;
	public ETurnProgressTime m_TurnProgressTime = ETurnProgressTime.OPERATOR_TURN_START;
	public string[] m_Conditions = new string[0];
	public CGameEvents.TGameEvent[] m_GameEvents = new CGameEvents.TGameEvent[0];

	public static void ActivateTurnBasedInit(int turn, ETurnProgressTime time)
	{
		foreach (CTurnBasedEvent ev in FindObjectsOfType(typeof(CTurnBasedEvent)) as CTurnBasedEvent[])
		{
			if (ev.m_Turn == turn && ev.m_TurnProgressTime == time && CGameEvents.AreConditionsTrue(ev.m_Conditions))
			{
				CGameEvents.RunEvents(ev.m_GameEvents);
			}
		}

		if (time == ETurnProgressTime.OPERATOR_TURN_START)
		{
			CGeneratedMissionDef.CheckPositionHeld(turn);
		}
	}
}
