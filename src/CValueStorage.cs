/*
 * Counts a value down each turn and ends the mission as held when no counter is left. At each
 * player turn start, Adjust tells each active instance to subtract its decrease, skipping the
 * first call. The instance then updates its text item and destroys its parent at zero. OnDestroy
 * then ends the mission as won if no CValueStorage is found.
 */
using UnityEngine;

public class CValueStorage : MonoBehaviour
{
	public int m_InitialValue;
	public int m_DecreasePerTurn;
	public CItemScreenText m_DisplayItem;
	public string m_TextPrefix;
	public string m_TextPostfix;
	public bool m_DestroyParentOnValReachZero = true;
	
	private int m_CurrValue;
	
	// turn counter starts with 1. 
	// -> decreasing value should not affect first turn value
	// this var is set to true when first turn value is ignored
	private bool m_FirstTurnIgnored = false;
	
	public static void Adjust()
	{
		CValueStorage[] values = FindObjectsOfType(typeof(CValueStorage)) as CValueStorage[];
		
		foreach (CValueStorage cv in values)
		{
			cv.AdjustValueOnNewTurn();
		}
	}
	
	void Awake()
	{
		m_CurrValue = m_InitialValue;
	}
	
	public void AdjustValueOnNewTurn()
	{
		if (m_DecreasePerTurn > 0 && m_CurrValue > 0)
		{
			// Counting runs only in Scene_0_0 in EXP_ZONES mode; elsewhere the value stays at its
			// initial amount.
			if (!Application.loadedLevelName.Contains("Scene_0_0") ||
				CTransLevelData.GetLevelMode() != CTransLevelData.ELevelMode.EXP_ZONES)
			{
				return;
			}
			
			// decrease value
			if (m_FirstTurnIgnored)
			{ // ignore first turn count
				m_CurrValue -= m_DecreasePerTurn;
			}
			// For example, with an initial value of 3 and a decrease of 1, turn 1 shows 3, turn 2
			// shows 2, and turn 4 shows 0 and destroys the parent.
			m_FirstTurnIgnored = true;
			
			// update display
			if (m_DisplayItem)
			{
				string val = string.Empty;
				
				if (!string.IsNullOrEmpty(m_TextPrefix))
				{
					val += CText.GetText(m_TextPrefix) + " ";
				}
				
				val += m_CurrValue;
				
				if (!string.IsNullOrEmpty(m_TextPostfix))
				{
					val += " " + CText.GetText(m_TextPostfix);
				}
				
				m_DisplayItem.SetText(val);
			}
			
			if (m_DestroyParentOnValReachZero && m_CurrValue <= 0 && transform.parent)
			{
				Destroy(transform.parent.gameObject);
			}
		}
	}
	
	public int GetCurrentValue()
	{
		return m_CurrValue;
	}
	
	public int GetValueDecrease()
	{
		return m_DecreasePerTurn;
	}

	void OnDestroy()
	{
		if (CLevelInit.IsGameQutting())
		{
			return;	
		}
		if (m_DisplayItem)
		{
			m_DisplayItem.Remove();
		}
		// During a level load, the mission result is left unset.
		if (CLevelInit.GetLoadingInited())
		{
			return;
		}
		CValueStorage[] values = FindObjectsOfType(typeof(CValueStorage)) as CValueStorage[];
		
		if (values.Length == 0)
		{
			CMissionState.MissionDone(EMissionDoneResult.WON_POSITION_HELD);
			CGUIHUD.ShowEndMissionText(true);
		}
	}
}
