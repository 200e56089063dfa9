/*
 * Drives the alternation of player and enemy turns. Static state holds the turn number, the turn
 * state and a guard that blocks a second turn end while one is running. The instance registered in
 * Awake runs the coroutines. EndTurn checks for talk, cutscene and the guard, then fires the
 * operator-turn-end event. EndTurnCor then either starts a player turn (next turn number, AP
 * reset, possible save and announcement, death countdowns) or runs the enemy turn through
 * CComputerBrain. The enemy turn ends by calling EndTurn again, which hands the turn back to the
 * player. Interrupt mode marks the acting character as interrupted. Disabling it locks the action
 * camera for five seconds.
 */
using UnityEngine;
using System.Collections;

public class CTurnManager : MonoBehaviour
{
	private static CTurnManager s_Instance;
	
	/// <summary>
	/// NOT_DEF and ENM_ACTION_UNDERWAY both make the next EndTurnCor start a player turn.
	/// </summary>
	private static ETurnState m_CurrentTurnState; // use set method to change this
	private static int s_CurrentTurn;
	private static bool s_TurnEndInProgress;
	private bool m_TurnInterrupted;
	/// <summary>
	/// True while the five-second timeout that follows the end of an interrupt is running.
	/// </summary>
	private bool m_InterruptActionCameraLock;
	private static bool s_FirstPlayerTurnInited = false;
	
	private const bool c_VisibleEnemyEnablesTurnMode = false;
	
	private static bool s_TurnModeActive = true;
	
	// trigger to turn op turn end
	private CEventTrigger m_EventTrigToBeRunAtOpTurnEnd;
	
	void Awake()
	{
		s_Instance = this;
	}
	
	/// <summary>
	/// Prepares the statics for a fresh level; turn state and turn mode keep their values.
	/// s_Instance stays null until the next Awake.
	/// </summary>
	public static void ResetStatVars()
	{
		s_CurrentTurn = 0;
		s_Instance = null;
		s_TurnEndInProgress = false;
		s_FirstPlayerTurnInited = false;
	}
	
	/// <summary>
	/// Only the three states listed update the next-turn button; at the start of an enemy action,
	/// unseen enemy ghost overlays are also hidden. Any other state only sets the stored value.
	/// </summary>
	public static void InitTurnState(ETurnState new_state)
	{
		// blink/hide buttons
		switch (new_state)
		{
		case ETurnState.ENM_ACTION_UNDERWAY:
		
			CCharacterManager.HideUnseenEnemyGhostOverlays();
			CGUIEndTurn.ToggleNextTurnButton(false, true);
			break;
		
		case ETurnState.PLR_ACTION_UNDERWAY:
		
			CGUIEndTurn.ToggleNextTurnButton(false, true);
			break;
		
		case ETurnState.WAITING_FOR_PLR_ACTION:
		
			CGUIEndTurn.ToggleNextTurnButton(true, true);
			break;
		}
		
		// set state
		m_CurrentTurnState = new_state;
	}
	
	public static ETurnState GetCurrState()
	{
		return m_CurrentTurnState;
	}
	
	/// <summary>
	/// Returns without effect during in-game talk, during a turn end already running, or during a
	/// cutscene. force_plr_turn makes the next step a player turn, and delay postpones it by that
	/// many seconds.
	/// </summary>
	public static void EndTurn(bool force_plr_turn = false, float delay = 0)
	{
		if (CGUICharIngameTalk.IsActive())
		{
			return;
		}
		
		if (s_TurnEndInProgress)
		{
			return;
		}

		if(CCutscenesManager.IsCutsceneModeActive())
		{
			return;
		}
		
		// Fires after the checks but before the guard is set, so it runs once per accepted call.
		CTurnBasedEvent.ActivateTurnBasedInit(s_CurrentTurn, ETurnProgressTime.OPERATOR_TURN_END);
		
		s_TurnEndInProgress = true;
		
		s_Instance.EndTurnLoc(force_plr_turn, delay);
	}
	
	void EndTurnLoc(bool force_plr_turn, float delay)
	{
		// Stops every coroutine on this instance, including a pending interrupt camera timeout,
		// before the new turn sequence starts; the lock that timeout would clear goes with it.
		StopAllCoroutines();
		m_InterruptActionCameraLock = false;
		StartCoroutine(EndTurnCor(force_plr_turn, delay));
	}

