using UnityEngine;

/// <summary>
/// A character's special state (overwatch, extra cover) and how many more player turns it stays
/// shaken after being hit or hearing an explosion.
/// </summary>
public class CCharStateManager : MonoBehaviour
{
	private const int c_ShakenTurns = 2;

	private ESpecialStates m_SpecialState = ESpecialStates.NONE;
	private int m_ShakenTurns = 0;

	public ESpecialStates GetCurrentSpecialState()
	{
		return m_SpecialState;
	}

	public void SetCurrentSpecialState(ESpecialStates state)
	{
		m_SpecialState = state;
	}

	public bool IsShaken()
	{
		return m_ShakenTurns > 0;
	}

	public void SetShaken()
	{
		m_ShakenTurns = c_ShakenTurns;
	}

	public void DecreaseShakenCounter()
	{
		if (m_ShakenTurns > 0)
			m_ShakenTurns--;
	}
}
