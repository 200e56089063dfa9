/*
 * Runs the in-game datapad, a paused screen with a tactical map, mission objectives and panels for
 * options and control help. EnableDatapad checks that the level is ready and that no enemy action
 * is underway, then hides HUD elements and calls ToggleGUI. ToggleGUI activates this object and
 * calls ToggleMap, which swaps the strategy camera for a map camera with POIs and character dots;
 * ExitIntel switches the cameras back. The single instance is reached through s_Instance, and
 * boolean flags record how the datapad was opened and which sub-panel is showing. Each panel
 * switch also moves UICamera.selectedObject so gamepad navigation lands on a fitting button.
 */
using UnityEngine;
using System.Collections.Generic;

using ExitGames.Client.Photon;

public class CGUIDatapad : MonoBehaviour
{
	private const float         c_BcgFadeAlpha = 0.25f;

	public Camera               m_DatapadGUICamera;
	public GameObject			m_BlackTile;

	public GameObject			m_ButtonExit;
	public GameObject			m_ButtonRestart;
	public GameObject			m_ButtonMainMenu;
	public GameObject			m_ButtonOptions;
	public GameObject			m_ButtonControls;

	public UILabel				m_BasicControlsLabel;
	public UILabel				m_BasicControlsLargeLabel;
	public UILabel				m_BasicControlsHeaderLabel;
	public UILabel				m_BasicControlsHeaderLabelLarge;
	public UISprite				m_BasicControlsLabelBcg;
	public UISprite				m_BasicControlsLabelHeaderBcg;
	public UISprite				m_BasicControlsLabelBcgLarge;
	public UISprite				m_BasicControlsLabelHeaderBcgLarge;
	public UITexture			m_BasicControlsTexture;

	//---------------------------------------------------------------

	public GameObject			m_OptionsPanel;
	public GameObject			m_ControlsPanel;

    public GameObject           m_ControlsBasicPanel;
    /// <summary>
    /// Current page of the basic-controls help. Valid pages are 0 to 6, and
    /// RefreshBasicControlsContent sends any other value back to 0.
    /// </summary>
    private int                 m_ControlsBasicCurrPageIdx;
    public GameObject           m_ControlsBasicNextPageButt;
    public GameObject           m_ControlsBasicPrevPageButt;

	// Control descriptions for all Gamepads
	public GameObject           m_GamepadControlsParentXbox;
    public GameObject			m_GamepadControlsParentMogaPro;
    public GameObject			m_GamepadControlsParentMogaPocket;
	public GameObject			m_GamepadControlsParentShield;
	public GameObject			m_GamepadControlsParentPS3;

    /// <summary>
    /// Common parent of the per-device gamepad layouts. ShowGamePadControlsScheme activates it,
    /// then activates the child layout that matches the device.
    /// </summary>
    public GameObject           m_GamepadControlsParent;
    public GameObject           m_KeyboardSchemeButton;
    public GameObject           m_KeyboardControlsParent;
    public GameObject           m_ExitControlsButton;
    public GameObject           m_GamepadButton;

	private bool                m_GamePadControlsVisible;
	public GameObject			m_GamepadControlsContButt;
    public GameObject			m_KeyboardControlsContButt;


	//---------------------------------------------------------------

	public GameObject			m_IntelObjectivesParent;
	public UILabel				m_IntelObjectivesText;
	public UILabel				m_IntelObjectivesOptText;

	//---------------------------------------------------------------

	public static CGUIDatapad       s_Instance;
	/// <summary>
	/// Set by ToggleGUI(true) and by EnableDatapad, and cleared on close and by HideAll.
	/// IsDatapadActive reads it, and EnableDatapad uses it to ignore a second open request.
	/// </summary>
	private bool                    m_DatapadIsActive;
	/// <summary>
	/// On close, this flag or m_StartedFromHUD sends control back to play at time scale 1 instead
	/// of to the in-game menu.
	/// </summary>
	private bool                    m_ActivatedAtLvlStart;
	/// <summary>
	/// Cleared each time the GUI is shown; callers read it through GetIsActivatedAtMissionEnd.
	/// </summary>
	private bool					m_ActivatedAtMissionEnd;
	/// <summary>
	/// Set by InitButtonLock together with m_ButtonLockTime. Update clears it once 0.6 s of real
	/// time have passed since that timestamp.
	/// </summary>
	private bool					m_ButtonLockActive;
	private float					m_ButtonLockTime;
	/// <summary>
	/// Holds the calledIgame argument of EnableDatapad. It decides whether closing restores the
	/// in-game menu button and which close path runs, and it is reset after each close.
	/// </summary>
	private bool					m_StartedFromHUD;
	private bool					m_ControlsPanelActive;
	private bool					m_BasicControlsPanelActive;
    private bool                    KeyboardControlsVisible;
    
