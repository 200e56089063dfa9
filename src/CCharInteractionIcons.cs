using UnityEngine;

/// <summary>
/// The interaction icon (child "InteractionIcon") over something an operator can use when close:
/// an incapacitated operator to heal, or a loot box not yet opened.
/// </summary>
public class CCharInteractionIcons : MonoBehaviour
{
	private const float c_HealedHPFactor = 0.5f;

	private bool m_Shown = false;

	public bool CanInteract(CCharacter actor)
	{
		if (!actor || actor.gameObject == gameObject)
			return false;

		CCharacter ch = GetComponent<CCharacter>();
		if (ch)
			return ch.GetCharType() == actor.GetCharType() && ch.GetCurrState() == ECharStates.INCAPACITATED;

		CLootBox box = GetComponent<CLootBox>();
		return box && !box.GetLooted();
	}

	/// <summary>
	/// Heals the incapacitated character to half its HP, or opens the loot box.
	/// </summary>
	public void Interact()
	{
		CCharacter ch = GetComponent<CCharacter>();
		if (ch)
		{
			ch.Revive(ch.GetCharDataComponent().GetMaxHP() * c_HealedHPFactor);
			// As opening the box does (CLootBox), healing moves the running tutorial on.
			if (Application.loadedLevelName.Contains("Scene_0_0") && CTutorial.IsActive())
			{
				CGameEvents.ProcessGameEvents(EGameEvent.OBJECTIVE_COMPLETED, "Obj_HealMarco");
				CTutorial.NextTutorialStep();
			}
		}
		else
			GetComponent<CLootBox>().LootBox();
	}

	public void Show(bool show)
	{
		m_Shown = show;
		Transform icon = transform.Find("InteractionIcon");
		if (icon)
			icon.gameObject.SetActive(show);
	}

	public bool IsShown()
	{
		return m_Shown;
	}
}
