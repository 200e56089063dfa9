using UnityEngine;

/// <summary>
/// Dispatch of the named events the game's buttons (CGUIButton), animations (CGUICallOnAnimDone)
/// and controls fire. idx is the button's event index; a button with an AP cost passes that cost
/// instead. charIdx is the active character's index when the event was fired (-1: the active one).
/// </summary>
public class CControlEvents
{
	const int c_DefaultGrenadeAPCost = 1;

	static int s_GrenadeAPCost = c_DefaultGrenadeAPCost;

	public static void ProcessControlEvents(string name, int idx, bool state, Vector3 pos, int charIdx = -1, string text = null)
	{
		switch (name)
		{
			// hints of a held button (idx is the hint type)
			case "ShowButtonHint":
				if (CLevelInit.IsPlayableLvl())
					CGUICtrlHints.ShowCtrlHint(string.Empty, text);
				break;
			case "HideButtonHint":
			case "HideButtonHintInst":
				// the grenade spot hint stays while the spot is being picked
				if (CLevelInit.IsPlayableLvl() && !CLevelSpotSelection.IsActive())
					CGUICtrlHints.HideCtrlHint();
				break;

			// operators and turn
			case "SelectOperator":
				SelectOperator(idx);
				break;
			case "NextOperator":
				SelectOperator(CCharacterManager.GetNextActiveOperatorIdx(true, false));
				break;
			case "EndTurn":
				if (CTurnManager.GetCurrState() == ETurnState.WAITING_FOR_PLR_ACTION)
				{
					CancelTargeting();
					CTurnManager.EndTurn();
				}
				break;

			// attacks on the selected enemy (idx: AP cost)
			case "BasicShot":
				Attack(GetChar(charIdx), EAbilities.BASIC_SHOT, idx);
				break;
			case "AimedShot":
				Attack(GetChar(charIdx), EAbilities.AIMED_SHOT, idx);
				break;
			case "KnifeAttack":
				Attack(GetChar(charIdx), EAbilities.KNIFE_ATTACK, idx);
				break;

			// grenades: a button starts picking the spot (idx: AP cost), a valid spot throws (idx: type)
			case "SelectFragGrenade":
				SelectGrenadeSpot(GetChar(charIdx), CGrenade.EGrenadeTypes.FRAG_GRENADE, idx);
				break;
			case "SelectFlashbang":
				SelectGrenadeSpot(GetChar(charIdx), CGrenade.EGrenadeTypes.FLASHBANG, idx);
				break;
			case "SelectSmokeGrenade":
				SelectGrenadeSpot(GetChar(charIdx), CGrenade.EGrenadeTypes.SMOKE_GRENADE, idx);
				break;
			case "ThrowGrenade":
				ThrowGrenade(GetChar(charIdx), (CGrenade.EGrenadeTypes)idx, pos);
				break;

			// mines (idx: AP cost)
			case "DropMine":
				DropMine(GetChar(charIdx), EMineType.PROXIMIY_MINE, idx);
				break;
			case "DropRemoteMine":
				DropMine(GetChar(charIdx), EMineType.REMOTELY_CONTROLED_MINE, idx);
				break;
			case "DetonateRemoteMine":
				DetonateRemoteMine(GetChar(charIdx));
				break;

			// special states: the operator stays ready for the rest of the turn
			case "Overwatch":
				EnterSpecialState(GetChar(charIdx), ESpecialStates.OVERWATCH);
				break;
			case "ExtraCover":
				EnterSpecialState(GetChar(charIdx), ESpecialStates.EXTRA_COVER);
				break;

			// camera
			case "RotateCameraLeft":
				CCameraManager.RotateStrategyCamera(-90f);
				break;
			case "RotateCameraRight":
				CCameraManager.RotateStrategyCamera(90f);
				break;

			// mission text, datapad, menus
			case "MissionTextContinue":
				CGUIHUD.ShowMissionText(false);
				CGUIEnemyButton.s_CanShowEnemyButtons = true;
				if (CLevelInit.WillSkipDatapad())
				{
					Time.timeScale = 1f;
					CGUIIngameMenu.EnableBcg(false);
					CGUIHUD.EnableHUDButtons(true);
				}
				else
					CGUIDatapad.EnableDatapad(true, true);
				break;
			case "OpenDatapad":
				OpenDatapad();
				break;
			case "ExitDatapad":
				bool atLvlStart = CGUIDatapad.GetIsActivatedAtLvlStart();
				CGUIDatapad.ExitIntel();
				CGUIDatapad.EnableDatapad(false);
				if (atLvlStart)
				{
					CGUIDatapad.SetIsActivatedAtLvlStart(false);
					CGUIHUD.EnableHUDButtons(true);
				}
				break;
			case "OpenIngameMenu":
				CancelTargeting();
				CGUIIngameMenu.ShowInGameMenu(true);
				break;
			case "CloseIngameMenu":
				CGUIIngameMenu.ShowInGameMenu(false);
				break;
			// main menu entries
			case "StartCampaign":
				CGUIMainMenu.StartCampaign();
				break;
			case "StartTraining":
				CGUIMainMenu.StartTraining();
				break;
			case "StartExpZones":
				CGUIMainMenu.StartExpZones();
				break;
			case "StartGeneratedMission":
				CGUIMainMenu.StartGeneratedMission();
				break;
			case "ContinueSavedGame":
				CGUIMainMenu.ContinueSavedGame();
				break;
			case "OpenOptions":
				if (CLevelInit.IsPlayableLvl())
				{
					OpenDatapad();
					CGUIDatapad.ShowOptions(true);
				}
				else
					CGUIOptions.OpenOptions();
				break;
			case "CloseOptions":
				if (CLevelInit.IsPlayableLvl())
					CGUIDatapad.ShowOptions(false);
				else
					CGUIOptions.CloseOptions();
				break;
			case "ShowControls":
				CGUIDatapad.ShowControlsPanel(true);
				break;
			case "HideControls":
				CGUIDatapad.ShowControlsPanel(false);
				break;
			case "ShowBasicControls":
				CGUIDatapad.ShowControlsPanel(false, true);
				CGUIDatapad.ShowBasicControls(true);
				break;
			case "HideBasicControls":
				CGUIDatapad.ShowBasicControls(false);
				CGUIDatapad.ShowControlsPanel(true);
				break;
			case "ShowGamepadControls":
				CGUIDatapad.ShowControlsPanel(false, true);
				CGUIDatapad.ShowGamePadControlsScheme(true);
				break;
			case "HideGamepadControls":
				CGUIDatapad.ShowGamePadControlsScheme(false);
				CGUIDatapad.ShowControlsPanel(true);
				break;
			case "ShowKeyboardControls":
				CGUIDatapad.ShowControlsPanel(false, true);
				CGUIDatapad.ShowKeyboardControlsScheme(true);
				break;
			case "HideKeyboardControls":
				CGUIDatapad.ShowKeyboardControlsScheme(false);
				CGUIDatapad.ShowControlsPanel(true);
				break;
			case "RestartLevel":
				Time.timeScale = 1f;
				CLevelInit.LoadScene(CLevelInit.GetCurrCampaignIdx(), CLevelInit.GetCurrLevelIdx());
				break;
			case "ExitToMainMenu":
				Time.timeScale = 1f;
				CLevelInit.LoadMainMenu();
				break;

			// options (a checkbox passes its new state)
			case "ToggleActionCam":
				CCameraManager.SetActCamProb(NextActCamProb(CCameraManager.GetActionCamProb()).ToString());
				CGUIOptions.RefreshLabels();
				break;
			case "ChangeLanguage":
				CLevelInit.ChangeCurrGameLanguage();
				CGUIOptions.RefreshLabels();
				break;
			case "ToggleEnhGFX":
				CLevelInit.EnableEnhGFXMode(state);
				CGUIOptions.RefreshLabels();
				break;
			case "ToggleVeteranMode":
				CLevelInit.EnableVeteranMode(state);
				CGUIOptions.RefreshLabels();
				break;
			case "ToggleSounds":
				CGameSounds.EnableSounds(state);
				if (!CLevelInit.IsPlayableLvl())
					CGUIMainMenu.AdjustSFXVolume();
				break;
			case "ToggleMusic":
				CMusic.EnableMusic(state);
				if (!CLevelInit.IsPlayableLvl())
					CGUIMainMenu.AdjustMusicVolume();
				break;

			default:
				Debug.LogError("CControlEvents: unknown event " + name);
				break;
		}
	}

