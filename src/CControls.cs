using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

/// <summary>
/// Main class that deals with the control events from the native iOS shell
/// and passes them on to the game logic classes.
///
/// In order for the control events to arrive here, the GameObject this script is attached to must be
/// the current input handler for the iOS shell.
/// It can be set using CInput.SetInputHandler().
/// </summary>
public class CControls : MonoBehaviour, IInputHandler {

	
	//touch drag movement factor when adjusting rotation
	const float ADJUSTROTATION_FACTOR = 0.007f;

	public bool m_DebugMe = false; //enables/disables debug output for this script

	private bool m_TouchStartedOverActiveChar;				//true if a touch started on the currently active character
	/// <summary>
	/// Added to the touch position when placing the ghost so it appears above the finger. Only y is
	/// recomputed in Start.
	/// </summary>
	private Vector2 m_DeviceDragDelta = new Vector2(0f, 25f);//how much character should be raised on iOS (so that drag finger doesn't cover it)
	public static bool s_ButtonControlsEnabled = true;		//master switch for the control system
	
	private bool m_Dragging;								//true when a drag gesture is in progress

	static bool s_HasUsedGamePad = false;					//stores if the game was controlled with a gamepad this app session
	static float s_LastRealTimePressedBack = 0f;			//last time a quit command was executed

	private static float s_LastUserInputTime;				//stores when the user last sent in an input (buttons, touch, keys)

	GameObject m_NonActCharTapped;							//non-active char which has received a touch input this frame

	void Awake() {
		// Adds the MogaInput component only once, even if Awake runs on an object that already has
		// it.
		if(!gameObject.GetComponent<MogaInput>())
			gameObject.AddComponent<MogaInput>();           // add moga controller component if not already there

		RestoreSettings();
    }
	
	/// <summary>
	/// Resets static class vars (should be used for debug purpouses only)
	/// </summary>
	public static void ResetStaticVars() {
		s_ButtonControlsEnabled = true;
		s_HasUsedGamePad = false;
		s_LastRealTimePressedBack = 0f;
		s_LastRealTimeDragged = 0f;
	}
	
	void RestoreSettings() {
		// Nothing to do here
	}

    /// <summary>
    /// Sets the GameObject that gets the control events (CControls script must be on this object)
    /// and sets the factor for drag gestures for iOS devices
    /// </summary>
	void Start() {
		CInput.SetInputHandler(this);       // set the input handler to this script
		// The lift scales with pixel density relative to screen width. For example, 320 dpi on a
		// 1280 px wide screen gives 320 / 1280 * 400 = 100 px, which replaces the default of 25.
		m_DeviceDragDelta.y = Screen.dpi / Screen.width * 400f;
	}
    
	/// <summary>
	/// handle drag release on screen area
	/// </summary>
	/// <param name="touch_pos">Touch position.</param>
	public void Input_Touch_DragReleased(Vector2 touch_pos) {
        m_Dragging = false;
		if(!ResetLastUserInputTime())
			return;
		m_TouchStartedOverActiveChar = false;
        if (!CLevelInit.IsLevelReadyToRun())
            return;

        CCameraManager.DragReleased();
		CGUIHUD.FadeRotateCamButtons(false);
        // Call to the solving of a tap in the 3D environment
        // Pass dragging as true so as not to run the ray cast detection system and still hide the ghost
        Input_Touch_Release(touch_pos, string.Empty, true);
		draggingInEffect = false;
	}

	/// <summary>
	/// Handle the drag release (very close to the release)
	/// </summary>
	public void Input_Touch_DragEndRaw() {
		// draggingInEffect is cleared 0.05 s after the raw drag end, so other scripts that check
		// it during the same moment still see the drag as active.
		StartCoroutine(SetEndDragFlag());
	}
	
	IEnumerator SetEndDragFlag() {
		yield return new WaitForSeconds(0.05f);		
		draggingInEffect = false;
	}
	
	/// <summary>
	/// handle double tap on screen area
	/// </summary>
	/// <param name="screen_touch_pos">Screen touch position.</param>
	public void Input_Touch_DoubleTap(Vector2 screen_touch_pos) {
		
		if(CHeadCam.IsHeadCamActive())
			return;
		if(!ResetLastUserInputTime())
			return;

		CLevelTapSolver.ProcessLevelTap(screen_touch_pos);
    }
    