	//---------------------------------------------------------------
	

	private void Awake()
	{
        // Assigned before ToggleGUI, which reaches this object through s_Instance, so the datapad
        // starts hidden.
        s_Instance = this;
		ToggleGUI(false);
        // The gamepad and exit buttons are linked for up/down navigation only when not played on a
        // computer.
        if (!CTools.PlayedOnComputer())
        {
            // Link So The Buttons 
            m_GamepadButton.GetComponent<UIButtonKeys>().selectOnDown = m_ExitControlsButton.GetComponent<UIButtonKeys>();
            m_ExitControlsButton.GetComponent<UIButtonKeys>().selectOnUp = m_GamepadButton.GetComponent<UIButtonKeys>();
        }

		// Sizes the datapad camera's orthographic view for the current platform and aspect ratio.
		// The lookup expects a child named Camera.
		transform.Find("Camera").camera.orthographicSize = CTools.GetGUIOrtographicsSizeByPlatformAndAspect();
	}

    private void Update()
    {
        // Release the button lock after set amount of time
        if (Time.realtimeSinceStartup - m_ButtonLockTime > 0.6f )
        {
            InitButtonLock(false);
        }
    }
    
    //----------------------------------------------------------------------------------------------

    public static void SetObjectivesText(int special_objectives_idx = 0)
    {
        // Fills the two objective labels with the formatted lists of primary and secondary
        // objectives; ToggleGUI(true) calls this every time.
        SetIntelObjectiveText(CMissionObjective.GetFormatedObjectivesList(CMissionObjective.EMissionObjectiveType.PRIMARY,
                                                                          CMissionObjective.EMissionObjectiveState.NOTDEF));
        SetIntelObjectiveOptText(CMissionObjective.GetFormatedObjectivesList(CMissionObjective.EMissionObjectiveType.SECONDARY,
                                                                             CMissionObjective.EMissionObjectiveState.NOTDEF));
    }

    //----------------------------------------------------------------------------------------------

    public static string GetGeneratedMissionObjText()
    {
        string      missionObjQuest = string.Empty;
        // Maps the generated mission type to a text key. A type not listed here leaves
        // string.Empty as the key passed to the lookup.
        switch (CLevelInit.GetGeneratedMissionType())
        {
            case EGeneratedMissionType.ESCAPE_AND_EVASION: missionObjQuest = "MISSION_BACKGROUND_ESCAPE"; break;
            case EGeneratedMissionType.HOLD_POSITION: missionObjQuest = "MISSION_BACKGROUND_HOLDPOS"; break;
            case EGeneratedMissionType.SEARCH_AND_DESTROY: missionObjQuest = "MISSION_BACKGROUND_SEARCHDESTROY"; break;
            case EGeneratedMissionType.MOVE_THROUGH: missionObjQuest = "MISSION_BACKGROUND_MOVETHROUGH"; break;
        }
        return CText.GetText(missionObjQuest);
    }
    
    //----------------------------------------------------------------------------------------------
	