	IEnumerator EndTurnCor(bool force_plr_turn, float delay)
	{
		// An early exit here leaves s_TurnEndInProgress set, so later EndTurn calls return until
		// ResetStatVars runs. With no operator left able to act, the mission is lost.
		if (CCharacterManager.GetActiveOperatorsCount() == 0)
		{
			MissionFailed();
			yield break;
		}
		
		// A mission that already has a result gets no further turns.
		if (CLevelInit.GetMissionDoneState() != EMissionDoneResult.NOT_DONE)
		{
			yield break;	
		}

		CLevelInit.RefreshTimePlayedStat();
		
		if (delay > 0.0F)
		{
			yield return new WaitForSeconds(delay);
		}
		
		CGUIEndTurn.ToggleEndTurnButtBlinking(false);

		if (CGUIActCharPanel.IsPanelVisible())
		{
			CGUIActCharPanel.ToggleActiveCharPanel(false, 0);
		}

		if (CCharacterManager.GetSelectedEnemy())
		{
			CCharacterManager.SetSelectedEnemy(null);
		}
		
		if (s_TurnModeActive)
		{
			// A player turn starts in these cases: the tutorial is before stage 4, the turn is
			// forced, the enemy turn has just run, or no state was set yet. A call made during the
			// player's own turn leads into the enemy turn.
			if ((CTutorial.IsActive() && CTutorial.GetCurrTutorialStage() < 4)
				|| force_plr_turn || m_CurrentTurnState == ETurnState.ENM_ACTION_UNDERWAY
				|| m_CurrentTurnState == ETurnState.NOT_DEF)
			{
				// player turn
				
				CCharacterManager.ResetSpecialStates(ECharType.OPERATOR);
				CCharacterManager.CheckSpawnEnts();
				CCharacterManager.DecreaseIsShakenCounters();
				
				// ResetStatVars sets 0, so the first player turn of a level is turn 1.
				s_CurrentTurn++;
				CTurnBasedEvent.ActivateTurnBasedInit(s_CurrentTurn, ETurnProgressTime.OPERATOR_TURN_START);
				CValueStorage.Adjust();
				
				CStats.AdjValue(EStats.TURNS_PLAYED, s_CurrentTurn);
				
				m_CurrentTurnState = ETurnState.CHANGING_STATES;
				InitTurnState(ETurnState.WAITING_FOR_PLR_ACTION);

				ResetAPs();
				
				// show turn announcement
				//--------------------------------------------------------------
				if (s_FirstPlayerTurnInited && !(Application.loadedLevelName.Contains("Scene_0_0")))
				{
                    CSaveGame.Save(false);

					CGUIEndTurn.ShowTurnAnnouncement(true);
				
					// wait
					yield return new WaitForSeconds(1.5F);
				}
				else
				{
					// The first player turn of a level skips the save and the announcement and
					// only sets this flag. Scene_0_0 skips them on every turn.
					s_FirstPlayerTurnInited = true;
				}
				
				// check death countdowns
				//--------------------------------------------------------------
				CCharacter dyingChar = CCharacterManager.CheckDeathCountdowns();
				
				// A character whose countdown expired is shown and killed, and the rest of the
				// turn setup is skipped. The in-progress guard is cleared on that path too.
				if (dyingChar)
				{
					// Waits for the strategy camera to reach the dying character, then waits 1.5 s
					// more, before starting the death action.
					CCameraManager.GetStrategyCamera().Move(dyingChar.gameObject.transform.position);
					while (CCameraManager.GetStrategyCamera().IsMoving())
					{
						yield return null;
					}
					
					yield return new WaitForSeconds(1.5F);
				
					dyingChar.GetActionManagerComponent().CreateAndInitAction(ECharActions.DEAD, ECharActions.NOTDEF);
					s_TurnEndInProgress = false;
					yield break;
				}
				
				CCharacterManager.SelectOperatorForNextTurn();

				CGUIEnemyButton.ShowTargetButtons(true);
				CGUIEnemyButton.RefreshVisibleEnemiesInfoDelayed(0.5F);
				
				CCharacterManager.RefreshAllOperatorRings();

				// must be called before end turn button is shown
				CCharWalkRange.Show(CCharacterManager.GetActiveChar());

				CCharFloatName.RefreshLabels();
				CGUIEndTurn.ShowEndTurnButton(true);

				CCameraManager.GetStrategyCamera().CenterTo(CCharacterManager.GetActiveCharGO().transform.position);
				CCharToCharInteraction.RefreshInteractIconsOnCharsNearActChar();
				CGUIHUD.RefreshOperatorButtons();
				CMortarExplosion.EvaluateMortarExplosions();
				
				// A dialog queued earlier plays once the new turn is set up.
				string dialog = CGUICharIngameTalk.GetDialogWaitingToBePlayed();
				
				if (!string.IsNullOrEmpty(dialog))
				{
					CGUICharIngameTalk.PlayDialog(dialog, CGUICharIngameTalk.GetDialogToBePlayedInstigGO(), false);
				}
			}
			else
			{
				//the action event associated with opertor turn end
				if(m_EventTrigToBeRunAtOpTurnEnd != null)
				{
					// The trigger runs once and is then dropped. The one-frame yield gives its
					// effects a frame before the talk check. If a talk opened, the enemy turn
					// waits until it closes and then 1.5 s more.
					m_EventTrigToBeRunAtOpTurnEnd.CheckTriggerState();
					m_EventTrigToBeRunAtOpTurnEnd = null;
					yield return null;
					if(CGUICharIngameTalk.IsActive())
					{
						while(CGUICharIngameTalk.IsActive())
						{
							yield return null;
						}
						
						yield return new WaitForSeconds(1.5F);						
					}
				}
				
				
				// enemy turn
				//--------------------------------------------------------------
				
				CGUIHUD.ShowMenuIcon(false);

				CGUIEnemyButton.ShowTargetButtons(false);
				CCharWalkRange.Hide(CCharacterManager.GetActiveChar());

				//this event needs to come before the decent time... not sure why, but it works!
				CTurnBasedEvent.ActivateTurnBasedInit(s_CurrentTurn, ETurnProgressTime.TERRORIST_TURN_START);
				CCharacterManager.CheckSpawnEnts();
				CCharToCharInteraction.HideAllInteractionIcons();
				CCharacterManager.PutOperatorsWithAPToOverwatchState();
				CCharacterManager.ResetSpecialStates(ECharType.TERRORIST);
				
				CGUIPlacementGhostLabel.EnablePlacementGhostLabel(false);
				CCharacterManager.SetSelectedEnemy(null);
				CCharacterManager.DeselectActiveChar();
				
				m_CurrentTurnState = ETurnState.CHANGING_STATES;
				
				// Stores when the announcement appeared; this is used after the enemy moves to
				// keep it on screen for at least 2 s.
				float anouncementShotTime = Time.time;
				CGUIEndTurn.ShowTurnAnnouncement(false);
				
				yield return new WaitForSeconds(0.5F);
				
				CGUIEndTurn.ShowEndTurnButton(false);
				
				InitTurnState(ETurnState.ENM_ACTION_UNDERWAY);

				CGUIEnmTurnIndicator.ShowIndicator();
				(CCharacterManager.GetActiveChar().GetCharRing()).Refresh(); // must be after CGUIEnmTurnIndicator.ShowIndicator()

				// Waits until the AI's turn coroutine finishes.
				yield return StartCoroutine(CComputerBrain.ProcessTurn());

				// wait til announcement is shown at least for 2 secs
				if (Time.time - anouncementShotTime < 2.0F)
				{
					// For example, if the AI finished 0.8 s after the announcement (the 0.5 s wait
					// plus 0.3 s), this waits 1.2 s more. Past 2 s there is no wait.
					yield return new WaitForSeconds(2.0F - (Time.time - anouncementShotTime));
				}
				CGUIEndTurn.HideTurnAnnouncement();	
				
				yield return new WaitForSeconds(1.0f);

				// Cleared before the EndTurn call below, which would otherwise return at its
				// guard. That call starts the player turn because the state is now
				// ENM_ACTION_UNDERWAY.
				s_TurnEndInProgress = false;

				CCharacter.ResetAllForcedVisModes();
				
				CTurnBasedEvent.ActivateTurnBasedInit(s_CurrentTurn, ETurnProgressTime.TERRORIST_TURN_END);
				
				CGUIEnmTurnIndicator.HideIndicator();
				CGUIHUD.ShowMenuIcon(CLevelInit.GetMissionDoneState() == EMissionDoneResult.NOT_DONE);	// not over the end screen
				EndTurn();
			}
		}
		else
		{
			// no turn state
			InitTurnState(ETurnState.WAITING_FOR_PLR_ACTION);
			// With turn mode off, the state stays WAITING_FOR_PLR_ACTION and the end-turn button
			// is hidden.
			CGUIEndTurn.ShowEndTurnButton(false);
		}
		
		s_TurnEndInProgress = false;
	}
	
