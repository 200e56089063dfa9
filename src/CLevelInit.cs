/*
 * Bootstraps each scene and acts as a scene-wide singleton holding level and session state. Awake
 * runs first: it restores player preferences, creates the shared manager objects, picks a
 * generated mission (from a debug setting, a save, or at random) and derives the DPI and screen
 * factors. The Start coroutine then runs the level start in order: fade, optional save load,
 * datapad or tutorial, dismissing the loader, the opening dialog and music. Other code reads and
 * changes this state through static accessors that go through s_Instance. Most of these accessors
 * need Awake to have run first, or they dereference a null instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CLevelInit : MonoBehaviour
{
    /// <summary>
    /// Reference DPI and screen width that Awake divides by the real device values to get
    /// m_DPIFactor and m_ScreenFactor.
    /// </summary>
    const float BASE_DEVICE_DPI = 150f;
    const float BASE_DEVICE_WIDTH = 1366f;

    /// <summary>
    /// Major part of the string returned by GetBuildVersion; m_BuildVersionAlt is appended when
    /// positive.
    /// </summary>
    static float m_BuildVersion = 0.31f;

    public GameObject m_SpecialStrategyCam;
    /// <summary>
    /// Overhead camera bounds on the X/Z plane, read through GetOvrhdCamLevelValues.
    /// </summary>
    public Vector2 m_OverheadCamLevelMax = new Vector2(32f, 43f);
    public Vector2 m_OverheadCamLevelMin = new Vector2(-22f,-23f);
    public CGeneratedMissionDef m_DebugGeneratedMission;
    /// <summary>
    /// Mission definition chosen in Awake and passed to CGeneratedMissionDef.InitMission in Start;
    /// it stays null when the level is not a generated mission.
    /// </summary>
    CGeneratedMissionDef m_CurrGeneratedMissionDef;

    [HideInInspector] public bool m_DebugLoadSaveOnInit;
    /// <summary>
    /// Read in Awake from the "DbgGameToLoad" pref. In debug builds a non-empty value makes Start
    /// load that named save.
    /// </summary>
    string m_DebugLoadNamedSaveOnInit = string.Empty;
    public bool m_DebugSkipDatapad;
    public bool m_DebugInfiniteAP;
    public bool m_DebugInfiniteMoveDist;
    public bool m_ShowInvisibleChars;
    public bool m_ShowTutorialHints;
    public bool m_ShowFPS;
    /// <summary>
    /// Both factors scale relative to the base constants and default to 1 until Awake overwrites
    /// them.
    /// </summary>
    float m_DPIFactor = 1f;
    float m_ScreenFactor = 1f;
    /// <summary>
    /// Passed to CTurnManager.EnableTurnMode in Start; LevelStartedInFreeMode reports its inverse.
    /// </summary>
    bool m_StartInTurnMode = true;
    /// <summary>
    /// Stay -1 until StoreLvlAndCampIdxs parses the scene name; -1/-1 is also the pair
    /// LoadMainMenuCor passes as the level to load.
    /// </summary>
    int m_LevelIdx = -1;
    int m_CampaignIdx = -1;
    /// <summary>
    /// Set only through SetNextScene and read back through its getters; nothing else in this class
    /// uses them.
    /// </summary>
    int m_NextSceneCampIdx = -1;
    int m_NextSceneIdx = -1;
    public CCameraStrategy.EInitialCameraRot m_StrategyCameraInitialRotation = CCameraStrategy.EInitialCameraRot.DEG_245;
    public bool m_SkyboxAlwaysOn;
    public bool m_ForceIndoorCamera;

    EGeneratedMissionType m_GeneratedMissionType;
    bool m_IsGeneratedMission;

    EGameLanguage m_CurrentLanguage;
    bool m_GameWasRestored;
    bool m_LoadingInited;
    /// <summary>
    /// Set in OnApplicationQuit. IsGameQutting also returns true when no instance exists.
    /// </summary>
    bool m_GameIsQuitting;
    /// <summary>
    /// Computed from the scene name in SetIsPlayableLvl. IsPlayableLvl can only see it once
    /// s_Instance has been assigned.
    /// </summary>
    bool m_IsLevelPlayable;
    static int m_BuildVersionAlt;
    string m_AndroidBundleId = string.Empty;
    string m_GameVersion = string.Empty;

    /// <summary>
    /// Singleton reference assigned in Awake and cleared by ResetAllStaticVars or ResetInstance;
    /// most static getters dereference it without a null check.
    /// </summary>
    static CLevelInit s_Instance;
    /// <summary>
    /// False until Start marks the level ready; OnApplicationPause only reopens the datapad once
    /// this is true.
    /// </summary>
    bool m_LevelReadyToRun;
    bool m_RunFromLoader;
    EMissionDoneResult m_MissionDone;
    bool m_VeteranModeEnabled;
    bool m_EnhGFXModeEnabled;
    /// <summary>
    /// Counts runs of InitialGameFadeInCor; the typed location text only shows on the first run.
    /// </summary>
    int m_LevelInitedTimes;
    /// <summary>
    /// Skybox material captured in Start so EnableSkybox can restore it after setting
    /// RenderSettings.skybox to null.
    /// </summary>
    Material m_OrigSkyboxMax;

    bool m_Paused;

    /// <summary>
    /// Captured at Start. GetLevelRunTime uses scaled time and GetLevelRealRuntTime uses real time,
    /// so pauses with timeScale 0 count only in the real variant.
    /// </summary>
    float m_LevelStartTime;
    float m_LevelStartRealTime;
    /// <summary>
    /// Time of the last RefreshTimePlayedStat call, so each call adds only the time since the
    /// previous one.
    /// </summary>
    float m_LastLevelTimeRefresh;

    float m_TimePlayerGotControls;

    Vector3 m_MoveAreaCenter;
    /// <summary>
    /// Movement restriction for hold-position missions. It is static so it can be queried without
    /// an instance; ResetAllStaticVars clears only the flag, while the center and radius keep their
    /// last values.
    /// </summary>
    static bool s_MoveOnlyInsideArea = false;
    static Vector3 s_MoveAreaCenter;
    static float s_MoveAreaMaxDistFromCenter = 0f;

    public static bool s_InitActive = false;

    /// <summary>
    /// True from the moment Start calls CLoadGame.Load until 1.5 seconds later; exposed through
    /// ProcessingLoad.
    /// </summary>
    bool m_GameIsBeingLoaded = false;

    /// <summary>
    /// Camera start point above Operator1, found first under _Characters and then anywhere in the
    /// scene. It needs one of these objects to exist, or the position read throws. For example, an
    /// operator at (10, 0, -4) gives (10, 35, -4).
    /// </summary>
    public static Vector3 GetInitMapCamPos()
    {
        GameObject op1Go = GameObject.Find("_Characters/Operator1");
        if (!op1Go)
            op1Go = GameObject.Find("Operator1");

        return new Vector3(op1Go.transform.position.x, 35f, op1Go.transform.position.z);
    }

    /// <summary>
    /// On mobile focus loss this autosaves when allowed, freezes time and records the state in
    /// prefs. On regain it restores time and reopens the datapad. Nothing here runs in the Windows
    /// editor.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        if (Application.platform == RuntimePlatform.WindowsEditor)
            return;

        // The autosave is skipped in the Scene_0_0 level and whenever the turn manager is not
        // waiting for player input, so a save is never taken mid-action.
        if(pause)
        {
            // Auto save.
            if (IsPlayableLvl() && !Application.loadedLevelName.Contains("Scene_0_0") && CTurnManager.GetCurrState() == ETurnState.WAITING_FOR_PLR_ACTION)
                CSaveGame.Save(false);

            PlayerPrefs.SetString("AT_FocusLost", "true");
            // timeScale 0 stops scaled-time gameplay while the app is in the background; the
            // resume branch sets it back to 1.
            Time.timeScale = 0f;
            GA.API.Design.NewEvent ("GameFlow:FocusLost");
        }
        else
        {
            PlayerPrefs.SetString("AT_FocusLost", "false");
            Time.timeScale = 1f;

            // The datapad reopens only on a playable, ready level when no other full-screen UI
            // (menu, equip screen, talk, mission texts) is already showing.
            if (IsPlayableLvl() && !CGUIDatapad.IsDatapadActive() && IsLevelReadyToRun() && !CGUIIngameMenu.IsInGameMenuActive() && 
                !CGUIEquipScreen.IsEquipScreenActive() && !CGUICharIngameTalk.IsActive() && !CGUIHUD.IsMissionTextVisible() &&
                !CGUIHUD.IsMissionEndTextVisible() && IsLevelReadyToRun())
                StartCoroutine(EnableDatapadDelayed(true, false, true));

            GA.API.Design.NewEvent("GameFlow:FocusGained");
        }

    }

    /// <summary>
    /// The 0.05 s delay uses scaled time, so it only elapses once timeScale is non-zero again.
    /// </summary>
    public IEnumerator EnableDatapadDelayed(bool state, bool runAtLvlStart = false, bool calledIgame = false)
    {
        yield return new WaitForSeconds(0.05f);
        CGUIDatapad.EnableDatapad(state, runAtLvlStart, calledIgame);
    }

    /// <summary>
    /// In demo builds, quitting from a playable level is cancelled and the main menu is loaded
    /// instead.
    /// </summary>
    void OnApplicationQuit()
    {
        m_GameIsQuitting = true;

        if (CTools.IsDemo() && IsPlayableLvl())
        {
            Application.CancelQuit();
            LoadMainMenu();
        }
    }

    /// <summary>
    /// Destroying this object resets every static in the game, so the next scene's Awake starts
    /// from clean state.
    /// </summary>
    void OnDestroy()
    {
        ResetAllStaticVars();
    }

    /// <summary>
    /// Clears the static state of the gameplay, GUI, camera and input classes, then destroys the
    /// singleton's GameObject and nulls s_Instance. It needs s_Instance to be set, because its
    /// gameObject is read without a check. Once it has run, any getter that dereferences s_Instance
    /// will throw until a new Awake assigns it again.
    /// </summary>
    public static void ResetAllStaticVars()
    {
        s_MoveOnlyInsideArea = false;

        CSystemInfoLabel.ResetStaticVars();
        CObjectList.ResetStaticVars();
        CGamepadControls.ResetVars();
        CEnhancedGFXFeature.ClearList();
        CCharToCharInteraction.ClearLists();
        CCharacterSpawner.ClearList();
        CKillTrigger.ClearList();
        CArmory.ClearList();
        CStats.ClearList();
        CCharAnimation.ResetStaticVars();
        CConditions.Clear();
        CMortarExplosion.ResetStaticVars();
        CGUIFlyOutText.ResetVars();
        CDebugMessaging.ResetInstance();
        CCharacterManager.ResetStaticVars();
        CText.ResetInstance();
        CGUIIntelPOI.ResetStaticVars();
        CDebugKeyboard.ResetInstance();
        CTurnManager.ResetStatVars();
        CGUIWeaponBar.ResetStaticVars();
        CGUITutorialHints.ResetStaticVars();
        CGUITurnProgressBar.ResetStaticVars();
        CGUIPlacementGhostLabel.ResetStaticVars();
        CGUIPOITree.ResetStaticVars();
        CGUIOptions.ResetStaticVars();
        CGUIMainMenu.ResetStaticVars();
        CGUIIngameMenu.ResetStaticVars();
        CGUIHUD.ResetStaticVars();
        CCharFloatName.ResetStaticVars();
        CGUIHPBar.ResetStaticVars();
        CGUIGameInfo.ResetStaticVars();
        CGUIGame.ResetStaticVars();
        CGUIFPSLabel.ResetStaticVars();
        CGameEvents.ResetStaticVars();
        CGUIEquipScreen.ResetStaticVars();
        CGUIEquip.ResetStaticVars();
        CGUIEnemyPanel.ResetStaticVars();
        CGUIEnemyButton.ResetStaticVars();
        CGUIEndTurn.ResetStaticVars();
        CGUIDebugMenu.ResetStaticVars();
        CGUICtrlHints.ResetStaticVars();
        CGUICoverInfo.ResetStaticVars();
        CGUICharPortrait.ResetStaticVars();
        CGUICharIngameTalk.ResetStaticVars();
        CGUIArmory.ResetStaticVars();
        CGUIActCharPanel.ResetStaticVars();
        CGUIAPPoints.ResetStaticVars();
        CCutscenesManager.ResetStaticVars();
        CLevelTapSolver.ResetStaticVars();
        CInput.ResetStaticVars();
        CCoverEnvSilhouette.ResetStaticVars();
        CControls.ResetStaticVars();
        CCharDestGhost.ResetStaticVars();
        CCameraSpectate.ResetStaticVars();
        CCameraMap.ResetStaticVars();
        CCameraManager.ResetStaticVars();
        CCameraIdleFlyThru.ResetStaticVars();
        CGeneratedMissionDef.ResetStaticVars();
        CTutorial.ResetStaticVars();
        CSpeech.ResetStaticVars();
        CLoadGame.ResetStaticVars();
        CGUIInapp.ResetStaticVars();
        CShooting.ResetStaticVars();
        CGUIHUDInvItems.ResetStaticVars();
        CGUIInAppText.ResetStaticVars();
        CLevelSpotSelection.ResetStaticVars();
        CGUIEnmTurnIndicator.ResetStaticVars();
        CCharPath.ResetStaticVars();
        CTutorial.ResetStaticVars();
        CGUIDatapadCharDot.ResetStaticVars();
        CTriggerZone.ResetStaticVars();
        CExperiencePoints.ResetStaticVars();
        CUnclickableArea.ResetStaticVars();
        CMissionState.ResetStaticVars();
        CCharWalkRange.ResetStaticVars();

        Destroy(s_Instance.gameObject);
        s_Instance = null;
    }

	/// <summary>
	/// Runs the first stage of scene setup. The order matters: s_Instance is assigned before
	/// CreateGOandComponents and the generated-mission block, because both call IsPlayableLvl,
	/// which returns false while s_Instance is null.
	/// </summary>
	void Awake()
	{
        // Get bundle id from Android bundle
        if(string.IsNullOrEmpty(m_AndroidBundleId))
            m_AndroidBundleId = CTools.GetStoredBundleId();
        // On desktop the cursor texture is replaced from Resources only for the Windows player
        // build.
        Debug.Log ("Android bundle id: " + m_AndroidBundleId);

        CTools.SetInvertScreenFlag();

        if(CTools.PlayedOnComputer() && Application.platform == RuntimePlatform.WindowsPlayer)
            Cursor.SetCursor(Resources.Load("Textures/Cursor", typeof(Texture2D)) as Texture2D, Vector2.zero, CursorMode.Auto);

        CTools.StoreScreenAspect();
        SetOverallQuality();
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        RenderSettings.fog = true;

        CTools.SetInitValues();
        SetIsPlayableLvl();

        // Load named saved game
        m_DebugLoadNamedSaveOnInit = PlayerPrefs.GetString("DbgGameToLoad", string.Empty);

        // Init first game start values.
        if(PlayerPrefs.GetString("AT_AlreadyStarted", "false") == "false")
        {
            // Runs once per install. The "AT_AlreadyStarted" pref flips to "true" inside
            // InitFirstGameStartValues, so later launches skip this and the first-start analytics.
            InitFirstGameStartValues();

            GA.API.Quality.NewEvent("FirstGameStart:GFX:", SystemInfo.graphicsDeviceName);
            GA.API.Quality.NewEvent("FirstGameStart:Device:", SystemInfo.deviceModel);
            GA.API.Quality.NewEvent("FirstGameStart:Platform:", Application.platform.ToString());
        }

        // Counted only when Awake runs within the first 50 frames, so scene loads later in the
        // same session do not increment the launch counter. The stored count starts at 1, so the
        // first launch stores 2.
        if (Time.frameCount < 50)
        {
            int gameStartTimes = PlayerPrefs.GetInt("AT_GameStartedTimes", 1);
            PlayerPrefs.SetInt("AT_GameStartedTimes", gameStartTimes + 1);
        }

        // Must come before every call below that goes through IsPlayableLvl or the static getters.
        s_Instance = this;

        CAnalytics.StartSession(EAnalyticsService.LOCALYTICS);

        // Creates manager objects, unlocking data, stats, timing, GUI and floating names before
        // the settings restore below, which calls into some of them.
        CreateGOandComponents();
        CLevelUnlocking.InitLevelUnlocking();
        CStats.PopulateStatsList();
        CRealtimeTiming.Init();
        CGUIGame.CreateGUI();
        CCharFloatName.InitFloatingNames();
        // Has to run in awake - other scripts use it in their Awake.
        CGamepadControls.InitMOGAInputs();

        // Init game DPI factor
        if (Screen.dpi != 0f)
            m_DPIFactor = BASE_DEVICE_DPI / Screen.dpi * 0.25f;
        else
            m_DPIFactor = 0.25f; // Default to a mid option if DPI calc fails.

        // Init game screen factor
        m_ScreenFactor = BASE_DEVICE_WIDTH / (float)Screen.width * 0.25f;

        // Restore options
        CTools.StoreBool(QualitySettings.GetQualityLevel() == 1, "Prefs_UseHightVisQuality", string.Empty);

        // Each setting is restored per player name with a default. The enhanced-graphics flag is
        // written straight back, so the device-based default is persisted on first run.
        m_VeteranModeEnabled = CTools.RestoreBool("Prefs_VeteranDiffEnabled", false, CPlayerID.GetPlayerName());
        m_EnhGFXModeEnabled = CTools.RestoreBool("Prefs_EnhGFXEnabled", CTools.IsDeviceGoodForEnhGFX(), CPlayerID.GetPlayerName());
        CTools.StoreBool(m_EnhGFXModeEnabled, "Prefs_EnhGFXEnabled", CPlayerID.GetPlayerName());

        AudioListener.volume = CTools.RestoreFloat("Prefs_MasterVolume", 0.75f, CPlayerID.GetPlayerName());
        CGameSounds.volume = CTools.RestoreFloat("Prefs_SFXVolume", 1f, CPlayerID.GetPlayerName());
        CMusic.volume = CTools.RestoreFloat("Prefs_MusicVolume", 1f, CPlayerID.GetPlayerName());

        CGamepadControls.SetGamepadAllowed(CTools.RestoreBool("Prefs_GamepadAllowed", true, CPlayerID.GetPlayerName()));

        // Sets m_CurrentLanguage from the stored string, which InitFirstGameStartValues may have
        // set from the system language.
        SetCurrGameLanguage(CTools.RestoreString("Prefs_Language", "ENGLISH", CPlayerID.GetPlayerName()));
        CCameraManager.SetActCamProb(CTools.RestoreString("Prefs_ActCamProb", "LOW", CPlayerID.GetPlayerName()));

        CShadows.EnableShadows(m_EnhGFXModeEnabled);

        // The transition-data object is optional. Without it the mission is treated as generated
        // only if the debug or save paths below say so.
        if(CTransLevelData.s_Instance)
            m_IsGeneratedMission = CTransLevelData.IsGeneratedMission();

        // Check if mission was saved
        bool missionFromSaveFound = false;
        EGeneratedMissionType genMissionType = EGeneratedMissionType.RANDOM;
        // Reads the mission type from a save only when the transition data asks to load one;
        // genMissionType stays RANDOM otherwise.
        if (CTransLevelData.ShouldLoadeSavedGameOnInit())
            missionFromSaveFound = CLoadGame.GetSavedGameGenMissionDef(out genMissionType, string.Empty);

        // By && / || precedence this reads (playable and (generated or debug mission in a debug
        // build)) or (a save is requested and held a generated mission). The save case therefore
        // does not check IsPlayableLvl itself.
        if (IsPlayableLvl() && (m_IsGeneratedMission || 
            (Debug.isDebugBuild && m_DebugGeneratedMission != null)) ||
            (CTransLevelData.ShouldLoadeSavedGameOnInit() && missionFromSaveFound))
        {
            // An assigned debug mission takes priority over both the save and random paths, even
            // in a non-debug build once this block is entered.
            if(m_DebugGeneratedMission != null)
            {
                CGeneratedMissionDef.ClearGameplayFolder(m_DebugGeneratedMission);

                m_CurrGeneratedMissionDef = m_DebugGeneratedMission;
                m_GeneratedMissionType = m_DebugGeneratedMission.GetMissionType();
                m_IsGeneratedMission = true;
            }
            else
            {
                // A restored save only holds the mission type, so a fixed definition object is
                // looked up by path for each type. Any type not listed, RANDOM included, falls
                // back to the kill-terrorist definition.
                if(CTransLevelData.ShouldLoadeSavedGameOnInit() && missionFromSaveFound)
                {
                    m_GeneratedMissionType = genMissionType;
                    m_IsGeneratedMission = true;

                    if(m_GeneratedMissionType == EGeneratedMissionType.ESCAPE_AND_EVASION)
                        m_CurrGeneratedMissionDef = GameObject.Find("_Gameplay/_GeneratedMissions/MissionDefs/TestMissionEscape1").GetComponent<CGeneratedMissionDef>();
                    else if (m_GeneratedMissionType == EGeneratedMissionType.HOLD_POSITION)
                        m_CurrGeneratedMissionDef = GameObject.Find("_Gameplay/_GeneratedMissions/MissionDefs/TestMissionHoldPos1").GetComponent<CGeneratedMissionDef>();
                    else if (m_GeneratedMissionType == EGeneratedMissionType.MOVE_THROUGH)
                        m_CurrGeneratedMissionDef = GameObject.Find("_Gameplay/_GeneratedMissions/MissionDefs/TestMissionMoveThru1").GetComponent<CGeneratedMissionDef>();
                    else
                        m_CurrGeneratedMissionDef = GameObject.Find("_Gameplay/_GeneratedMissions/MissionDefs/TestMissionKillTerrorist1").GetComponent<CGeneratedMissionDef>();
                }
                else
                {
                    // Fresh generated mission: a random available definition of the type requested
                    // by the transition data; its own type then becomes the current one.
                    m_CurrGeneratedMissionDef = CGeneratedMissionDef.GetRandomAvailableGenMission(CTransLevelData.GetGeneratedMissionType());
                    m_GeneratedMissionType = m_CurrGeneratedMissionDef.GetMissionType();
                }

                CGeneratedMissionDef.ClearGameplayFolder(m_CurrGeneratedMissionDef);
            }

            // Objectives and gameplay objects are set up from the chosen type and definition for
            // every path through this block.
            CGeneratedMissionDef.InitGeneratedMissionObjectives(m_GeneratedMissionType);
            CGeneratedMissionDef.InitGameplayObjects(m_CurrGeneratedMissionDef);

            // If hold pos
            if (m_CurrGeneratedMissionDef.m_MissionType == EGeneratedMissionType.HOLD_POSITION)
            {
                // Only move inside area.
                if (m_CurrGeneratedMissionDef.m_MoveZone != null)
                {
                    // Hold-position missions with a move zone limit movement to 20 units around
                    // the zone's position, through the static move-area fields.
                    SetMoveOnlyInsideArea(true);

                    // Store move area center
                    SetMoveAreaCenter(m_CurrGeneratedMissionDef.m_MoveZone.gameObject.transform.position);
                    SetMoveAreaMaxDistFromCenter(20f);
                }
            }
        }

        // Device details are logged only near app launch, under the same 50-frame rule as the
        // launch counter.
        if(Time.frameCount < 50)
            Debug.Log("INIT: res: " + Screen.width + "x" + Screen.height + " Model: " + SystemInfo.deviceModel + " type:  " 
                + SystemInfo.deviceType + " gdid: " + SystemInfo.graphicsDeviceID + " gdname: " + SystemInfo.graphicsDeviceName + " UID: " + SystemInfo.deviceUniqueIdentifier);

        // Lower the resolution if higher than a tresshold
        if(Application.platform == RuntimePlatform.Android && Screen.width > 1790)
        {
            // Example: a 1920x1080 Android screen has aspect 1.777…, so it is set to 1280x720
            // fullscreen. Screens 1790 px wide or less are left alone.
            float oldAspect = (float)Screen.width / (float)Screen.height;
            // Set width and height to 1280 keeping the aspaect ratio.
            Screen.SetResolution(1280, (int)(1280f / oldAspect), true);
        }
    }

	/// <summary>
	/// Second stage of setup, run as a coroutine so it can wait on timers, loading, the datapad,
	/// the loader and dialogs. Player controls stay disabled from early on until either the
	/// no-dialog branch re-enables them or a dialog plays.
	/// </summary>
	IEnumerator Start ()
	{
        m_LevelStartTime = Time.time;
        m_LevelStartRealTime = Time.realtimeSinceStartup;
        m_LastLevelTimeRefresh = m_LevelStartTime;

        CGameSounds.RestoreSoundsEnabledState();

        CharacterInteractSelection.Reset();
        // Per-level lists (armory, enhanced-graphics objects, mission data, loot boxes) are
        // rebuilt before any gameplay starts.
        CArmory.InitArmoryItemList();

        CEnhancedGFXFeature.RefreshObjects();

        CMissionState.ResetMissionData();

        CDifficultySettings.SetDiffChangedDuringMission(false);

        // Init loot boxes.
        CLootBox.InitLevelLootBoxes();

        // Get level init dialog.
        CIngameDialog initDialog = CIngameDialog.GetLevelInitDialog();

        CGamepadControls.EnableControls(false, 0u);
        CInput.EnableSceneTouchControls(false, false);
        CInput.EnableNGUIButtons(false, false);

        // Fog of war follows the stored option, and its surface shaders are switched only when the
        // system exists and the option is on.
        FOWSystem.SetEnabledByOptions(CTools.RestoreBool("Prefs_FOWEnabled", false, CPlayerID.GetPlayerName()));
        if (FOWSystem.instance && FOWSystem.GetEnabledByOptions())
            FOWSystem.SwitchSurfaceShaders(true);

        // Is playable level.
        if (IsPlayableLvl())
        {
            // Playable levels start behind a black fade that is lifted only after turn mode, the
            // optional save load and the tutorial or datapad decision are done.
            CAnalytics.LogEvent(EAnalyticsEvent.LEVEL_STARTED, "LevelName", m_LevelIdx.ToString());

            // Fade to black at start.
            CCameraFade.ShowBlack(true);

            if (m_EnhGFXModeEnabled)
                CCameraManager.GetStrategyCamera().SetCameraObjType(CCameraStrategy.ECameraType.ENHANCED);
            yield return new WaitForSeconds(0.1f);

            // Setup conditions if any are set.
            if (!string.IsNullOrEmpty(CTransLevelData.GetConditionToSetOnLoad()))
                CConditions.Set(CTransLevelData.GetConditionToSetOnLoad(), true);
            // The level is marked ready before turn mode is enabled, so code checking
            // IsLevelReadyToRun during that call already sees true.
            SetLevelReadyToRun(true);
            CTurnManager.EnableTurnMode(m_StartInTurnMode, false);
            yield return new WaitForSeconds(0.1f);
            CGUIEnemyButton.RefreshVisibleEnemiesInfo();

            if (m_IsGeneratedMission)
                 CGeneratedMissionDef.InitMission(m_CurrGeneratedMissionDef);

            bool gameLoaded = false;
            // A load happens when the transition data asks for it or, in debug builds only, when
            // the debug flag or a named debug save is set. CLoadGame.Load gets the named save,
            // which is empty unless the debug pref was set.
            if (CTransLevelData.ShouldLoadeSavedGameOnInit() || 
                Debug.isDebugBuild && m_DebugLoadSaveOnInit || (Debug.isDebugBuild && !string.IsNullOrEmpty(m_DebugLoadNamedSaveOnInit)))
            {
                m_GameWasRestored = true;
                m_GameIsBeingLoaded = true;
                CLoadGame.Load(m_DebugLoadNamedSaveOnInit);

                // Trigger zone entry events are ignored while the restored state settles, then
                // re-enabled after the 1.5 s wait below.
                CTriggerZone.SetIgnoreEntriesEvents(true);

                gameLoaded = true;

                // Clear level init dialog.
                initDialog = null;
            }

            yield return new WaitForSeconds(1.5f);
            m_GameIsBeingLoaded = false;
            if(m_GameWasRestored || Application.loadedLevelName.Contains("Scene_0_0"))
                CGUIEnemyButton.s_CanShowEnemyButtons = true;

            CTriggerZone.SetIgnoreEntriesEvents(false);

            // Only the Scene_0_0 level in basic tutorial mode skips the datapad: it enables the
            // tutorial and sets the "Tutorial" condition at once.
            bool instantInit = Application.loadedLevelName.Contains("Scene_0_0") && CTransLevelData.GetLevelMode() == CTransLevelData.ELevelMode.BASIC_TUTORIAL;
            // The training level in its tutorial mode runs the tutorial; its zone waits for the condition.
            if (instantInit)
            {
                CTutorial.EnableTutorial(true);
                CConditions.Set("Tutorial", true);
            }
            if (gameLoaded || instantInit)
                CCameraFade.FadeFromBlack(0.5f);
            else
            {
                // Other fresh starts freeze time, show the background menu and mission text, and
                // wait while the datapad is active. The wait uses yield return 0, which advances
                // each frame even with timeScale at 0.
                Time.timeScale = 0f;

                // Disable game HUD buttons and show bcg menu.
                CGUIIngameMenu.EnableBcg(true);
                CGUIHUD.EnableHUDButtons(false);
                CGUIHUD.ShowMissionText(true);
                CCameraFade.FadeFromBlack(0.5f);

                while (CGUIDatapad.IsDatapadActive())
                    yield return 0;
            }
        }
        else // Menu or operator selection screen. 
        {
            // Menu and selection scenes only need the ready flag after a short pause.
            yield return new WaitForSeconds(0.1f);
            SetLevelReadyToRun(true);
        }

        // Ambient sounds are toggled to match the global sound setting and rebuilt only when
        // sounds are on.
        if (CAmbientSoundManager.GetInstance())
        {
            CAmbientSoundManager.GetInstance().ToggleSounds(CGameSounds.AreSoundsEnabled());

            if (CGameSounds.AreSoundsEnabled())
                CAmbientSoundManager.GetInstance().RefreshSounds();
        }

        // Spawn XP gathering field boss
        if (Application.loadedLevelName.Contains("Scene_0_0") && CTransLevelData.GetLevelMode() == CTransLevelData.ELevelMode.EXP_ZONES)
            CCharacterSpawner.SpawnCharGroup("GatherXPSpawnGrp", 0);

        // Objects are stored only after loading and spawning are done, so the list includes
        // anything they created.
        CObjectList.StoreObjects();
        CGUIHUD.ShowMenuIcon(true);

        // Toggle skybox
        m_OrigSkyboxMax = RenderSettings.skybox;
        // With m_SkyboxAlwaysOn false this removes the skybox on non-computer platforms in
        // playable levels, subject to EnableSkybox's guards.
        EnableSkybox(m_SkyboxAlwaysOn);

        // Force strategy cam to switch to indoor
        if(m_ForceIndoorCamera)
            CCameraManager.GetStrategyCamera().SwitchCameraMode(ECameraStrategyMode.INDOOR);

        SetTimePlayerGotControls(Time.time);

        // Shut off the loader.
        if(CLoaderScene.s_Instance != null)
        {
            if(CLoaderScene.IsVisible())
                CLoaderScene.Toggle(false, 1.5f);
            m_RunFromLoader = true;
            CLoaderScene.Toggle(false, 0.6f);
            while (CLoaderScene.IsVisible())
                yield return new WaitForFixedUpdate();

            CLoaderScene.DestroyLoader();
        }

        CGUIEnemyButton.RefreshVisibleEnemiesInfo();
        // Cleared so that a later scene load does not restore the save again.
        CTransLevelData.SetLoadSavedGameOnInit(false);

        // Has to go after structure init.
        if (IsPlayableLvl())
        {
            // Start intial level dialog.
            if (initDialog)
            {
                yield return new WaitForSeconds(1f);
                CGUICharIngameTalk.PlayDialog(initDialog, null);
            }
            else // If there's no dialogs at the very start of the map.
            {
                CGamepadControls.EnableControls(true, 0u);
                CInput.EnableSceneTouchControls(true, false);
                CInput.EnableNGUIButtons(true, false);
            }

            yield return new WaitForSeconds(1f);

            // If has talk wait until it ends.
            if(CGUICharIngameTalk.IsActive())
            {
                // Music starts only after any talk has finished, polling once per second and then
                // waiting one more second.
                while (CGUICharIngameTalk.IsActive())
                    yield return new WaitForSeconds(1f);

                yield return new WaitForSeconds(1f);
            }

            // Start jukebox.
            CMusic.StartJukebox();
        }

        // Destroy GUI loader camera.
        if (GameObject.Find("GUILoader"))
		    Destroy (GameObject.Find("GUILoader"));
	}

    /// <summary>
    /// Writes the first-launch defaults: the started flag, starting credits (five times as many in
    /// demo builds) and character skills. The language pref is set only when the system language is
    /// one of the six listed; any other language returns early, leaving the "ENGLISH" default used
    /// when the pref is read.
    /// </summary>
    public static void InitFirstGameStartValues()
    {
        PlayerPrefs.SetString("AT_AlreadyStarted", "true");

        // Set initial credits first just in case.
        if (CTools.IsDemo())
            CCredits.Set(CGameplayInitValues.s_InitalCredits * 5);
        else
            CCredits.Set(CGameplayInitValues.s_InitalCredits);

        // Init skills.
        CGameplayInitValues.SetInitCharacterSkills();

        string langStr = string.Empty;
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Czech: langStr = "CZECH"; break;
            case SystemLanguage.Russian: langStr = "RUSSIAN"; break;
            case SystemLanguage.Italian: langStr = "ITALIAN"; break;
            case SystemLanguage.Spanish: langStr = "SPANISH"; break;
            case SystemLanguage.French: langStr = "FRENCH"; break;
            case SystemLanguage.German: langStr = "GERMAN"; break;
            default: return;
        }

        CTools.StoreString(langStr, "Prefs_Language", CPlayerID.GetPlayerName());
    }

    /// <summary>
    /// Spawns the per-scene prefabs and makes sure _GeneralManager carries each core component
    /// exactly once. The GetComponent checks stop duplicates when the object already has them.
    /// </summary>
    void CreateGOandComponents()
    {
        // Weapon flashes spawner.
        if (IsPlayableLvl())
        {
            // Campaign and level indices are parsed only in playable levels; other scenes keep -1.
            StoreLvlAndCampIdxs();
            CTools.CreateGOFromRes("Prefabs/LevelEssentials/WeaponFlashes", "_WeaponFlashes", string.Empty);
        }

        // Jukebox spawner.
        CTools.CreateGOFromRes("Prefabs/LevelEssentials/Jukebox", "_Jukebox", string.Empty);

        // Generic dialog - game level not specified.
        CTools.CreateGOFromRes("Prefabs/Gameplay/GenericKillEnmFirstDlg", 
            "[Dialog] Generic Kill Enms First", "_Gameplay");

        // Attach essential components to existing general gos
        GameObject gmObj = GameObject.Find("_GeneralManager");
        if (gmObj != null)
        {
            if (gmObj.GetComponent<CText>() == null)
                gmObj.AddComponent<CText>();
            if (gmObj.GetComponent<CLevelSpotSelection>() == null)
                gmObj.AddComponent<CLevelSpotSelection>();
            if (gmObj.GetComponent<CSpeech>() == null)
                gmObj.AddComponent<CSpeech>();
            if (gmObj.GetComponent<CTurnManager>() == null)
                gmObj.AddComponent<CTurnManager>();
            if (gmObj.GetComponent<CPerfInspector>() == null)
                gmObj.AddComponent<CPerfInspector>();
            if (gmObj.GetComponent<CGameEvents>() == null)
                gmObj.AddComponent<CGameEvents>();
        }
    }

    /// <summary>
    /// Parses indices from the scene name, for example "Scene_2_4" splits into ["Scene","2","4"],
    /// giving campaign 2 and level 4. A name without "_" defaults to 1/1. Non-numeric parts would
    /// make int.Parse throw.
    /// </summary>
    void StoreLvlAndCampIdxs()
    {
        if(!Application.loadedLevelName.Contains("_"))
        {
            m_CampaignIdx = 1;
            m_LevelIdx = 1;
            return;
        }

        if(!IsPlayableLvl())
        {
            m_CampaignIdx = -1;
            m_LevelIdx = -1;
            return;
        }

        string[] split = Application.loadedLevelName.Split('_');
        m_CampaignIdx = int.Parse(split[1]);
        m_LevelIdx = int.Parse(split[2]);
    }

    /// <summary>
    /// Returns false before Awake assigns s_Instance, whatever the scene.
    /// </summary>
    public static bool IsPlayableLvl()
    {
        if (!s_Instance)
            return false;

        return s_Instance.m_IsLevelPlayable;
    }

    void SetIsPlayableLvl()
    {
        // A scene counts as playable unless its name contains one of the starter, menu, loader,
        // intro or cutscene markers.
        m_IsLevelPlayable =  !Application.loadedLevelName.Contains("Scene_Starter") &&
                             !Application.loadedLevelName.Contains("Scene_MainMenu") &&
                             !Application.loadedLevelName.Contains("Scene_Loader") &&
                             !Application.loadedLevelName.Contains("Scene_Intro") &&
                             !Application.loadedLevelName.Contains("Cutscene");
    }

    /// <summary>
    /// Example: 0.31 with m_BuildVersionAlt 0 gives "0.31", and with m_BuildVersionAlt 5 gives
    /// "0.31.5". The float is formatted with the current culture.
    /// </summary>
    public static string GetBuildVersion()
    {
        string gameVersion = string.Empty + m_BuildVersion;
        if (m_BuildVersionAlt > 0)
            gameVersion += "." + m_BuildVersionAlt;

        return gameVersion;
    }

    public static void InitialGameFadeInStatic()
    {
        s_Instance.InitialGameFadeIn();
    }

    public void InitialGameFadeIn()
    {
        StartCoroutine(InitialGameFadeInCor());
    }

    /// <summary>
    /// Waits each frame until an active character exists. Then, on the first run only and only when
    /// transition data exists, it types out the localized text with key
    /// "MISSION_&lt;campaign&gt;_&lt;level&gt;_TIMESTAMP" (for example "MISSION_2_4_TIMESTAMP") and
    /// holds for 4 s.
    /// </summary>
    public IEnumerator InitialGameFadeInCor()
	{
        while(!CCharacterManager.GetActiveChar())
            yield return 0;

        // Initial fader.
        if (CTransLevelData.s_Instance != null && m_LevelInitedTimes == 0)
        {
            CGUIGame.ToggleTypeOutLocationText(true, CText.GetText("MISSION_" + GetCurrCampaignIdx() + "_" + GetCurrLevelIdx() + "_TIMESTAMP"), true,
                0.5f, 0.035f);
            yield return new WaitForSeconds(4f);
        }

        m_LevelInitedTimes++;
	}

    /// <summary>
    /// Resets the level mode and moves on. Demo builds always go to campaign 2, level 4; full
    /// builds go to the next level index in the same campaign without checking that it exists.
    /// </summary>
    public static void LoadNextLevel()
    {
        // Clear level mode.
        CTransLevelData.SetLevelMode(CTransLevelData.ELevelMode.NOT_DEF);

        if(CTools.IsDemo())
        {
            LoadScene(2, 4);
        }
        else
        {
	        LoadScene (GetCurrCampaignIdx (), GetCurrLevelIdx () + 1);
        }
    }

    /// <summary>
    /// Every scene change goes through the loader scene, which reads the target indices stored in
    /// the transition data.
    /// </summary>
    public static void LoadScene (int camp_idx, int lvl_idx)
    {
		CTransLevelData.SetLevelToLoadIdx(camp_idx, lvl_idx);
        Application.LoadLevel("Scene_Loader");
    }

    public static void LoadMainMenu()
    {
        s_Instance.StartCoroutine(s_Instance.LoadMainMenuCor());
    }

    /// <summary>
    /// Waits one frame, then for any talk to finish (checked each second), then one more frame
    /// before loading. The -1/-1 target is passed to the loader when returning to the menu.
    /// </summary>
    IEnumerator LoadMainMenuCor()
    {
        // Has to wait a bit first
        yield return 0;

        // Wait until talk is over if active.
        while (CGUICharIngameTalk.IsActive())
            yield return new WaitForSeconds(1f);

        // Wait a bit for char secondary animations to finish
        yield return 0;

        CTransLevelData.SetLevelToLoadIdx(-1, -1);
        Application.LoadLevel("Scene_Loader");
    }
	
    public static void GetOvrhdCamLevelValues(out Vector2 max, out Vector2 min)
    {
        max = s_Instance.m_OverheadCamLevelMax;
        min = s_Instance.m_OverheadCamLevelMin;
    }

    public static float GetBaseDeviceDPI()
    {
        return BASE_DEVICE_DPI;
    }

    public static float GetBaseDeviceWidth()
    {
        return BASE_DEVICE_WIDTH;
    }

    public static float GetDPIFactor()
    {
        return s_Instance.m_DPIFactor;
    }

    public static float GetScreenFactor()
    {
        return s_Instance.m_ScreenFactor;
    }

    public static bool IsLevelReadyToRun()
    {
        if (!s_Instance)
            return false;

        return s_Instance.m_LevelReadyToRun;
    }

    public static void SetLevelReadyToRun(bool is_ready)
    {
        s_Instance.m_LevelReadyToRun = is_ready;
    }

    public static bool IsLevelRunFromLoader()
    {
        return s_Instance.m_RunFromLoader;
    }

    public static void SetMissionDoneState(EMissionDoneResult state)
    {
        s_Instance.m_MissionDone = state;
    }

    public static EMissionDoneResult GetMissionDoneState()
    {
        return s_Instance.m_MissionDone;
    }

    public static int GetCurrCampaignIdx()
    {
        return s_Instance.m_CampaignIdx;
    }

    public static int GetCurrLevelIdx()
    {
        return s_Instance.m_LevelIdx;
    }

    public static bool LevelStartedInFreeMode()
    {
        return !s_Instance.m_StartInTurnMode;
    }

    public static bool CanShowTutorialHints()
    {
        return s_Instance.m_ShowTutorialHints;
    }

    public static bool ShowShowFPS()
    {
        return s_Instance.m_ShowFPS;
    }

    public static bool ShowInvisibleChars()
    {
        return s_Instance.m_ShowInvisibleChars;
    }

    public static EGeneratedMissionType GetGeneratedMissionType()
    {
        return s_Instance.m_GeneratedMissionType;
    }

    public static bool IsGeneratedMission()
    {
        return s_Instance.m_IsGeneratedMission;
    }

    static CGeneratedMissionDef GetCurrGeneratedMissionDef()
    {
        return s_Instance.m_CurrGeneratedMissionDef;
    }

    public static void ResetInstance()
    {
        s_Instance = null;
    }

    /// <summary>
    /// The three debug cheats are off in release builds regardless of the inspector flags, and
    /// those builds never touch s_Instance here.
    /// </summary>
    public static bool WillSkipDatapad()
    {
        if (!Debug.isDebugBuild)
            return false;

        return s_Instance.m_DebugSkipDatapad;
    }

    public static bool InifiniteAPEnabled()
    {
        if (!Debug.isDebugBuild)
            return false;

        return s_Instance.m_DebugInfiniteAP;
    }

    public static bool InfiniteMoveDistEnabled()
    {
        if (!Debug.isDebugBuild)
            return false;

        return s_Instance.m_DebugInfiniteMoveDist;
    }

    public static bool IsVeteranModeEnabled()
    {
        return s_Instance.m_VeteranModeEnabled;
    }

    /// <summary>
    /// Persists the choice per player, switches the difficulty mode to VETERAN or DEFAULT, and
    /// syncs the options checkbox.
    /// </summary>
    public static void EnableVeteranMode(bool enable)
    {
        s_Instance.m_VeteranModeEnabled = enable;
        CTools.StoreBool(s_Instance.m_VeteranModeEnabled, "Prefs_VeteranDiffEnabled", CPlayerID.GetPlayerName());
        if (s_Instance.m_VeteranModeEnabled)
            CDifficultySettings.SetCurrentDiffMode(EDiffMode.VETERAN);
        else
            CDifficultySettings.SetCurrentDiffMode(EDiffMode.DEFAULT);
        CGUIOptions.SetVeteranDiffCheckBox(s_Instance.m_VeteranModeEnabled);
    }

    /// <summary>
    /// The preference is always saved, but the live graphics updates apply only in playable levels.
    /// These are the camera type, zoom limit, checkbox, shadows, enhanced objects, ambient emitters
    /// (rebuilt when sounds are on) and character blob shadows.
    /// </summary>
    public static void EnableEnhGFXMode(bool enable)
    {
        s_Instance.m_EnhGFXModeEnabled = enable;
        CTools.StoreBool(s_Instance.m_EnhGFXModeEnabled, "Prefs_EnhGFXEnabled", CPlayerID.GetPlayerName());

        // Not if not in a game mission level.
        if (!IsPlayableLvl())
            return;

        // Update strategy cam type, which in turns updates char renderers.
        if (s_Instance.m_EnhGFXModeEnabled)
            CCameraManager.GetStrategyCamera().SetCameraObjType(CCameraStrategy.ECameraType.ENHANCED);
        else
            CCameraManager.GetStrategyCamera().SetCameraObjType(CCameraStrategy.ECameraType.BASIC);
        CCameraManager.GetStrategyCamera().UpdateMaxZoomDist();

        CGUIOptions.SetHightGFXCheckBox(s_Instance.m_EnhGFXModeEnabled);

        CShadows.EnableShadows(s_Instance.m_EnhGFXModeEnabled);
        CEnhancedGFXFeature.RefreshObjects();

        // Regenerate ambient emitters for Unity 4.2.
        if (CGameSounds.AreSoundsEnabled() && CAmbientSoundManager.GetInstance())
            CAmbientSoundManager.GetInstance().RefreshSounds();

        // Update char lighting shaders and lights.
        CCharacterManager.ToggleBlobShadows();
    }

    /// <summary>
    /// Before an instance exists this answers from prefs, defaulting to whether the device is rated
    /// good enough for enhanced graphics.
    /// </summary>
    public static bool IsEnhGFXModeEnabled()
    {
        if (!s_Instance)
            return CTools.RestoreBool("Prefs_EnhGFXEnabled", CTools.IsDeviceGoodForEnhGFX(), CPlayerID.GetPlayerName());

        return s_Instance.m_EnhGFXModeEnabled;
    }

    /// <summary>
    /// The guards run in order. On computers a disable is ignored. With m_SkyboxAlwaysOn a disable
    /// is ignored. Non-playable levels are untouched. Enabling restores the material captured in
    /// Start.
    /// </summary>
    public static void EnableSkybox(bool enable)
    {
        // Allow it on PC.
        if (CTools.PlayedOnComputer() && !enable)
            return;

        if (s_Instance.m_SkyboxAlwaysOn && !enable)
            return;

        if (!IsPlayableLvl())
            return;

        if (enable)
            RenderSettings.skybox = s_Instance.m_OrigSkyboxMax;
        else
            RenderSettings.skybox = null;
    }

    public static float GetLevelRunTime()
    {
        return Time.time - s_Instance.m_LevelStartTime;
    }

    public static float GetLevelRealRuntTime()
    {
        return Time.realtimeSinceStartup - s_Instance.m_LevelStartRealTime;
    }

    /// <summary>
    /// Example: last refresh at 100 s and now 130 s adds 30 s to TIME_PLAYED and moves the mark to
    /// 130.
    /// </summary>
    public static void RefreshTimePlayedStat()
    {
        float timeSpentFromLastRefresh = Time.time - s_Instance.m_LastLevelTimeRefresh;
        s_Instance.m_LastLevelTimeRefresh = Time.time;

        CStats.AdjValue(EStats.TIME_PLAYED, 0, timeSpentFromLastRefresh, string.Empty, false, true);
    }

    /// <summary>
    /// Reads the stored language and runs it through SetCurrGameLanguage, which also updates the
    /// instance field and writes the pref back.
    /// </summary>
    public static EGameLanguage GameCurrGameLanguage()
    {
        return SetCurrGameLanguage(CTools.RestoreString("Prefs_Language", "ENGLISH", CPlayerID.GetPlayerName()));
    }

    /// <summary>
    /// Cycles ENGLISH → FRENCH → GERMAN → SPANISH → CZECH → RUSSIAN → ITALIAN → ENGLISH. Any other
    /// value moves to ENGLISH. It then reloads texts and refreshes labels, intel points and
    /// operator buttons.
    /// </summary>
    public static void ChangeCurrGameLanguage()
    {
        EGameLanguage nextLang = EGameLanguage.ENGLISH;
        switch (s_Instance.m_CurrentLanguage)
        {
            case EGameLanguage.ENGLISH: nextLang = EGameLanguage.FRENCH; break;
            case EGameLanguage.FRENCH: nextLang = EGameLanguage.GERMAN; break;
            case EGameLanguage.GERMAN: nextLang = EGameLanguage.SPANISH; break;
            case EGameLanguage.SPANISH: nextLang = EGameLanguage.CZECH; break;
            case EGameLanguage.CZECH: nextLang = EGameLanguage.RUSSIAN; break;
            case EGameLanguage.RUSSIAN: nextLang = EGameLanguage.ITALIAN; break;
            case EGameLanguage.ITALIAN: nextLang = EGameLanguage.ENGLISH; break;
        }

        s_Instance.m_CurrentLanguage = nextLang;
        CTools.StoreString(s_Instance.m_CurrentLanguage.ToString(), "Prefs_Language", CPlayerID.GetPlayerName());
        CText.InitGameTextsStructSt(CText.GetCurrLangSuffix());
        CText.RefreshLabelTexts();
        CGUIIntelPOI.RefreshAllLabels();

        CGUIHUD.RefreshOperatorButtons();
    }

    /// <summary>
    /// Maps a stored name to the enum, with unknown names giving ENGLISH. The pref is first written
    /// as "ENGLISH" and then overwritten with the given string as-is, so an unrecognized value
    /// stays stored while ENGLISH is returned. Without an instance only the pref is written.
    /// </summary>
    public static EGameLanguage SetCurrGameLanguage(string lang)
    {
        if(s_Instance)
            s_Instance.m_CurrentLanguage = EGameLanguage.ENGLISH;
        CTools.StoreString("ENGLISH", "Prefs_Language", CPlayerID.GetPlayerName());

        EGameLanguage toRet = EGameLanguage.ENGLISH;
        switch (lang)
        {
            case "FRENCH": toRet = EGameLanguage.FRENCH; break;
            case "GERMAN": toRet = EGameLanguage.GERMAN; break;
            case "SPANISH": toRet = EGameLanguage.SPANISH; break;
            case "ENGLISH": toRet = EGameLanguage.ENGLISH; break;
            case "CZECH": toRet = EGameLanguage.CZECH; break;
            case "RUSSIAN": toRet = EGameLanguage.RUSSIAN; break;
            case "ITALIAN": toRet = EGameLanguage.ITALIAN; break;
        }

        if(s_Instance)
            s_Instance.m_CurrentLanguage = toRet;
        CTools.StoreString(lang, "Prefs_Language", CPlayerID.GetPlayerName());

        return toRet;
    }

    void SetOverallQuality()
    {
        // A "_UseHalfTextures" resource selects quality level 1; without it level 0 is used.
        GameObject lowResObj = Resources.Load("_UseHalfTextures") as GameObject;
        
        if (lowResObj)
            QualitySettings.SetQualityLevel(1);
        else
            QualitySettings.SetQualityLevel(0);
    }

    public static bool WasGameRestored()
    {
        return s_Instance.m_GameWasRestored;
    }

    public static void SetTimePlayerGotControls(float time)
    {
        s_Instance.m_TimePlayerGotControls = time;
    }

    public static float GetTimePlayerGotControls()
    {
        return s_Instance.m_TimePlayerGotControls;
    }

    public static void SetMoveOnlyInsideArea(bool enabled)
    {
        s_MoveOnlyInsideArea = enabled;
    }

    public static bool GetMoveOnlyInsideArea()
    {
        return s_MoveOnlyInsideArea;
    }

    public static void SetMoveAreaCenter(Vector3 center)
    {
        s_MoveAreaCenter = center;
    }

    public static Vector3 GetMoveAreaCenter()
    {
        return s_MoveAreaCenter;
    }

    public static void SetMoveAreaMaxDistFromCenter(float dist)
    {
        s_MoveAreaMaxDistFromCenter = dist;
    }

    public static float GetMoveAreaMaxDistFromCenter()
    {
        return s_MoveAreaMaxDistFromCenter;
    }

    public static void SetLoadingInited(bool val)
    {
        s_Instance.m_LoadingInited = val;
    }

    public static bool GetLoadingInited()
    {
        return s_Instance.m_LoadingInited;
    }

    public static bool IsGameQutting()
    {
        if (!s_Instance)
            return true;

        return s_Instance.m_GameIsQuitting;
    }

    public static void SetNextScene(int campIdx, int lvlIdx)
    {
        s_Instance.m_NextSceneCampIdx = campIdx;
        s_Instance.m_NextSceneIdx = lvlIdx;
    }

    public static int GetNextSceneCampIdx()
    {
        return s_Instance.m_NextSceneCampIdx;
    }

    public static int GetNextSceneIdx()
    {
        return s_Instance.m_NextSceneIdx;
    }

    /// <summary>
    /// True only during the 1.5 s window after Start begins loading a save.
    /// </summary>
    public static bool ProcessingLoad()
    {
        return s_Instance.m_GameIsBeingLoaded;

    }

    /// <summary>
    /// Loaded from CTools on first access if Awake has not filled it, then cached on the instance.
    /// </summary>
    public static string androidBundleId
    {
        get
        {
            if (string.IsNullOrEmpty(s_Instance.m_AndroidBundleId))
            {
                s_Instance.m_AndroidBundleId = CTools.GetStoredBundleId();
                Debug.Log("Android bundle id: " + s_Instance.m_AndroidBundleId);
            }

            return s_Instance.m_AndroidBundleId;
        }
    }

    /// <summary>
    /// Read from CTools on first access and cached. It is separate from GetBuildVersion, which is
    /// built from the static fields.
    /// </summary>
    public static string gameVersion
    {
        get
        {
            if (string.IsNullOrEmpty(s_Instance.m_GameVersion))
                s_Instance.m_GameVersion = CTools.GetVersionNumFromFile();

            return s_Instance.m_GameVersion;
        }
    }
}
