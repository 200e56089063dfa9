using UnityEngine;

/// <summary>
/// The ring under the selected operator's feet (the character's child "Ring"); hidden during the
/// enemy turn.
/// </summary>
public class CCharRing
{
	private CCharacter m_Char;

	public CCharRing(CCharacter ch)
	{
		m_Char = ch;
	}

	public void Refresh()
	{
		bool shown = CCharacterManager.GetActiveChar() == m_Char && CCharacterManager.IsActiveCharSelected()
			&& m_Char.GetCurrState() == ECharStates.NORMAL && CTurnManager.GetCurrState() != ETurnState.ENM_ACTION_UNDERWAY;

		Transform ring = m_Char.transform.Find("Ring");
		if (ring)
			ring.gameObject.SetActive(shown);
	}
}