	/// <summary>
	/// Ends a running mission as lost and shows its end screen.
	/// </summary>
	public static void MissionFailed()
	{
		// A mission that already has a result keeps it, so repeated calls do nothing.
		if (CLevelInit.GetMissionDoneState() != EMissionDoneResult.NOT_DONE)
			return;

		CMissionState.MissionDone(EMissionDoneResult.FAILED_OPERATOR_LOST);
		CGUIHUD.ShowEndMissionText(true);
	}
	
	public static void ResetAPs()
	{
		// Every active CCharData in the scene has its AP reset, whichever side it belongs to.
		CCharData[] chars = FindObjectsOfType(typeof(CCharData)) as CCharData[];
		
		foreach (CCharData cd in chars)
		{
			cd.ResetAP();
		}
		
		// During the level's first 3 s, the operator buttons are not refreshed here.
		if (CLevelInit.GetLevelRunTime() > 3.0F)
		{
			CGUIHUD.RefreshOperatorButtons();
		}
	}
	
	/// <summary>
	/// Applies the mode once camera focusing ends, then forces a player turn with EndTurn(true).
	/// That call still passes through EndTurn's guards.
	/// </summary>
	public static void EnableTurnMode(bool enable, bool waitForCamFocusingEnd = false)
	{
		s_Instance.IniEnableTurnModeCor(enable, waitForCamFocusingEnd);
	}
	
