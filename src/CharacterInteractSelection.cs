using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The mode in which the player picks what the active operator interacts with, among the things
/// close to it; Back ends it.
/// </summary>
public class CharacterInteractSelection
{
	private static bool s_Active = false;

	public static void Reset()
	{
		s_Active = false;
	}

	public static bool IsActive()
	{
		return s_Active;
	}

	public static void EndSelection()
	{
		s_Active = false;
		CCharToCharInteraction.HideAllInteractionIcons();
	}
}