	// ---------------------------------------------------------------------------------------------

	static CCharacter GetChar(int charIdx)
	{
		return charIdx >= 0 ? CCharacterManager.GetCharForIdx(charIdx) : CCharacterManager.GetActiveChar();
	}

	static EActionCamProb NextActCamProb(EActionCamProb prob)
	{
		switch (prob)
		{
			case EActionCamProb.NEVER: return EActionCamProb.LOW;
			case EActionCamProb.LOW: return EActionCamProb.HIGH;
			default: return EActionCamProb.NEVER;
		}
	}

	/// <summary>
	/// A character can be ordered only while the game waits for the player's action.
	/// </summary>
	static bool CanAct(CCharacter chr)
	{
		return chr && CTurnManager.GetCurrState() == ETurnState.WAITING_FOR_PLR_ACTION;
	}

	/// <summary>
	/// Drops what the player was aiming with: the destination ghost and the grenade spot.
	/// </summary>
	static void CancelTargeting()
	{
		if (CCharDestGhost.GhostActive())
			CCharDestGhost.ShowGhost(false, Vector2.zero);
		if (CLevelSpotSelection.IsActive())
			CLevelSpotSelection.Deactivate(false);
	}

	/// <summary>
	/// Opened from the in-game menu, closing the datapad returns to the menu; from the HUD, to the game.
	/// </summary>
	static void OpenDatapad()
	{
		if (CGUIDatapad.IsDatapadActive() || CGUIHUD.IsMissionTextVisible())
			return;
		CancelTargeting();
		CGUIDatapad.EnableDatapad(true, false, !CGUIIngameMenu.IsInGameMenuActive());
	}