	public static void EnableDatapad(bool state, bool runAtLvlStart = false, bool calledIgame = false)
	{
		// Opening requires a ready level and no enemy action underway, and it does nothing if the
		// datapad is already open. Closing runs without these checks.
		if (state)
		{
			if (!CLevelInit.IsLevelReadyToRun())
				return;

			// Turn isn't finished yet
			if (CTurnManager.GetCurrState() == ETurnState.ENM_ACTION_UNDERWAY)
				return;

			// Stored before the already-open check, so a repeat call while the datapad is open
			// still overwrites how it was started.
			s_Instance.m_StartedFromHUD = calledIgame;

			if (s_Instance.m_DatapadIsActive)
				return;
			
			CGUIHUD.EnableRotateCamButtons(false);

			CGUIEndTurn.SetTurnAnnouncementText(string.Empty);

			s_Instance.gameObject.SetActive(true); 

			CGUIIngameMenu.ShowInGameMenuButton(false);
			CGamepadControls.EnableControls(false, 962);
			// 962 -> Special game pad code for datapad

			// If datapad is called from ingame menu the object survives over several levels so we are rather forcing this
			SetIsActivatedAtLvlStart(runAtLvlStart);
				
			s_Instance.m_IntelObjectivesParent.SetActive(true);
			
			// ToggleMap, reached through ToggleGUI further down, turns this same background off
			// again when the map opens.
			if (!CGUIIngameMenu.IsInGameMenuActive())
				CGUIIngameMenu.EnableBcg(true);

			CLevelInit.RefreshTimePlayedStat();
		}
		else
		{
			CGUIHUD.EnableRotateCamButtons(true);

			CGamepadControls.EnableControls(true, 0);			

			if (!s_Instance.m_StartedFromHUD)
				CGUIIngameMenu.ShowInGameMenuButton(true);
		}
		// Shared by both directions: the flag and the map-ignored objects follow state, and the
		// HUD pieces below are shown exactly when the datapad is closed.
		s_Instance.m_DatapadIsActive = state;
		CCameraManager.HideMapCamIgnoredObjects(state);

		CGUIHUD.ShowOperatorButtons(!state);
		CGUIHUD.ShowMenuIcon(!state);

		CGUIEnemyButton.ShowTargetButtons(!state);
		CGUIEndTurn.ShowEndTurnButton(!state);

		CCharacterManager.ToggleCharactersVis(!state);

		// ToggleGUI(true) also sets m_DatapadIsActive, selects the exit button and opens the map
		// through ToggleMap. ToggleGUI(false) only deactivates the object and the blinking zones.
		ToggleGUI(state);

		if (!state)
		{
			// When opened from the in-game menu (neither at level start nor from the HUD), focus
			// returns to that menu's Continue button and the time scale is left unchanged.
			// Otherwise play resumes at time scale 1, with target buttons and enemy info restored.
			if (!s_Instance.m_ActivatedAtLvlStart && !s_Instance.m_StartedFromHUD)
			{
                UICamera.selectedObject = GameObject.Find("_GUIHUD/GUICamera/Anchor/Panel InGame Menu/ButtonContinue");
			}
			else
			{
                Time.timeScale = 1;
                CGUIIngameMenu.EnableBcg(false);
                CGUIEnemyButton.ShowTargetButtons(true);
                CGUIEnemyButton.RefreshVisibleEnemiesInfo();
			}
			
			s_Instance.m_StartedFromHUD = false;
		}
		else
		{
			// The selection is cleared now, and the coroutine sets it one frame later.
			// StartCoroutine needs an active GameObject, which ToggleGUI(true) has just provided.
			UICamera.selectedObject = null;
            s_Instance.StartCoroutine(s_Instance.HiliteExitButtonDelayed());
        }
	}


    private System.Collections.IEnumerator HiliteExitButtonDelayed()
    {
        // Waits one frame, then selects the exit button by its scene path and sets the time scale
        // to 0, so time-scaled gameplay stands still while the datapad is open.
        yield return 0;
        UICamera.selectedObject = GameObject.Find("_GUIDatapad/Camera/AnchorCenterObj/ButtonExit");
        Time.timeScale = 0;
    }
    //----------------------------------------------------------------------------------------------
    
    public static void ToggleGUI(bool show)
	{
		// Blinking map zones follow the datapad's visibility in both directions.
		CGUIDatapadBlinkingZone.ToggleZones(show);
		
        s_Instance.gameObject.SetActive(show);
		if(show)
		{
			// Showing the GUI always clears the mission-end flag.
			s_Instance.m_ActivatedAtMissionEnd = false;
			
			// Make sure there is an active audio listener
			if (!CTools.ActiveListenerExists())
				CCameraMap.GetCamera().GetComponent<AudioListener>().enabled = true;

			CText.RefreshLabelTexts();

			SetObjectivesText(0);
			UICamera.selectedObject = s_Instance.m_ButtonExit;
			s_Instance.m_DatapadIsActive = true;
			// Each show rebuilds the map view. The matching teardown is ExitIntel, not
			// ToggleGUI(false).
			ToggleMap(true);
		}
	}
    