	/// <summary>
	/// handle multi finger tap
	/// </summary>
	public void Input_Touch_MultiTap()
	{
		CDebugStats.ToggleDebugStats();
	}

	/// <summary>
	/// handle 2 finger pinch to zoom
	/// </summary>
	/// <param name="pinch_delta">Pinch delta.</param>
	public void Input_Touch_Pinch(float pinch_delta) {
		if(CHeadCam.IsHeadCamActive())
			return;
        if (!ResetLastUserInputTime())
            return;

        //if we are in the map camera, control elevation of it
        if (CCameraManager.IsMapCameraActive()) {
        	CCameraMap.ElevateCam(pinch_delta);
        }
        else
        	CCameraManager.ZoomStrategyCamera(10f * pinch_delta);
	}
	
	/// <summary>
	/// handle 2 finger pinch release
	/// </summary>
	public void Input_Touch_PinchRelease() {

        if (!ResetLastUserInputTime())
            return;
		CCameraManager.StrategyCameraPinchRelease();
	}
    
	/// <summary>
	/// handle screen touch, gui button release, keyboard key release, gamepad button release
	/// </summary>
	/// <param name="touch_pos">Touch position</param>
	/// <param name="butt_name">Butt_name: GUI button name that was touched</param>
	public void Input_Touch_Release(Vector2 touch_pos, string butt_name, bool was_dragging = false) {
        
		// With the head camera active, a release only ends its rotation. Touch and drag likewise
		// only start and drive the rotation.
		if(CHeadCam.IsHeadCamActive()) {
			CHeadCam.GetActiveHeadCam().FinishRotation();
			return;
		}

        if (!ResetLastUserInputTime())
            return;
        
        m_TouchStartedOverActiveChar = false;
		//do not react to input
        if(CGUICharIngameTalk.IsActive())
            return;
        if(CGameEvents.IsExtEventActive())
			return;
		if(CGUIHUD.IsMissionTextVisible())
			return;
		if(!CanProcessScreenTouches())
			return;
		if(!CLevelInit.IsLevelReadyToRun())
			return;
		// Input is accepted while waiting for a player action. It is also accepted while a player
		// action is underway, as long as turn mode is not active. Every other turn state drops the
		// release.
		if(CTurnManager.GetCurrState() != ETurnState.WAITING_FOR_PLR_ACTION)
			if(CTurnManager.GetCurrState() != ETurnState.PLR_ACTION_UNDERWAY || CTurnManager.IsTurnModeActive())
				return;
		if(butt_name == "WeaponTrigger")
			return;
        if (CGUIDatapad.IsDatapadActive())
            return;
		
		CGUICtrlHints.HideCtrlHint();
		//we are in grenade spot selection mode
		if(CLevelSpotSelection.IsActive()) {
			if(CLevelSpotSelection.IsCurrPosValid()) {
				CControlEvents.ProcessControlEvents("ThrowGrenade", CLevelSpotSelection.GetParameter(), true, CLevelSpotSelection.GetCurrPos());
			}
			else {
				CLevelSpotSelection.Deactivate(false);
				CGUICtrlHints.HideCtrlHint();
			}
			return;
		}
		//we are in character repositioning
		if(CCharDestGhost.GhostActive() && !CCharDestGhost.FirstSceneTapActive()) {
			if(CCharDestGhost.IsCurrDestValid())
				CCharDestGhost.MoveToCurrDest();
			CCharDestGhost.ShowGhost(false, Vector2.zero);
			return;
		}
		
		//if this isn't a part of a drag, process the input for possible tap
		if(!was_dragging)
			CLevelTapSolver.ProcessLevelTap(touch_pos);
	}
	
	/// <summary>
	/// called when Hold process is aborted when a hold was not sustained
	/// (e.g. a drag that happend after a small hold)
	/// </summary>
	/// <param name="touch_pos">Touch position.</param>
	/// <param name="butt_name">Butt_name: GUI button name that was touched</param>
	public void Input_Touch_HoldRelease(Vector2 touch_pos, string butt_name) {
		if(CHeadCam.IsHeadCamActive())
			return;		
		
		if(!ResetLastUserInputTime())
			return;
		
		// An aborted hold is treated like the end of a drag, so the camera and the ghost are reset
		// the same way.
		Input_Touch_DragReleased(touch_pos);
		if(CCharDestGhost.GhostActive())
			CCharDestGhost.ShowGhost(false, Vector2.zero);
	}
	
