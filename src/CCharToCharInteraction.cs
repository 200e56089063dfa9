using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Interactions of the active operator with what stands close to it (see CCharInteractionIcons):
/// their icons shown while it can act on them, and the interaction itself for 1 AP.
/// </summary>
public class CCharToCharInteraction
{
	private const float c_InteractionDist = 2.0f;
	private const int c_InteractionAPCost = 1;

	private static List<CCharInteractionIcons> s_ShownIcons = new List<CCharInteractionIcons>();

	public static void ClearLists()
	{
		s_ShownIcons.Clear();
	}

	/// <summary>
	/// Icons on everything near pos that actor may interact with: it needs the AP unless ignoreAP,
	/// and the distance unless ignoreDist.
	/// </summary>
	public static void EvaluateNearCharsInteractions(Vector3 pos, CCharacter actor, bool ignoreAP, bool ignoreDist)
	{
		HideAllInteractionIcons();
		if (!actor || actor.GetCurrState() != ECharStates.NORMAL)
			return;
		if (!ignoreAP && actor.GetCharDataComponent().GetCurrAP() < c_InteractionAPCost)
			return;

		foreach (CCharInteractionIcons icons in GetNear(pos, actor, ignoreDist))
		{
			icons.Show(true);
			s_ShownIcons.Add(icons);
		}
	}

	public static List<CCharInteractionIcons> GetNear(Vector3 pos, CCharacter actor, bool ignoreDist)
	{
		List<CCharInteractionIcons> near = new List<CCharInteractionIcons>();
		foreach (CCharInteractionIcons icons in Object.FindObjectsOfType(typeof(CCharInteractionIcons)) as CCharInteractionIcons[])
		{
			if (icons.CanInteract(actor) && (ignoreDist || Vector3.Distance(pos, icons.transform.position) <= c_InteractionDist))
				near.Add(icons);
		}
		return near;
	}

	public static void HideAllInteractionIcons()
	{
		foreach (CCharInteractionIcons icons in s_ShownIcons)
			if (icons)
				icons.Show(false);
		s_ShownIcons.Clear();
	}

	public static void RefreshInteractIconsOnCharsNearActChar()
	{
		CCharacter actor = CCharacterManager.GetActiveChar();
		if (actor)
			EvaluateNearCharsInteractions(actor.transform.position, actor, false, false);
		else
			HideAllInteractionIcons();
	}

	/// <summary>
	/// The actor uses the target when it is close and has the AP.
	/// </summary>
	public static bool Interact(CCharacter actor, CCharInteractionIcons target)
	{
		if (!target || !target.CanInteract(actor) || actor.GetCurrState() != ECharStates.NORMAL
			|| actor.GetCharDataComponent().GetCurrAP() < c_InteractionAPCost
			|| Vector3.Distance(actor.transform.position, target.transform.position) > c_InteractionDist)
			return false;

		actor.GetCharDataComponent().UseAP(c_InteractionAPCost);
		target.Interact();
		RefreshInteractIconsOnCharsNearActChar();
		CCharacterManager.RefreshActCharGUI();
		CTurnManager.CheckForTurnAutoEnd();
		return true;
	}
}