    //----------------------------------------------------------------------------------------------
    public static void TogglePOIs(bool show)
    {
        // FindObjectsOfType returns only POIs on active GameObjects, so POIs that are inactive at
        // call time are neither initialised nor disabled.
        CGUIIntelPOI[] GUIIntelPOIs = FindObjectsOfType(typeof(CGUIIntelPOI)) as CGUIIntelPOI[];
        foreach (CGUIIntelPOI script in GUIIntelPOIs)
        {
            if (show)
                script.Init();
            else
                script.Disable();
        }
    }

    //----------------------------------------------------------------------------------------------

    public static void HideAll()
	{
		// Resets the datapad without calling ExitIntel. Character dots are removed and the GUI is
		// hidden, but cameras, fog and POIs are not switched back here.
		CGUIDatapadCharDot.RemoveDots();
		s_Instance.m_DatapadIsActive = false;

		ToggleGUI(false);
	}

    //----------------------------------------------------------------------------------------------

    public static void ToggleMap(bool show)
    {
        // Only the show direction is handled: ToggleMap(false) does nothing, and ExitIntel is the
        // reverse path.
        if (show)
        {
			// Fog is bad in datapad
			RenderSettings.fog = false;

			// For controls differenciation
            s_Instance.m_ButtonExit.GetComponent<UIButtonKeys>().selectOnUp = null;

			// Enables scene touch controls while the map is open; ExitIntel calls the same method
			// with false.
			CInput.EnableSceneTouchControls(true, true);

            CText.RefreshLabelTexts();
			// POIs and the map camera are built here, and ExitIntel removes the POIs and destroys
			// the map camera as the counterpart.
			CGUIPOITree.CreatPOIs();
            CCameraManager.CreateMapCamera();
			CGUIIngameMenu.EnableBcg(false);

            // Strategy camera is off while the map camera is active
            CCameraManager.GetStrategyCamera().GetCameraComponent().enabled = false;
            CCameraManager.SetMapCameraActive(true);
            CGUIDatapadCharDot.ShowCharDots();
            CCameraMap.FadeCameraContrastStat(true);
			CGUIPOITree.EnableCamera(true);
            UICamera.selectedObject = s_Instance.m_ButtonExit;
            TogglePOIs(true);
        }
    }

	//----------------------------------------------------------------------------------------------

	public static void ExitIntel()
	{
		// Undoes ToggleMap(true). Fog is forced on regardless of its earlier setting, and the
		// strategy camera is re-enabled before the map camera is deactivated and destroyed. The
		// ghost camera and floating names are then refreshed against the restored strategy camera.
		RenderSettings.fog = true;

		s_Instance.m_IntelObjectivesParent.SetActive(false);
		CInput.EnableSceneTouchControls(false, true);
		CGUIIngameMenu.EnableBcg(true);

		CCameraManager.GetStrategyCamera().GetCameraComponent().enabled = true;
		CCameraManager.SetMapCameraActive(false);
		CGUIPOITree.RemovePOIs(); 
		CGUIPOITree.EnableCamera(false);
		CCameraMap.DestroyCam();
		CGUIDatapadCharDot.RemoveDots();
		CCameraManager.GetStrategyCamera().RefreshGhostCam();
		CCharFloatName.RefreshCam();

        TogglePOIs(false);
	}
	
	//----------------------------------------------------------------------------------------------
	
	public static void SetIntelObjectiveText(string text)
	{
		s_Instance.m_IntelObjectivesText.text = text;
	}

	//----------------------------------------------------------------------------------------------
	
	public static void SetIntelObjectiveOptText(string text)
	{
		s_Instance.m_IntelObjectivesOptText.text = text;
	}

	//----------------------------------------------------------------------------------------------

	public static bool IsDatapadActive()
	{
		return s_Instance.m_DatapadIsActive;
	}
	