	static void SelectOperator(int idx)
	{
		if (idx < 0 || CTurnManager.GetCurrState() != ETurnState.WAITING_FOR_PLR_ACTION)
			return;

		CCharacter op = CCharacterManager.GetCharForIdx(idx);
		if (!op || op.GetCurrState() != ECharStates.NORMAL)
			return;

		CancelTargeting();
		if (idx != CCharacterManager.GetActiveCharIdx())
			CCharacterManager.SetActiveChar(idx, true);
		else
			CGUIActCharPanel.ToggleActiveCharPanel(true, 0);	// a click on the active one's button opens his panel
		CCameraManager.GetStrategyCamera().CenterTo(op.transform.position);
	}

	static void Attack(CCharacter chr, EAbilities ability, int ap_cost)
	{
		CCharacter enemy = CCharacterManager.GetSelectedEnemy();
		if (!CanAct(chr) || !enemy || enemy.GetCurrState() == ECharStates.DEAD)
			return;

		CancelTargeting();
		CGUIEnemyPanel.ToggleEnemyCharPanel(false);
		chr.GetActionManagerComponent().CreateAndInitAction(ability, enemy, ap_cost);
	}

	/// <summary>
	/// A second press of the same grenade's button cancels the picking.
	/// </summary>
	static void SelectGrenadeSpot(CCharacter chr, CGrenade.EGrenadeTypes type, int ap_cost)
	{
		if (!CanAct(chr))
			return;

		bool samePicking = CLevelSpotSelection.IsActive() && CLevelSpotSelection.GetParameter() == (int)type;
		CancelTargeting();
		if (samePicking)
			return;

		s_GrenadeAPCost = ap_cost > 0 ? ap_cost : c_DefaultGrenadeAPCost;
		CLevelSpotSelection.Activate((int)type);
		CLevelTapSolver.ToggleGetSpotMode(true, ESelectSpotMode.GRENADE);
	}

	static void ThrowGrenade(CCharacter chr, CGrenade.EGrenadeTypes type, Vector3 target)
	{
		if (!CanAct(chr))
			return;

		CLevelSpotSelection.Deactivate(true);
		chr.GetActionManagerComponent().CreateAndInitAction(type, target, s_GrenadeAPCost);
	}

	static void DropMine(CCharacter chr, EMineType type, int ap_cost)
	{
		if (!CanAct(chr))
			return;

		CancelTargeting();
		chr.GetActionManagerComponent().CreateAndInitAction(type, ap_cost);
	}

	static void DetonateRemoteMine(CCharacter chr)
	{
		if (!CanAct(chr) || !chr.GetCharDataComponent().GetRemoteMine())
			return;

		chr.GetCharDataComponent().GetRemoteMine().Detonate();
		chr.GetCharDataComponent().StoreRemoteMine(null);
	}

	/// <summary>
	/// The state lasts until the side's next turn and takes the operator's remaining AP.
	/// </summary>
	static void EnterSpecialState(CCharacter chr, ESpecialStates special_state)
	{
		if (!CanAct(chr) || chr.GetCharDataComponent().GetCurrAP() <= 0)
			return;

		CancelTargeting();
		chr.GetStateManagerComponent().SetCurrentSpecialState(special_state);
		chr.GetCharDataComponent().SetAP(0);
		CCharWalkRange.Hide(chr);
		CGUIHUD.RefreshOperatorButtons();
		CTurnManager.CheckForTurnAutoEnd();
	}
}