	/// <summary>
	/// handle drag
	/// </summary>
	/// <returns>Factor that determines how much the character will be raised</returns>
	/// <param name="drag_delta">Drag delta.</param>
	/// <param name="touch_pos">Touch position.</param>
	/// <param name="drag_delta_total">Drag delta total.</param>
	public float Input_Touch_Drag(Vector2 drag_delta, Vector2 touch_pos, Vector2 drag_delta_total) {
		
        // This is read before m_Dragging is set below, so it is true only on the first drag event
        // of a gesture. It is used to fade the camera buttons once.
        bool just_started_dragging = !m_Dragging;
		if(CHeadCam.IsHeadCamActive()) {
			CHeadCam.GetActiveHeadCam().Rotate(touch_pos);
			return 0f;
		}
		if(!ResetLastUserInputTime())
			return 0f;
		if(!CanProcessScreenTouches())
			return 0f;
		//do not react to input
        if(CGUICharIngameTalk.IsActive())
            return 0f;
        if(CGameEvents.IsExtEventActive())
			return 0f;
		if(CGUIHUD.IsMissionTextVisible())
			return 0f;
		if(CGUIOptions.IsActive())
			return 0f;
		//this is a regular drag
        m_Dragging = true;
        if(!CLevelInit.IsLevelReadyToRun() && !CCameraManager.IsMapCameraActive())
            return 0f;
		if(CLevelSpotSelection.IsActive()) {
			CLevelSpotSelection.UpdatePos(touch_pos);
			return 0f;
		}
        //the touch is started over the gamepad buttons, return
		if(CGUIDatapad.AreGamePadControlsVisible())
			return 0f;

		float raise_factor = 0.0f;
		//we are locked... return 
		if(CGUIDatapad.IsOptionsPanelVisible())
			return 0f;
		//if we are in the datapad, drag just pans the map
		if(CGUIDatapad.IsDatapadActive()) {
            raise_factor = 15f;
        	CCameraMap.MoveCam(drag_delta);
			return raise_factor;
		}
		//show ghost on touch drag
		if(m_TouchStartedOverActiveChar && !CCharDestGhost.GhostActive())
			CCharDestGhost.ShowGhost(true, touch_pos + m_DeviceDragDelta);

		//if a non-active character was tapped, drag makes him active and triggers the ghost
		if(m_NonActCharTapped != null && !CCharDestGhost.GhostActive()) {
			// don't change if we're not in a state where the player can change the current active character
			if(CTurnManager.GetCurrState() != ETurnState.WAITING_FOR_PLR_ACTION) {
				m_NonActCharTapped = null;
				return 0f;
			}
			//make the tapped character current active
            CCharacterManager.SetActiveChar(m_NonActCharTapped, true);
			CCharDestGhost.ShowGhost(true, touch_pos + m_DeviceDragDelta);
			m_NonActCharTapped = null;
			return 0f;
		}
		
		// With the ghost already showing, the drag moves it and leaves the camera alone. If a
		// first scene tap is pending, the ghost is hidden and the drag falls through to camera
		// movement.
		if(CCharDestGhost.GhostActive()) {
			if(!CCharDestGhost.FirstSceneTapActive()) {
				CCharDestGhost.UpdateGhostPos(touch_pos + m_DeviceDragDelta);
				return 0;
			}
			else
				CCharDestGhost.ShowGhost(false, Vector2.zero);
		}
		
		if(!m_TouchStartedOverActiveChar) {
			raise_factor = 5f;
			//drag camera
			CCameraManager.MoveStrategyCamera(drag_delta);
			//fade cam buttons
			if(just_started_dragging)
                CGUIHUD.FadeRotateCamButtons(true);
		}
        return raise_factor;
    }

    /// <summary>
    /// handle screen touch hold
    /// </summary>
    /// <param name="touch_pos">Touch position.</param>
    public void Input_Touch_Hold(Vector2 touch_pos, string butt_name) {
        //hold is not being used currently
    }
    