	//----------------------------------------------------------------------------------------------

	public static void SetIsActivatedAtLvlStart(bool val)
	{
		s_Instance.m_ActivatedAtLvlStart = val;
	}
	
	//----------------------------------------------------------------------------------------------	
	
	public static bool GetIsActivatedAtMissionEnd()
	{
		return s_Instance.m_ActivatedAtMissionEnd;
	}
	
	//----------------------------------------------------------------------------------------------
	
	public static bool GetIsActivatedAtLvlStart()
	{
		return s_Instance.m_ActivatedAtLvlStart;
	}

	//----------------------------------------------------------------------------------------------

	private static void InitButtonLock(bool enable)
	{
		// The lock flag doubles as the component's enabled state, so Update runs only while the
		// lock is held. The timestamp is taken on both lock and release.
		s_Instance.m_ButtonLockActive = enable;
		s_Instance.enabled = enable;
		s_Instance.m_ButtonLockTime = Time.realtimeSinceStartup;
	}
	
	//----------------------------------------------------------------------------------------------
	
	public static bool GetButtonLockActive()
	{
		return s_Instance.m_ButtonLockActive;
	}
	
	//----------------------------------------------------------------------------------------------

	public static bool GetWasRunFromHUD()
	{
		return s_Instance.m_StartedFromHUD;
	}
	
	//----------------------------------------------------------------------------------------------
	
	public static void EnableDatapadFeatures(bool show)
	{
		// Shows or hides the five datapad buttons and the objectives block together. ShowOptions
		// hides them while the options panel is open.
		s_Instance.m_ButtonRestart.SetActive(show);
		s_Instance.m_ButtonMainMenu.SetActive(show);
		s_Instance.m_ButtonOptions.SetActive(show);
		s_Instance.m_ButtonControls.SetActive(show);
		s_Instance.m_ButtonExit.SetActive(show);
		
		s_Instance.m_IntelObjectivesParent.SetActive(show);
	}

	//----------------------------------------------------------------------------------------------

	public static void ShowGamePadControlsScheme(bool show)
	{
		// Records visibility for AreGamePadControlsVisible. With a gamepad connected, the scheme's
		// Continue button is selected first, and on hide the datapad exit button replaces it.
		s_Instance.m_GamepadControlsParent.SetActive(show);
		s_Instance.m_GamePadControlsVisible = show;

		if (CGamepadControls.IsGamepadConnected())
			UICamera.selectedObject = s_Instance.m_GamepadControlsContButt;

		if (!show)
		{
            UICamera.selectedObject = s_Instance.m_ButtonExit;
            // Hiding turns off the Xbox, both Moga and the Shield layouts.
            s_Instance.m_GamepadControlsParentXbox.SetActive(false);
            s_Instance.m_GamepadControlsParentMogaPro.SetActive(false);
            s_Instance.m_GamepadControlsParentMogaPocket.SetActive(false);
            s_Instance.m_GamepadControlsParentShield.SetActive(false);
		}
		else
		{
			// Moga control schema differ between pocket and pro
			if (CGamepadControls.s_MogaActive)
			{
				if (CGamepadControls.s_MogaIsPocketVersion)
                {
                    s_Instance.m_GamepadControlsParentMogaPocket.SetActive(true);
					// Textures are loaded by Resources path each time the scheme is shown. A
					// missing asset makes the cast yield null and leaves the texture empty.
					s_Instance.transform.Find("Camera/AnchorCenter/GamePadControlsParent/MogaPocket/ControllerTexture").GetComponent<UITexture>().mainTexture = Resources.Load("Textures/Help_Moga_Pocket_Layout") as Texture2D;
                }
				else
                {
                    s_Instance.m_GamepadControlsParentMogaPro.SetActive(true);
					s_Instance.transform.Find("Camera/AnchorCenter/GamePadControlsParent/MogaPro/ControllerTexture").GetComponent<UITexture>().mainTexture = Resources.Load("Textures/Help_Moga_Pro_Layout") as Texture2D;
				}
			}
			else
			{
				// Without a Moga controller, the layout is chosen in this order: PS3 first, then
				// Shield devices, otherwise Xbox. Shield and Xbox share the GUIGamePadLayout
				// texture.
				if (Application.platform == RuntimePlatform.PS3)
				{
					s_Instance.m_GamepadControlsParentPS3.SetActive(true);
					s_Instance.transform.Find("Camera/AnchorCenter/GamePadControlsParent/PS3/ControllerTexture").GetComponent<UITexture>().mainTexture = Resources.Load("Textures/Help_PS3") as Texture2D;					
				}
				else if (CTools.IsDeviceShield())
				{
					s_Instance.m_GamepadControlsParentShield.SetActive(true);
					s_Instance.transform.Find("Camera/AnchorCenter/GamePadControlsParent/Shield/ControllerTexture").GetComponent<UITexture>().mainTexture = Resources.Load("Textures/GUIGamePadLayout") as Texture2D;
				}
				else
				{
					s_Instance.m_GamepadControlsParentXbox.SetActive(true);
					s_Instance.transform.Find("Camera/AnchorCenter/GamePadControlsParent/Xbox/ControllerTexture").GetComponent<UITexture>().mainTexture = Resources.Load("Textures/GUIGamePadLayout") as Texture2D;
				}
            }
            
			CText.RefreshLabelTexts();
		}
	}

