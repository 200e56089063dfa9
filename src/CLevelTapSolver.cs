using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Resolves a tap in the 3D level: what lies under the finger, and what a tap there means.
/// </summary>
public class CLevelTapSolver
{
	const uint c_DefaultLayerMask = ~4u;	// every layer but "Ignore Raycast"

	static bool s_GetSpotModeActive = false;
	static ESelectSpotMode s_GetSpotMode = ESelectSpotMode.GRENADE;

	public static void ResetStaticVars()
	{
		s_GetSpotModeActive = false;
	}

	/// <summary>
	/// Every collider on the mask hit by the ray from the strategy camera through the screen point,
	/// unordered. Trigger colliders (trigger zones, the characters' capsules while they are triggers)
	/// are left out unless skip_triggers is false.
	/// </summary>
	public static RaycastHit[] GetTappedLevelObjects(Vector2 screen_pos, uint layer_mask = c_DefaultLayerMask, bool skip_triggers = true)
	{
		Camera cam = CCameraManager.GetStrategyCamera().GetCameraComponent();
		Ray ray = cam.ScreenPointToRay(new Vector3(screen_pos.x, screen_pos.y, 0f));
		RaycastHit[] hits = Physics.RaycastAll(ray, Mathf.Infinity, unchecked((int)layer_mask));
		if (!skip_triggers)
			return hits;

		List<RaycastHit> solid = new List<RaycastHit>();
		foreach (RaycastHit hit in hits)
		{
			if (!hit.collider.isTrigger)
				solid.Add(hit);
		}
		return solid.ToArray();
	}

	/// <summary>
	/// In spot mode the tap picks the spot (a grenade is thrown at a valid one). Otherwise a tap on
	/// something showing its interaction icon uses it, on an operator makes him active (while waiting for a player action), on the
	/// active one opens his action panel, on an enemy the operators
	/// see selects it and shows its panel, and anywhere else goes to the destination ghost.
	/// </summary>
	public static void ProcessLevelTap(Vector2 screen_pos)
	{
		if (s_GetSpotModeActive)
		{
			if (s_GetSpotMode == ESelectSpotMode.GRENADE && CLevelSpotSelection.IsActive())
			{
				CLevelSpotSelection.UpdatePos(screen_pos);
				if (CLevelSpotSelection.IsCurrPosValid())
					CControlEvents.ProcessControlEvents("ThrowGrenade", CLevelSpotSelection.GetParameter(), true, CLevelSpotSelection.GetCurrPos());
			}
			return;
		}

		// as for a release: the player's turn, or his action underway outside turn mode
		ETurnState state = CTurnManager.GetCurrState();
		if (state != ETurnState.WAITING_FOR_PLR_ACTION && (state != ETurnState.PLR_ACTION_UNDERWAY || CTurnManager.IsTurnModeActive()))
			return;

		CCharacter activeChar = CCharacterManager.GetActiveChar();
		if (!activeChar)
			return;

		// the capsules are hit only while they are not triggers
		CCharacter.ToggleCharsCapsuleIsTrigger(false);
		RaycastHit[] hits = GetTappedLevelObjects(screen_pos);
		CCharacter.ToggleCharsCapsuleIsTrigger(true);

		CCharacter tapped = null;
		CCharInteractionIcons usable = null;
		float closest = float.MaxValue;
		float closestUsable = float.MaxValue;
		foreach (RaycastHit hit in hits)
		{
			CCharacter chr = hit.collider.GetComponent<CCharacter>();
			if (chr && hit.distance < closest && chr.GetCurrState() != ECharStates.DEAD)
			{
				tapped = chr;
				closest = hit.distance;
			}
			CCharInteractionIcons icons = hit.collider.GetComponent<CCharInteractionIcons>();
			if (icons && icons.IsShown() && hit.distance < closestUsable)
			{
				usable = icons;
				closestUsable = hit.distance;
			}
		}

		// something showing its interaction icon (a dying operator, a loot box) is used
		if (usable)
		{
			CCharToCharInteraction.Interact(activeChar, usable);
			return;
		}

		if (tapped && tapped.GetCharType() == ECharType.OPERATOR)
		{
			if (tapped != activeChar && tapped.GetCurrState() == ECharStates.NORMAL && CTurnManager.GetCurrState() == ETurnState.WAITING_FOR_PLR_ACTION)
				CCharacterManager.SetActiveChar(tapped.gameObject, true);
			else if (tapped == activeChar && CTurnManager.GetCurrState() == ETurnState.WAITING_FOR_PLR_ACTION)
				CGUIActCharPanel.ToggleActiveCharPanel(true, 0);
			return;
		}

		if (tapped && tapped.GetCharType() == ECharType.TERRORIST && tapped.IsSeenByOperators())
		{
			CCharacterManager.SetSelectedEnemy(tapped);
			CGUIEnemyPanel.ToggleEnemyCharPanel(true, tapped);
			return;
		}

		CCharDestGhost.TappedInScene(screen_pos);
	}

	public static void ToggleGetSpotMode(bool enable, ESelectSpotMode mode)
	{
		s_GetSpotModeActive = enable;
		s_GetSpotMode = mode;
		if (!enable && mode == ESelectSpotMode.GRENADE && CLevelSpotSelection.IsActive())
			CLevelSpotSelection.Deactivate(false);
	}

	public static bool GettingSpotActive()
	{
		return s_GetSpotModeActive;
	}
}