	/// <summary>
	/// handle screen or GUI button touch
	/// </summary>
	/// <param name="touch_pos">Touch position.</param>
	/// <param name="butt_name">Butt_name: GUI button name that was touched</param>
	public void Input_Touch_Touch(Vector2 touch_pos, string butt_name) {
		bool selected_act_char = false;
		m_NonActCharTapped = null;
		if(CHeadCam.IsHeadCamActive()) {
			CHeadCam.GetActiveHeadCam().StartRotation(touch_pos);
			return;
		}
		
		//do not react to input
		if(CGameEvents.IsExtEventActive())
			return;
		if(CGUIHUD.IsMissionTextVisible())
			return;
		if(!CanProcessScreenTouches())
			return;
		if(!CLevelInit.IsLevelReadyToRun())
			return;
        // During in-game talk, a touch advances the dialog and is not used for selection.
        if(CGUICharIngameTalk.IsActive()) {
        	//force next dialog node
        	CGUICharIngameTalk.ForceNextDialogNode();
        	return;
        }

        m_TouchStartedOverActiveChar = false;		
        // Character capsules are switched out of trigger mode only for the duration of this
        // raycast so they can be hit, then switched back right after. Keep the two toggles around
        // the raycast and nothing else in between.
        CCharacter.ToggleCharsCapsuleIsTrigger(false);
		RaycastHit[] hits = CLevelTapSolver.GetTappedLevelObjects(touch_pos);
        CCharacter.ToggleCharsCapsuleIsTrigger(true);
        float ray_distance_closest = Single.MaxValue;
		int idx_closest = -1;
        bool hit_is_char = false;
        bool closest_is_char = false;
		for(int i = 0; i < hits.Length; i++) {
            hit_is_char = hits[i].collider.GetComponent<CCharacter>() != null;
            // a char beats any object; among chars, or among objects while no char was hit, the closer hit wins
            if((!closest_is_char && hit_is_char) || (hits[i].distance < ray_distance_closest && (hit_is_char || !closest_is_char))) {
                closest_is_char = hit_is_char;
            	idx_closest = i;
				ray_distance_closest = hits[i].distance;
			}
        }
        if(idx_closest != -1 && hits[idx_closest].collider != null) {
			if(hits[idx_closest].collider.gameObject == CCharacterManager.GetActiveCharGO())
				selected_act_char = true;
			else {
				CCharacter cc = hits[idx_closest].collider.gameObject.GetComponent<CCharacter>();
				// A non-active squad member is only remembered as a drag candidate if it belongs
				// to the player, is in the normal state and has action points left. A later drag
				// in Input_Touch_Drag can then make it the active character.
				if(cc && cc.GetCharType() == ECharType.OPERATOR && cc.GetCurrState() == ECharStates.NORMAL && cc.GetCharDataComponent().GetCurrAP() > 0) {
					m_NonActCharTapped = hits[idx_closest].collider.gameObject;
				}
			}
        }
		
		// The touch only counts as starting over the active character while waiting for a player
		// action. Only this flag lets a drag bring up the ghost.
		if(selected_act_char && !CLevelSpotSelection.IsActive()) {
			if(CTurnManager.GetCurrState() == ETurnState.WAITING_FOR_PLR_ACTION)
				m_TouchStartedOverActiveChar = true;
		}
		else if(CLevelSpotSelection.IsActive()) {
			CLevelSpotSelection.UpdatePos(touch_pos);
			return;
		}
	}

    /// <summary>
    /// handle key press
    /// </summary>
    /// <param name="keycode">Keycode.</param>
	public void Input_Button_Debug(KeyCode keycode) {
		CCharacterCreator.RefreshExistingChar(CCharacterManager.GetOperatorForIdx(1).gameObject, false);
    }
	
	/// <summary>
	/// handle back button pressed
	/// </summary>
	public void Input_Button_Back() {
		if(CGUIIngameMenu.IsInGameMenuActive()) {
			Application.Quit();
		}
    }    
	
	/// <summary>
	/// handle menu button pressed
	/// </summary>
	public void Input_Button_Menu() {
		if(!ResetLastUserInputTime())
			return;
    }
	
	public void Input_Touch_DoubleTouch() {
		if(CHeadCam.IsHeadCamActive())
			return;
        
		if(!ResetLastUserInputTime())
			return;
		
		if(!CLevelInit.IsLevelReadyToRun())
			return;
		
		if(!CanProcessScreenTouches())
			return;
		
		//do not react to input
        if(CGameEvents.IsExtEventActive())
			return;
		if(CGUIHUD.IsMissionTextVisible())
			return;
	

		
		if(CLevelTapSolver.GettingSpotActive()) {
			
			CGUIGame.ToggleInfoText(false, EInfoTextType.NONE);
			CLevelTapSolver.ToggleGetSpotMode(false, ESelectSpotMode.GRENADE);
		}
	}
	