    //----------------------------------------------------------------------------------------------

    public static void ShowKeyboardControlsScheme(bool show)
    {
        // Mirrors ShowGamePadControlsScheme for the keyboard layout, with its own visibility flag
        // and Continue button. Hiding resets the selection to the exit button and also turns off
        // the gamepad layouts.
        s_Instance.m_KeyboardControlsParent.SetActive(show);
        s_Instance.KeyboardControlsVisible = show;

        if (CGamepadControls.IsGamepadConnected())
            UICamera.selectedObject = s_Instance.m_KeyboardControlsContButt;

        if (!show)
        {
            UICamera.selectedObject = s_Instance.m_ButtonExit;
            s_Instance.m_GamepadControlsParentXbox.SetActive(false);
            s_Instance.m_GamepadControlsParentMogaPro.SetActive(false);
            s_Instance.m_GamepadControlsParentMogaPocket.SetActive(false);
            s_Instance.m_GamepadControlsParentShield.SetActive(false);
        }
        else
        {
            s_Instance.transform.Find("Camera/AnchorCenter/KeyboardControlsParent/ControllerTexture").GetComponent<UITexture>().mainTexture = Resources.Load("Textures/Help_keyboard_PC") as Texture2D;

            CText.RefreshLabelTexts();
        }
    }

    //----------------------------------------------------------------------------------------------
    
	public static void ShowControlsPanel(bool show, bool keepBcg = false)
	{
		// activeInHierarchy is false whenever the datapad object itself is inactive. In that case
		// a hide request is ignored and a show request proceeds.
		if (s_Instance.m_ControlsPanel.activeInHierarchy == show)
			return;

		s_Instance.m_ControlsPanelActive = show;
		
		// Equivalent to show || !keepBcg. keepBcg only matters when hiding, where it leaves the
		// black tile up.
		if (show || (!show && !keepBcg))
			s_Instance.m_BlackTile.SetActive(show);

		s_Instance.m_ControlsPanel.SetActive(show);
    
        CText.RefreshLabelTexts();
       

        // Refresh the kb button, since it might contain localized stuff
        GameObject kbButton = GameObject.Find("_GUIDatapad/Camera/AnchorCenter/Panel Controls/ButtonBasics/Label");
        GameObject gpButton = GameObject.Find("_GUIDatapad/Camera/AnchorCenter/Panel Controls/ButtonGamepad/Label");
        // Either label is skipped when its object is not found, and GameObject.Find only finds
        // active objects.
        if (kbButton)
            kbButton.GetComponent<UILabel>().text = CText.GetText("GAME_BASIC_BUTTON"); 
        if (gpButton)
            gpButton.GetComponent<UILabel>().text = CText.GetText("GAME_GAMEPAD_BUTTON"); 
		
		// Focus moves to the panel's exit button only when showing; on hide, the selection is left
		// to the caller.
		if (show)
			UICamera.selectedObject = GameObject.Find("_GUIDatapad/Camera/AnchorCenter/Panel Controls/ButtonExit");
			
	}
	
