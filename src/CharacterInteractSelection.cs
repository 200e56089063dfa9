using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The mode in which the player picks what the active operator interacts with, among the things
/// close to it; Back ends it.
/// </summary>
public class CharacterInteractSelection
{
	private static bool s_Active = false;
	private static CCharacter s_Actor = null;

	public static void Reset()
	{
		s_Active = false;
		s_Actor = null;
	}

	public static bool IsActive()
	{
		return s_Active;
	}

	/// <summary>
	/// Shows the icons of what the actor can use; false (and no mode) when there is nothing.
	/// </summary>
	public static bool StartSelection(CCharacter actor)
	{
		CCharToCharInteraction.EvaluateNearCharsInteractions(actor.transform.position, actor, false, false);
		s_Active = CCharToCharInteraction.GetNear(actor.transform.position, actor, false).Count > 0;
		s_Actor = s_Active ? actor : null;
		return s_Active;
	}

	public static void Select(CCharInteractionIcons target)
	{
		if (!s_Active)
			return;
		CCharacter actor = s_Actor;
		EndSelection();
		CCharToCharInteraction.Interact(actor, target);
	}

	public static void EndSelection()
	{
		s_Active = false;
		s_Actor = null;
		CCharToCharInteraction.HideAllInteractionIcons();
	}
}