	//sets the game pad usage check bool
	public static void SetHasUsedGamePad(bool val) {
		s_HasUsedGamePad = val;
	}
	//returns the game pad usage check bool
	public static bool HasUsedGamePad() {
		return s_HasUsedGamePad;
	}
	
	/// <summary>
	/// Every input handler calls this first. It records the input time for idle tracking. If the
	/// idle fly-through camera is running, it is stopped and false is returned, so the first input
	/// after idling only wakes the game and is not processed further.
	/// </summary>
	public static bool ResetLastUserInputTime() {
		s_LastUserInputTime = Time.time;
		if(CCameraIdleFlyThru.IsActive()) {
			CCameraIdleFlyThru.EnableCam(false);
			return false;
		}
				
		return true;
	}
	
	/// <summary>
	/// called from ANDROID_EVENT_BACK events when they are captured in the shell
	/// also from input events
	/// </summary>
	public static void PressedBack(bool initedByBButton = false) {
		// Back presses less than 0.5 s of real time apart are ignored. Real time is used so the
		// debounce still works when the game time scale is changed.
		if(Time.realtimeSinceStartup - s_LastRealTimePressedBack < 0.5f)
			return;
		
		s_LastRealTimePressedBack = Time.realtimeSinceStartup;

		//main menu?
		if(Application.loadedLevelName.Contains("Scene_Starter")) {
			// On the main menu, only a Back that does not come from the B button quits, and only
			// from the main menu state. Any other press on the starter scene does nothing.
			if(CGUIMainMenu.GetMenuState() == EMainMenuState.MAIN && !initedByBButton)
				Application.Quit();
			return;
		}
		
		//in-game menu? Back quits there (Input_Button_Back)
		if(CGUIIngameMenu.IsInGameMenuActive())
			return;
		
		//armory?
		if(CGUIArmory.armoryActive) {
			GameObject go = GameObject.Find("_GUIEquip/2D Camera/AnchorTop/PanelArmory/BottomPart/ButtonExit");
			if(go)
				go.SendMessage("OnClick");
			return;
		}
		
		//equip screen?
		if(CGUIEquipScreen.IsEquipScreenActive()) {
			GameObject go = GameObject.Find("_GUIEquip/2D Camera/Panel/Panel2/ButtonExit");
			if(go && go.activeInHierarchy)
				go.SendMessage("OnClick");
			return;
		}
		
		//if headcam is active, deactivate it
		if(CHeadCam.IsHeadCamActive()) {
			CHeadCam.Hide();
			return;
		}

        // disable during dialog, allow to skip dialog
		if(CGameEvents.IsExtEventActive())
			return;

        // if dialog is active, deactivate/skip it
	    if(CGUICharIngameTalk.IsActive()) {
	    	CGUICharIngameTalk.ForceNextDialogNode();
	        return;
	    }

		//if a mission text is being displayed
		if(CGUIHUD.IsMissionTextVisible()) {
			GameObject go = GameObject.Find("_GUIHUD/GUICamera/Anchor/Panel HUD/Anchor Middle/MissionTextPanel/ButtonContinue");
			if(go)
				go.SendMessage("OnClick");
			return;
		}
		
		//ctrl panel?
		if(CGUIDatapad.IsControlsPanelVisible()) {
			GameObject go = GameObject.Find("_GUIDatapad/Camera/AnchorCenter/Panel Controls/ButtonExit");
			go.SendMessage("OnClick");
			return;
		}

		//ctrl panel?
		if(CGUIDatapad.IsBasicControlsPanelVisible()) {
			GameObject go = GameObject.Find("_GUIDatapad/Camera/AnchorCenter/Panel Basics/ButtonExit");
			go.SendMessage("OnClick");
			return;
		}

		//gpad ctrl panel?
		if(CGUIDatapad.IsDatapadActive() && CGUIDatapad.AreGamePadControlsVisible()) {
			GameObject go = GameObject.Find("_GUIDatapad/Camera/AnchorCenter/GamePadControlsParent/ButtonExit");
			go.SendMessage("OnClick");
			return;
		}
		
		//keyboard ctrl panel?
		if(CGUIDatapad.IsDatapadActive() && CGUIDatapad.AreKeyboardControlsVisible()) {
			GameObject go = GameObject.Find("_GUIDatapad/Camera/AnchorCenter/KeyboardControlsParent/ButtonExit");
			go.SendMessage("OnClick");
			return;
		}

		//leave options from datapad?
		if(CGUIOptions.IsActive()) {
			// While the audio controls are shown, Back is swallowed here and does not fall through
			// to closing the datapad.
			if(CGUIOptions.audioControlsShown)
				return;
			CGUIOptions.CloseOptions();
			CGUIDatapad.ShowOptions(false);
			return;
		}
		//in datapad?
		if(CGUIDatapad.IsDatapadActive()) {
			GameObject go = GameObject.Find("_GUIDatapad/Camera/AnchorCenterObj/ButtonExit");
			if(go)
			go.SendMessage("OnClick");
			return;
		}
		//in character repos?
		if(CharacterInteractSelection.IsActive()) {
			CharacterInteractSelection.EndSelection();
			return;
		}
		
		//is the options activated?
		if(CGUIOptions.IsActive()) {
			CGUIOptions.CloseOptions();
			return;
		}
		
		//in grenade selection spot mode?
		if(CLevelSpotSelection.IsActive()) {
			CGUICtrlHints.HideCtrlHint();
			CLevelSpotSelection.Deactivate(false);
			return;
		}
		
		//in character reposition mode?
		if(CCharDestGhost.GhostActive()) {
			CCharDestGhost.ShowGhost(false, Vector2.zero);
			return;
		}
		
		//the enemy panel is displayed?
		if(CGUIEnemyPanel.IsPanelVisible()) {
			CGUIEnemyPanel.ToggleEnemyCharPanel(false,null, true);
			CCharacterManager.SetSelectedEnemy(null,false);
			return;
		}

		if(CGUIActCharPanel.IsPanelVisible()) {
			CGUIActCharPanel.ToggleActiveCharPanel(false,0);
			return;
		}

		//otherwise, activate datapad (exit act char menu!)
		if(!CGUIDatapad.IsDatapadActive() && !initedByBButton)
			CGUIDatapad.EnableDatapad(true, false, true);
	}
    