	//----------------------------------------------------------------------------------------------

	public static bool IsControlsPanelVisible()
	{
		return s_Instance.m_ControlsPanelActive;
	}
	
	//----------------------------------------------------------------------------------------------
    
    public static void ShowBasicControls(bool show)
    {
		// Opening always restarts at page 0, and the visibility flag is set after the content is
		// filled.
		s_Instance.m_ControlsBasicPanel.SetActive(show);
		if (show)
		{
			s_Instance.RefreshBasicControlsContent(0);
			UICamera.selectedObject = GameObject.Find("_GUIDatapad/Camera/AnchorCenter/Panel Basics/ButtonExit");
		}
		s_Instance.m_BasicControlsPanelActive = show;
    }

	//----------------------------------------------------------------------------------------------

	public static bool IsBasicControlsPanelVisible()
	{
		return s_Instance.m_BasicControlsPanelActive;
	}

	//----------------------------------------------------------------------------------------------

    public static void ShowOptions(bool show)
    {
        // The black tile and the options panel are toggled opposite to the datapad buttons, and
        // CGUIOptions is opened or closed to match.
        s_Instance.m_BlackTile.SetActive(show);
        EnableDatapadFeatures(!show);
        s_Instance.m_OptionsPanel.SetActive(show);

		if (!show)
			UICamera.selectedObject = s_Instance.m_ButtonExit;

		if (show)
		{
			CGUIOptions.OpenOptions();
		}
		else
		{
			CGUIOptions.CloseOptions();
		}
			
	}
	
	//----------------------------------------------------------------------------------------------
    
    public static bool IsOptionsPanelVisible()
    {
        // Unlike the other accessors, this one checks s_Instance, so it returns false when no
        // datapad instance exists or it has been destroyed.
        if (!s_Instance)
            return false;
        return s_Instance.m_OptionsPanel.activeInHierarchy;
    }
    
    //----------------------------------------------------------------------------------------------
    
    public static bool AreGamePadControlsVisible()
	{
		return s_Instance.m_GamePadControlsVisible;
	}
    
    //----------------------------------------------------------------------------------------------
    
    public static bool AreKeyboardControlsVisible()
    {
        return s_Instance.KeyboardControlsVisible;
    }
    
    //----------------------------------------------------------------------------------------------
    
	private void ShowBasicControlsNextPage()
	{
		// Next from page 6 asks for page 7, and Prev from page 0 asks for -1. Both land in the
		// default case and show page 0.
		RefreshBasicControlsContent(m_ControlsBasicCurrPageIdx + 1);
	}

	//----------------------------------------------------------------------------------------------

	private void ShowBasicControlsPrevPage()
	{
        RefreshBasicControlsContent(m_ControlsBasicCurrPageIdx - 1);
	}
	
	//----------------------------------------------------------------------------------------------