	void IniEnableTurnModeCor(bool enable, bool waitForCamFocusingEnd = false)
	{
		StartCoroutine(EnableTurnModeCor(enable, waitForCamFocusingEnd));
	}
	
	IEnumerator EnableTurnModeCor(bool enable, bool waitForCamFocusingEnd)
	{
		while (CCameraManager.IsCameraFocusing())
		{
			yield return 0;
		}
		
		s_TurnModeActive = enable;
		EndTurn(true);
	}
	
	public static bool IsTurnModeActive()
	{
		return s_TurnModeActive;
	}
	
	public static int GetCurrentTurn()
	{
		return s_CurrentTurn;
	}
	
	public static void SetCurrentTurn(int turn)
	{
		s_CurrentTurn = turn;
	}

	public static bool VisibleEnemiesEnableTurnMode()
	{
		return c_VisibleEnemyEnablesTurnMode;
	}
	
	/// <summary>
	/// Ends the turn only when no operator has AP left while the player's action is awaited. It
	/// does nothing mid-action or during the enemy turn.
	/// </summary>
	public static void CheckForTurnAutoEnd(float delay = 0)
	{
		if (!CCharData.HasAnyOperatorSpareAP() && GetCurrState() == ETurnState.WAITING_FOR_PLR_ACTION)
		{
			EndTurn(false, delay);
		}
	}
	
	/// <summary>
	/// Enabling leaves the action camera and turns off enemy detection. The acting character is
	/// then marked interrupted, or released on disable: the active character during a player
	/// action, or the AI's last processed character during an enemy action.
	/// </summary>
	public static void EnableInterruptMode(bool enable)
	{
		s_Instance.m_TurnInterrupted = enable;		
		
		if (enable &&
			CCameraManager.IsInActionCamera())
		{
			CCameraManager.SwitchBackFromActionCamera();
		}
		
		CCharSenses.SetEnemyDetectionActive(!enable);
		
		if (GetCurrState() == ETurnState.PLR_ACTION_UNDERWAY)
		{
			CCharacterManager.GetActiveChar().SetCharActionInterrupted(enable);
		}
		else if (GetCurrState() == ETurnState.ENM_ACTION_UNDERWAY)
		{
			if (CComputerBrain.GetLastProcessedCharacter())
			{
				CComputerBrain.GetLastProcessedCharacter().SetCharActionInterrupted(enable);
			}
		}
		
		// postpone next actioncam switch
		if (enable == false) // on disable
		{
			// Restarting the timeout by name makes the lock last 5 s from the most recent disable.
			// StopCoroutine by name only stops coroutines that were started with a name, which is
			// why both calls use the string form.
			s_Instance.StopCoroutine("InterruptActionCameraTimeout");
			s_Instance.StartCoroutine("InterruptActionCameraTimeout", 5.0F);
		}
	}
	
	public static bool IsTurnInterrupted()
	{
		return s_Instance.m_TurnInterrupted;	
	}
	
	IEnumerator InterruptActionCameraTimeout(float time)
	{
		m_InterruptActionCameraLock = true;
		
		yield return new WaitForSeconds(time);
		
		m_InterruptActionCameraLock = false;
	}
	
	public static bool IsActionCameraLockedByInterrupt()
	{
		return s_Instance.m_InterruptActionCameraLock;
	}
	
	/// <summary>
	/// The trigger runs at the next switch into the enemy turn and is cleared after it runs.
	/// </summary>
	public static void SetEventTrigToRunAtOpTurnEnd(CEventTrigger trigger)
	{
		s_Instance.m_EventTrigToBeRunAtOpTurnEnd = trigger;
	}
}