	public static bool GetIgnoreNGUITouch() {
		return false;
	}

	
	/// <summary>
	/// Determines whether this instance can process screen touches.
	/// Basically verifies that touches aren't ignored at the moment
	/// </summary>
	/// <returns>true if this instance can process screen touches; otherwise, false.</returns>
	public static bool CanProcessScreenTouches() {
		//if are the head cam
		if(CHeadCam.IsHeadCamActive())
			return false;
		//if a mission text is up
		if(CGUIHUD.IsMissionTextVisible())
			return false;
		//if the turn was intertupted by someone moving
		if(CTurnManager.IsTurnInterrupted())
			return false;
		//if we are in cutscene
		if(CCutscenesManager.IsCutsceneModeActive())
			return false;
		//if we are in the datapad... control is up to the gui
		if(CGUIDatapad.IsDatapadActive())
			return true;
		
		//inhibit touches if some gui panel or special camera is active, or the enemy is acting
		if(CGUIIngameMenu.IsInGameMenuActive() || CGUIEquipScreen.IsEquipScreenActive() || CCameraSpectate.IsActive()
			|| CCameraIdleFlyThru.IsActive() || CTurnManager.GetCurrState() == ETurnState.ENM_ACTION_UNDERWAY)
			return false;
		return true;
	}
	
	//time since last user interaction in seconds
	public static float GetTimeSinceLastuserInput() {
		// Time.time is game time, so this value does not advance while the time scale is zero.
		return Time.time - s_LastUserInputTime;
	}
    
    public void Input_Touch_DoubleTapRelease(Vector2 touch_pos) {
        //not used on PC
    }
    public void Input_Touch_DoubleDragRelease() {
        //not used on PC
    }
    public void Input_Touch_DoubleDrag(Vector2 drag_delta) {
        //not used on PC
    }
    
    public void Input_Touch_ShortTapRelease(Vector2 touch_pos) {
        //not used
    }
    

    //wrapper for dragging in effect var (uses static to be accessed from other scripts)
	public static bool draggingInEffect {
		get {
			return s_DraggingInEffect;
		}
		set {
			s_DraggingInEffect = value;
		}
	}
	static float s_LastRealTimeDragged = 0f;				//last time a drag event was handled
	static bool s_DraggingInEffect = false;				//true when drag is active on the screen
	
    
    
}