	private void RefreshBasicControlsContent(int pageIdx)
	{
		// Each call first restores the small layout: picture, label and header with their
		// backgrounds, the previous-page button hidden and the next-page button shown. Pages 5 and
		// above then switch to the large, text-only layout.
		m_ControlsBasicCurrPageIdx = pageIdx;
		
		m_BasicControlsLargeLabel.enabled = false;
		m_BasicControlsLabel.enabled = true;
		m_BasicControlsHeaderLabel.enabled = true;
		m_BasicControlsTexture.enabled = true;
		m_ControlsBasicPrevPageButt.SetActive(false);
		m_ControlsBasicNextPageButt.SetActive(true);

		m_BasicControlsLabelBcgLarge.enabled = false;
		m_BasicControlsLabelHeaderBcgLarge.enabled = false;
		m_BasicControlsLargeLabel.enabled = false;
		m_BasicControlsHeaderLabelLarge.enabled = false;
		m_BasicControlsLabelBcg.enabled = true;
		m_BasicControlsLabelHeaderBcg.enabled = true;

		if (pageIdx >= 5)
		{
			m_BasicControlsLabelBcgLarge.enabled = true;
			m_BasicControlsLabelHeaderBcgLarge.enabled = true;
			m_BasicControlsLargeLabel.enabled = true;

			m_BasicControlsTexture.enabled = false;
			m_BasicControlsLabel.enabled = false;
			m_BasicControlsHeaderLabel.enabled = false;
			m_BasicControlsLabelBcg.enabled = false;
			m_BasicControlsLabelHeaderBcg.enabled = false;
			m_BasicControlsHeaderLabelLarge.enabled = true;
		}
		
		// Pages 0 (movement), 1 and 2 (healing), and 3 and 4 (shooting) each have a picture. Pages
		// 5 and 6 join three tips each, separated by blank lines. Pages 0 to 2 load a PC variant
		// of the picture when played on a computer.
		switch(pageIdx)
		{
		case 0:
			if (CTools.PlayedOnComputer())
				m_BasicControlsTexture.mainTexture = Resources.Load("Textures/Help_movement_PC") as Texture2D;
			else
				m_BasicControlsTexture.mainTexture = Resources.Load("Textures/Help_movement") as Texture2D;
			
			m_BasicControlsLabel.text = CText.GetText("GAME_BASIC_TEXT_1");
			m_BasicControlsHeaderLabel.text = CText.GetText("GAME_BASIC_TEXT_1_HEADER");			
			break;
		case 1:
			if (CTools.PlayedOnComputer())
				m_BasicControlsTexture.mainTexture = Resources.Load("Textures/Help_healing_PC") as Texture2D;
			else
				m_BasicControlsTexture.mainTexture = Resources.Load("Textures/Help_healing") as Texture2D;

			m_BasicControlsLabel.text = CText.GetText("GAME_BASIC_TEXT_2");			
			m_BasicControlsHeaderLabel.text = CText.GetText("GAME_BASIC_TEXT_2_HEADER");			
			break;
		case 2:
			if (CTools.PlayedOnComputer())
				m_BasicControlsTexture.mainTexture = Resources.Load("Textures/Help_healing_PC") as Texture2D;
			else
				m_BasicControlsTexture.mainTexture = Resources.Load("Textures/Help_healing") as Texture2D;

			m_BasicControlsLabel.text = CText.GetText("GAME_BASIC_TEXT_2B");
			m_BasicControlsHeaderLabel.text = CText.GetText("GAME_BASIC_TEXT_2B_HEADER");			
			break;
		case 3:
			m_BasicControlsTexture.mainTexture = Resources.Load("Textures/Help_shooting") as Texture2D;
			m_BasicControlsLabel.text = CText.GetText("GAME_BASIC_TEXT_3");
			m_BasicControlsHeaderLabel.text = CText.GetText("GAME_BASIC_TEXT_3_HEADER");
			break;
		case 4:
			m_BasicControlsTexture.mainTexture = Resources.Load("Textures/Help_shooting") as Texture2D;
			m_BasicControlsLabel.text = CText.GetText("GAME_BASIC_TEXT_3B");
			m_BasicControlsHeaderLabel.text = CText.GetText("GAME_BASIC_TEXT_3B_HEADER");
			break;
		case 5:
			m_BasicControlsHeaderLabelLarge.text = CText.GetText("GAME_BASIC_TEXT_TIPS_HEADER");
			m_BasicControlsLargeLabel.text = CText.GetText("GAME_BASIC_TEXT_TIP_4") + "\n\n" + CText.GetText("GAME_BASIC_TEXT_TIP_1") + "\n\n" + CText.GetText("GAME_BASIC_TEXT_TIP_2");
			break;
		case 6:
			m_BasicControlsHeaderLabelLarge.text = CText.GetText("GAME_BASIC_TEXT_TIPS_HEADER_2");
			m_BasicControlsLargeLabel.text = CText.GetText("GAME_BASIC_TEXT_TIP_3") + "\n\n" + CText.GetText("GAME_BASIC_TEXT_TIP_5") + "\n\n" + CText.GetText("GAME_BASIC_TEXT_TIP_6");
			break;

		// The recursive call sets page 0 and refreshes the labels itself, so this path returns
		// without the final refresh.
		default:
			// Put on first page if we are outside of the bounds
			RefreshBasicControlsContent(0);
			return;
		}

		CText.RefreshLabelTexts();
	}

}
