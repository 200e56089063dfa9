/*
 * Runs the in-game HUD as a scene singleton. Awake stores the instance in s_Instance, and every
 * static method reaches the widgets through it, so none may run before Awake or after
 * ResetStaticVars unless it checks for null first. It lays out, reorders and refreshes the four
 * operator buttons, fades the camera-rotation buttons and toggles the debug condition list. It
 * also scales floating labels by camera distance and runs the mission-start and mission-end
 * panels. The mission-end path decides whether a next level exists and stores it through
 * CLevelInit, and ContinueToNextLevel later reads it back to load the loader scene.
 */
using UnityEngine;
using System.Collections;

public class CGUIHUD : MonoBehaviour
{
    private static CGUIHUD s_Instance;

    public Camera m_HUDCamera;

    public GameObject m_RotateCamButtL;
    public GameObject m_RotateCamButtR;
    /// <summary>
    /// Tracks whether the rotate buttons are at full opacity, so repeated fade requests don't
    /// restart the same tween; it starts false, so the first fade-in request always runs.
    /// </summary>
    bool m_RotateCamButtsVisible = false;

    /// <summary>
    /// AdjustGUISize indexes entries 0 to 3 and CheckButtonOrder copies them into a four-slot
    /// array, so this array is expected to hold four buttons.
    /// </summary>
    public CGUIOperatorButton[] m_OperatorButtons = new CGUIOperatorButton[4];

    private float m_GUIsizeFactor;

    public GameObject m_ActiveCharHUD;

    public UILabel m_DbgConditionsLbl;

    public GameObject m_NextCharButton;

    public UILabel m_ObjectiveUpdateText;

    public GameObject m_MissionTextParent;
    public UILabel m_MissionTextLabel;

    public GameObject m_MenuButton;
    /// <summary>
    /// Set only by ShowMissionText and read by IsMissionTextVisible.
    /// </summary>
    bool m_MissionTextVisible = false;

    public GameObject m_ExitHeadCamModeButton;

    public GameObject m_DemoBuyButton;

    // -----
    public bool m_MissionEndVisible = false;
    public GameObject m_MissionEndParent;
    public UILabel m_MissionEndLabel;
    public UILabel m_MissionEndLabel2;
    public UILabel m_MissionEndNoteText;

    /// <summary>
    /// Exactly one of these two tick sprites is enabled at a time, marking whether the end panel
    /// shows the debrief view or the stats view.
    /// </summary>
    public UISprite m_MissionEndDebriefTick;
    public UISprite m_MissionEndStatsTick;

    // Displayed GUI caching
    CCharFloatName[] m_CachedFloatTexts;
    /// <summary>
    /// Filled only by CacheFloatingObjects and read by UpdateFloatingHUDSize; objects created after
    /// the last caching call are not rescaled.
    /// </summary>
    CGUISpecStateIcon[] m_CachedFloatIcons;
    CItemScreenText[] m_CachedFloastItemTexts;

    // ---------------------------------
    // ---------------------------------

    void Awake()
    {
        // Registering here makes this the instance every static method uses; a second HUD waking
        // later would replace it.
        s_Instance = this;

        // Runs before Start, so operator buttons are laid out before the first frame; the GUI
        // camera's orthographic size is then taken from CTools instead of the scene value.
        AdjustGUISize();

        // Readjust ortographic resolution
        this.gameObject.transform.Find("GUICamera").camera.orthographicSize = CTools.GetGUIOrtographicsSizeByPlatformAndAspect();
    }

    /// <summary>
    /// On high-density screens this resets the four operator buttons to unit scale and spreads them
    /// along x at 110, 339, 567 and 795, about 228 units apart. Nothing is undone when
    /// LargeGUINeeded returns false; the layout stays as it was last set.
    /// </summary>
    void AdjustGUISize()
    {
        if (LargeGUINeeded())
        {
            // Adjust button size
            m_OperatorButtons[0].gameObject.transform.localScale = Vector3.one;
            m_OperatorButtons[0].gameObject.transform.localPosition = new Vector3(110, 0, 0);

            m_OperatorButtons[1].gameObject.transform.localScale = Vector3.one;
            m_OperatorButtons[1].gameObject.transform.localPosition = new Vector3(339, 0, 0);

            m_OperatorButtons[2].gameObject.transform.localScale = Vector3.one;
            m_OperatorButtons[2].gameObject.transform.localPosition = new Vector3(567, 0, 0);

            m_OperatorButtons[3].gameObject.transform.localScale = Vector3.one;
            m_OperatorButtons[3].gameObject.transform.localPosition = new Vector3(795, 0, 0);
        }
    }

    // ---------------------------------

    public static void ResetStaticVars()
    {
        // After this, static methods that use s_Instance without a check will throw until a new
        // HUD wakes.
        s_Instance = null;
    }

    // ---------------------------------

    IEnumerator Start()
    {
        // Reenable camera to refresh HUD's position
        m_HUDCamera.enabled = false;
        m_HUDCamera.enabled = true;

        // Polls once per physics step until the character manager reports an active character;
        // nothing follows the loop, so the coroutine then ends.
        while (CCharacterManager.GetActiveChar() == null)
        {
            yield return new WaitForFixedUpdate();
        }
    }

    // ---------------------------------

    public static void RefreshHUDCam()
    {
        // Same disable/enable toggle as Start, but on the child named GUICamera, looked up on each
        // call instead of using m_HUDCamera.
        Camera guiCam = s_Instance.gameObject.transform.Find("GUICamera").GetComponent<Camera>();

        guiCam.enabled = false;
        guiCam.enabled = true;
    }

    // -------------------------------

    public static void RefreshOperatorButtons()
    {
        // Reapplies the large-GUI layout first, then refreshes buttons only in playable levels,
        // without forcing a fade and without activating them.
        if (s_Instance)
            s_Instance.AdjustGUISize();

        if (CLevelInit.IsPlayableLvl())
            RefreshOperatorButtons(false, true);
    }

    // -------------------------------

    public static void RefreshOperatorButtons(bool forceFade)
    {
        // Shorthand that always passes true for dontActivate.
        RefreshOperatorButtons(forceFade, true);
    }

    // -------------------------------

    public static void RefreshOperatorButtons(bool forceFade, bool dontActivate)
    {
        // Reordering happens before the refresh so each button refreshes with the character index
        // it will show. RefreshButton receives the inverse of dontActivate, so dontActivate true
        // means false for its second argument.
        CheckButtonOrder();

        // Refresh buttons
        foreach (CGUIOperatorButton ob in s_Instance.m_OperatorButtons)
        {
            ob.RefreshButton(forceFade, !dontActivate);
        }
    }

    private static void CheckButtonOrder()
    {
        // Only runs when the loaded level name contains "2_"; elsewhere buttons keep their
        // indices.
        if (!Application.loadedLevelName.Contains("2_"))
            return;

        int[] temp = new int[4];

        for (int i = 0; i < s_Instance.m_OperatorButtons.Length; ++i)
        {
            temp[i] = s_Instance.m_OperatorButtons[i].GetCharIdx();
        }

        // Swapping a sleeping entry with its right neighbour, then checking that neighbour slot
        // next, carries the sleeper to the last slot: [S, A, B, C] becomes [A, S, B, C], then [A,
        // B, S, C], then [A, B, C, S].
        for (int i = 0; i < s_Instance.m_OperatorButtons.Length - 1; ++i)
        {
            if (CCharacterManager.GetCharForIdx(temp[i]).GetCharState() == ECharStates.SLEEPING)
            {
                Debug.Log("FOUND SLEEPING " + i);

                int t = temp[i + 1];
                temp[i + 1] = temp[i];
                temp[i] = t;
            }
        }

        // Writes the new order back to both the button's character index and its CGUIButton event
        // index, keeping the two in step.
        for (int i = 0; i < s_Instance.m_OperatorButtons.Length; ++i )
        {
            s_Instance.m_OperatorButtons[i].SetCharIdx(temp[i]);
            s_Instance.m_OperatorButtons[i].GetComponent<CGUIButton>().m_EventIdx = temp[i];
        }
    }

    // -------------------------------

    public static void ShowOperatorButtonHitEffect(int operatorIdx)
    {
        // Indexes the button array directly, so operatorIdx must be 0 to 3.
        s_Instance.m_OperatorButtons[operatorIdx].ShowHitEffect();
    }

    // -------------------------------

    public static void ShowMenuIcon(bool show)
    {
        // Unlike most static methods here, this one does nothing when no HUD exists.
        if (s_Instance)
            s_Instance.m_MenuButton.SetActive(show);
    }

    // -------------------------------

    public static void ShowOperatorButtons(bool show)
    {
        // Hiding only deactivates each button. Showing goes through the full refresh with forced
        // fade and activation, which also reorders buttons in levels matched by CheckButtonOrder.
        if (show == false)
        {
            foreach (CGUIOperatorButton ob in s_Instance.m_OperatorButtons)
            {
                ob.gameObject.SetActive(show);
            }
        }
        else
        {
            RefreshOperatorButtons(true, false);
        }
    }

    // -------------------------------

    public static void SetActive(bool active)
    {
        s_Instance.gameObject.SetActive(active);

        // Activating shows the end-turn button unless an enemy action is underway; deactivating
        // leaves the end-turn button as it is.
        if (active && CTurnManager.GetCurrState() != ETurnState.ENM_ACTION_UNDERWAY)
            CGUIEndTurn.ShowEndTurnButton(true);
        //enable end turn button
    }

    // --------------------------------

    public static void FadeRotateCamButtonsDelayed(bool fade_in, float time)
    {
        s_Instance.FadeRotateCamButtonsDelayedPub(fade_in, time);
    }

    // ---

    void FadeRotateCamButtonsDelayedPub(bool fade_in, float time)
    {
        // Any pending delayed fade-out is cancelled first. A fade-in request only cancels and does
        // not fade the buttons in, while a fade-out request starts a new timer of time seconds.
        // The coroutine is started by name so that StopCoroutine with the same string can stop it.
        StopCoroutine("FadeOutRotateCamButtonsCor");

        if (!fade_in)
            StartCoroutine("FadeOutRotateCamButtonsCor", time);
    }

    // ---

    IEnumerator FadeOutRotateCamButtonsCor(float time)
    {
        yield return new WaitForSeconds(time);

        FadeRotateCamButtonsPub(false);
    }

    // -------------------------------

    public static void FadeRotateCamButtons(bool fade_in)
    {
        s_Instance.FadeRotateCamButtonsPub(fade_in);
    }

    // ---

    void FadeRotateCamButtonsPub(bool fade_in)
    {
        // This also cancels a pending delayed fade, so an immediate request overrides an earlier
        // delayed one. The visibility flag stops either direction from restarting: fade-in goes to
        // full white in 0.5 s only from the faded state, and fade-out goes to 30% alpha over 2 s
        // only from the visible state.
        StopCoroutine("FadeOutRotateCamButtonsCor");

        if (fade_in && !m_RotateCamButtsVisible)
        {
            m_RotateCamButtsVisible = true;

            TweenColor.Begin(m_RotateCamButtL, 0.5f, Color.white);
            TweenColor.Begin(m_RotateCamButtR, 0.5f, Color.white);
        }
        else if (!fade_in)
        {
            if (m_RotateCamButtsVisible)
            {
                TweenColor.Begin(m_RotateCamButtL, 2.0f, new Color(1, 1, 1, 0.3f));
                TweenColor.Begin(m_RotateCamButtR, 2.0f, new Color(1, 1, 1, 0.3f));

                m_RotateCamButtsVisible = false;
            }
        }
    }

    // -------------------------------

    public static void EnableConditionsList(bool state)
    {
        // The label can only be turned on in debug builds; in other builds a true request still
        // leaves it disabled.
        if (state && Debug.isDebugBuild)
        {
            s_Instance.m_DbgConditionsLbl.enabled = true;
            RefreshDbgCondList();
        }
        else
        {
            s_Instance.m_DbgConditionsLbl.enabled = false;
        }

        // Stores the resulting enabled state, not the requested one, so a non-debug build always
        // saves false.
        CTools.StoreBool(s_Instance.m_DbgConditionsLbl.enabled, "Prefs_DbgCondsShown");
    }

    // -------------------------------

    public static bool CondListShown()
    {
        return s_Instance.m_DbgConditionsLbl.enabled;
    }

    // -------------------------------

    public static void RefreshDbgCondList()
    {
        // Updates the text even while the label is disabled.
        s_Instance.m_DbgConditionsLbl.text = CConditions.GetFormatedCondList();
    }

    // -------------------------------

    public static void EnableRotateCamButtons(bool state)
    {
        s_Instance.m_RotateCamButtL.SetActive(state);
        s_Instance.m_RotateCamButtR.SetActive(state);
    }

    // -------------------------------

    public static void EnableHUDButtons(bool state)
    {
        // Toggles the whole HUD control set together. With true, operator buttons go through
        // RefreshOperatorButtons with forced fade; with false they are just deactivated.
        CGUIHUDInvItems.Show(state);

        s_Instance.m_MenuButton.SetActive(state);

        EnableRotateCamButtons(state);
        CGUIIngameMenu.EnableOpenIngameMenu(state);
        ShowOperatorButtons(state);
        CGUIEndTurn.ShowEndTurnButton(state);
    }

    // -------------------------------

    public static bool UpdateFloatingHUDSize()
    {
        // Returns false and changes nothing when there is no strategy camera or no active
        // character. One scale factor, computed from the active character's distance, is applied
        // to every cached floating name, icon, placement label and item text, so
        // CacheFloatingObjects must have run first.
        if (!CCameraManager.GetStrategyCamera() || !CCharacterManager.GetActiveCharGO())
            return false;

        float scaleFactor = GetFloatingHUDScaleFactor(CCharacterManager.GetActiveCharGO().transform.position);

        foreach (CCharFloatName fname in s_Instance.m_CachedFloatTexts)
        {
            fname.AddjustScaleAndPos(scaleFactor);
        }

        foreach (CGUISpecStateIcon icon in s_Instance.m_CachedFloatIcons)
        {
            icon.AddjustScaleAndPos(scaleFactor);
        }

        CGUIPlacementGhostLabel.AddjustScaleAndPos(scaleFactor);

        foreach (CItemScreenText ist in s_Instance.m_CachedFloastItemTexts)
        {
            ist.AddjustScaleAndPos(scaleFactor);
        }

        return true;
    }

    // -------------------------------

    public static void CacheFloatingObjects()
    {
        s_Instance.CacheFloatingObjectsLocal();
    }

    // --

    void CacheFloatingObjectsLocal()
    {
        // FindObjectsOfType returns only objects active at call time, so this snapshot has to be
        // retaken when floating objects are created or enabled.
        m_CachedFloatTexts = FindObjectsOfType(typeof(CCharFloatName)) as CCharFloatName[];
        m_CachedFloatIcons = FindObjectsOfType(typeof(CGUISpecStateIcon)) as CGUISpecStateIcon[];
        m_CachedFloastItemTexts = FindObjectsOfType(typeof(CItemScreenText)) as CItemScreenText[];
    }

    // -------------------------------

    public static float GetFloatingHUDScaleFactor(Vector3 pos)
    {
        // Scale is inversely proportional to camera distance, with 10 units as the 1:1 point: at
        // 20 units the factor is 0.5, at 5 units it is 2.
        float refDist = 10.0f;

        float dist = Vector3.Distance(CCameraManager.GetStrategyCamera().GetCameraComponent().transform.position, pos);

        return refDist / dist;
    }

    // -------------------------------

    public static void RefreshNextCharButtVisibility()
    {
    }

    // ---

    private static bool ShouldShowNextCharButt()
    {
        // False while enemies act, outside turn mode, or with no active character; otherwise true
        // when the character manager finds another operator, which it signals with an index other
        // than -1.
        if (CTurnManager.GetCurrState() == ETurnState.ENM_ACTION_UNDERWAY
            || CTurnManager.IsTurnModeActive() == false)
            return false;

        if (!CCharacterManager.GetActiveChar())
            return false;

        return CCharacterManager.GetNextActiveOperatorIdx(true, false) != -1;
    }

    // -------------------------------

    IEnumerator DisplayObjectiveLabelLoop(string text)
    {
        // Starts fully transparent and fades in over 0.5 s, holds until 10 s have passed, fades
        // out over 3 s, then deactivates the label 13 s after it began.
        m_ObjectiveUpdateText.gameObject.SetActive(true);

        m_ObjectiveUpdateText.color = new Color(1, 1, 1, 0);
        m_ObjectiveUpdateText.text = text;

        TweenColor.Begin(m_ObjectiveUpdateText.gameObject, 0.5f, Color.white);

        yield return new WaitForSeconds(10.0f);

        TweenColor.Begin(m_ObjectiveUpdateText.gameObject, 3.0f, new Color(1, 1, 1, 0));

        yield return new WaitForSeconds(3.0f);

        m_ObjectiveUpdateText.gameObject.SetActive(false);
    }

    // -------------------------------

    public static void DisplayObjectiveLabel(string text)
    {
        // Stopping by name before starting restarts the whole timeline, so a newer objective
        // replaces the old text and only one loop drives the label.
        s_Instance.StopCoroutine("DisplayObjectiveLabelLoop");
        s_Instance.StartCoroutine("DisplayObjectiveLabelLoop", text);
    }

    // --------------------------------

    public static bool LargeGUINeeded()
    {
        // A dpi of 0 means the platform reported none, and the Windows editor is excluded, so both
        // get normal size. Otherwise dpi divided by pixel width decides: 320 dpi at 1280 pixels
        // gives 0.25, above 0.2, so large; 96 dpi at 1920 gives 0.05, so normal.
        if (Screen.dpi == 0.0f || Application.platform == RuntimePlatform.WindowsEditor)
            return false;

        return Screen.dpi / Screen.width > 0.2f;
    }

    // -------------------------------
    // MISSION TEXT ...

    public static void ShowMissionText(bool show)
    {
        // These indices are only used to build the campaign text key below.
        int campaign = CLevelInit.GetCurrCampaignIdx();
        int level = CLevelInit.GetCurrLevelIdx();

        // ---

        s_Instance.m_MissionTextParent.SetActive(show);
        s_Instance.m_MissionTextVisible = show;

        // Log analytics
        if (show && CLevelInit.IsGeneratedMission())
        {
            // Each shown level posts two events. Generated levels include the generated mission
            // type and the level name; campaign levels include the level name.
            GA.API.Design.NewEvent("GameFlow:AnyGeneratedLevelStarted:" + CLevelInit.GetGeneratedMissionType() + ":" + Application.loadedLevelName);
            GA.API.Design.NewEvent("GameFlow:LevelStarted:" + Application.loadedLevelName + ":Generated:" + CLevelInit.GetGeneratedMissionType());
        }
        else if (show)
        {
            GA.API.Design.NewEvent("GameFlow:AnyCampaignLevelStarted");
            GA.API.Design.NewEvent("GameFlow:LevelStarted:" + Application.loadedLevelName + ":Campaign");
        }

        if (show)
        {
            // Need to make sure the continue button gets the selection
            if (CGamepadControls.IsGamepadConnected())
                UICamera.selectedObject = GameObject.Find("_GUIHUD/GUICamera/Anchor/Panel HUD/Anchor Middle/MissionTextPanel/ButtonContinue");

            // SKIRMISH LEVEL ...
            if (Application.loadedLevelName.Contains("Scene_0_0") && CTransLevelData.GetLevelMode() == CTransLevelData.ELevelMode.EXP_ZONES) // Scene_0_0 - skirmish
            {
                // Skirmish needs both the scene name and the EXP_ZONES level mode; the scene alone
                // falls through to the generated or campaign branches.
                s_Instance.m_MissionTextLabel.text = CText.GetText("MISSION_BACKGROUND_0_2");
            }
            // GENERATED LEVEL ...
            else if (CLevelInit.IsGeneratedMission())
            {
                s_Instance.m_MissionTextLabel.text = CGUIDatapad.GetGeneratedMissionObjText();
            }
            // CAMPAIGN LEVEL ...
            else
            {
                // The key comes from the current indices; campaign 1, level 3 gives
                // MISSION_BACKGROUND_1_3.
                s_Instance.m_MissionTextLabel.text = CText.GetText("MISSION_BACKGROUND_" + campaign + "_" + level);
            }
        }

        // Refresh label texts ...
        CText.RefreshLabelTexts();
    }

    // -------------------------------

    public static bool IsMissionTextVisible()
    {
        return s_Instance.m_MissionTextVisible;
    }

    // -------------------------------

    public static bool IsMissionEndTextVisible()
    {
        return s_Instance.m_MissionEndVisible;
    }

    // -------------------------------

    public static void ShowExitHeadCamModeButton(bool show)
    {
        s_Instance.m_ExitHeadCamModeButton.SetActive(show);

        // Need to make sure the exit button gets the selection
        if (show)
        {
            UICamera.selectedObject = s_Instance.m_ExitHeadCamModeButton;
            // The label text is reset from the DATAPAD_EXIT key on every show, through the child
            // named Label.
            s_Instance.m_ExitHeadCamModeButton.transform.Find("Label").GetComponent<UILabel>().text = CText.GetText("DATAPAD_EXIT");
        }
    }

    // -------------------------------
    // MISSION END TEXT ...

    public static void ShowEndMissionText(bool show)
    {
        // HUD buttons are disabled and the debrief view restored whether the panel is being shown
        // or hidden.
        EnableHUDButtons(false);

        s_Instance.m_MissionEndParent.SetActive(show);

        s_Instance.EndMissionTextShowDebrief();

        s_Instance.m_MissionEndVisible = show;

        CText.RefreshLabelTexts();

        CGUIIngameMenu.EnableBcg(show);

        // The buy button is hidden first and reactivated only for the demo on a computer, where
        // the Debrief button's up-navigation is pointed at it.
        if (s_Instance.m_DemoBuyButton)
            s_Instance.m_DemoBuyButton.SetActive(false);

        if (CTools.IsDemo() && CTools.PlayedOnComputer())
        {
            s_Instance.m_DemoBuyButton.SetActive(true);

            GameObject.Find("_GUIHUD/GUICamera/Anchor/Panel HUD/Anchor Middle/MissionEndPanel/ButtonDebfrief").GetComponent<UIButtonKeys>().selectOnUp = s_Instance.m_DemoBuyButton.GetComponent<UIButtonKeys>();
        }

        //Do the focus then
        if (show)
        {
            // Gamepad focus goes to the Debrief button, the note text is cleared, and the continue
            // button's state and navigation are recomputed.
            UICamera.selectedObject = GameObject.Find("_GUIHUD/GUICamera/Anchor/Panel HUD/Anchor Middle/MissionEndPanel/ButtonDebfrief");

            s_Instance.m_MissionEndNoteText.text = string.Empty;

            // the end screen shows only its own buttons
            if (CGUIActCharPanel.IsPanelVisible()) CGUIActCharPanel.ToggleActiveCharPanel(false, 0);
            if (CGUIEnemyPanel.IsPanelVisible()) CGUIEnemyPanel.ToggleEnemyCharPanel(false);
            CGUIEnemyButton.ShowTargetButtons(false);

            s_Instance.EnableEndMissionContinueButton();
        }
    }

    // ---

    void EndMissionTextShowStats()
    {
        // The tick sprites flip to the stats view. The two labels form columns, with names in the
        // first and values in the second, whose two leading newlines line its rows up under the
        // header and blank line of the first column. The header is wrapped in a colour tag closed
        // by [-].
        m_MissionEndDebriefTick.enabled = false;
        m_MissionEndStatsTick.enabled = true;

        // First row
        m_MissionEndLabel.text =
              "[000000]" + CText.GetText("DATAPAD_STATS") + "[-]\n\n"
            + CText.GetText("MISSION_STATS_XP") + "\n"
            + CText.GetText("MISSION_STATS_CREDITS") + "\n\n"
            + CStats.GetFormatedStatNameColumn(EGameStatType.LEVEL);

        // Second row
        m_MissionEndLabel2.text =
              "\n\n"
            + CStats.GetXPAcquiredInLvl() + "\n"
            + CStats.GetCreditsAcquiredInLvl() + "\n\n"
            + CStats.GetFormatedStatValColumn(EGameStatType.LEVEL);
    }

    // ---

    void EnableEndMissionContinueButton()
    {
        // Get continue button
        GameObject butt_continue = GameObject.Find("_GUIHUD/GUICamera/Anchor/Panel HUD/Anchor Middle/MissionEndPanel/ButtonContinue");
        // Buttons are found by full hierarchy path, so renaming any object in that path makes
        // these lookups return null.
        GameObject butt_stats = GameObject.Find("_GUIHUD/GUICamera/Anchor/Panel HUD/Anchor Middle/MissionEndPanel/ButtonStats");
        GameObject butt_restart = GameObject.Find("_GUIHUD/GUICamera/Anchor/Panel HUD/Anchor Middle/MissionEndPanel/ButtonRestart");

        // Is next scene present ...
        bool havenex_scene = false;

        // Get scene to load idxs ...
        int sceneCampIdx = -1;
        // Branches are checked in order. Failure or a generated mission gives no next scene, and
        // so does the last demo level. Any other demo level goes to campaign 2, level 4, and the
        // basic tutorial in campaign 0 goes to 101, 1. Campaign levels below 5 go to the next
        // level, so 1, 2 leads to 1, 3. Everything else keeps -1, -1, which means no next scene.
        int sceneIdx = -1;

        // FAILED MISSION ...
        if (CMissionState.s_MissionFailed || CLevelInit.IsGeneratedMission())
        {
            havenex_scene = false;
        }

        // DEMO LEVELS ...
        else if (CTools.IsDemo() && Application.loadedLevelName.Contains("Scene_2_4"))  // last demo level ...
        {
            havenex_scene = false;
        }

        else if (CTools.IsDemo())
        {
            havenex_scene = true;
            sceneCampIdx = 2;
            sceneIdx = 4;
        }

        // BASIC TUTORIAL ...
        else if (CLevelInit.GetCurrCampaignIdx() == 0 && CTransLevelData.GetLevelMode() == CTransLevelData.ELevelMode.BASIC_TUTORIAL)
        {
            havenex_scene = true;
            sceneCampIdx = 101;
            sceneIdx = 1;       
        }

        // ARMANTE ...
        else if (CLevelInit.GetCurrCampaignIdx() > 0 && CLevelInit.GetCurrLevelIdx() < 5)
        {
            havenex_scene = true;
            sceneCampIdx = CLevelInit.GetCurrCampaignIdx();
            sceneIdx = CLevelInit.GetCurrLevelIdx() + 1;
        }

        // Store next scene for levelLoader
        CLevelInit.SetNextScene(sceneCampIdx, sceneIdx);

        // The pair is stored before this check, so a missing next scene is stored as -1, -1 and
        // overwrites any earlier target.
        if (!havenex_scene)
        {
            //Move it out of the way if there's no next level
            butt_continue.transform.localPosition = new Vector3(99999f, 9999999f, 999999f); //Hide it further just in case
        }

        // Set activity
        butt_continue.SetActive(havenex_scene);

        // With a continue button, gamepad navigation runs stats, continue, restart from top to
        // bottom; without it, stats links straight to restart.
        if (havenex_scene)
        {
            butt_continue.GetComponent<UIButtonKeys>().selectOnUp = butt_stats.GetComponent<UIButtonKeys>();
            butt_continue.GetComponent<UIButtonKeys>().selectOnDown = butt_restart.GetComponent<UIButtonKeys>();

            butt_stats.GetComponent<UIButtonKeys>().selectOnDown = butt_continue.GetComponent<UIButtonKeys>();
            butt_restart.GetComponent<UIButtonKeys>().selectOnUp = butt_continue.GetComponent<UIButtonKeys>();
        }
        else
        {
            butt_stats.GetComponent<UIButtonKeys>().selectOnDown = butt_restart.GetComponent<UIButtonKeys>();
            butt_restart.GetComponent<UIButtonKeys>().selectOnUp = butt_stats.GetComponent<UIButtonKeys>();
        }
    }

    // --------------------------------

    void ContinueToNextLevel()
    {
        // Get scene to load idxs ...
        int sceneCampIdx = CLevelInit.GetNextSceneCampIdx();
        int sceneIdx = CLevelInit.GetNextSceneIdx();

        // Relies on EnableEndMissionContinueButton having stored the pair; -1 in either index
        // means there is nothing to load. The level mode is reset to NOT_DEF before the target is
        // set, and loading goes through Scene_Loader.
        if (sceneCampIdx != -1 && sceneIdx != -1)
        {
            CTransLevelData.SetLevelMode(CTransLevelData.ELevelMode.NOT_DEF);
            CTransLevelData.SetLevelToLoadIdx(sceneCampIdx, sceneIdx);
            Application.LoadLevel("Scene_Loader");
        }
    }

    // --------------------------------

    void Operator1ButtDblClck()
    {
        // Each of these four double-click handlers passes a fixed character index, 0 to 3, to
        // CHeadCam.InitHeadCam.
        CHeadCam.InitHeadCam(CCharacterManager.GetCharForIdx(0));
    }

    // ---

    void Operator2ButtDblClck()
    {
        CHeadCam.InitHeadCam(CCharacterManager.GetCharForIdx(1));
    }

    // ---

    void Operator3ButtDblClck()
    {
        CHeadCam.InitHeadCam(CCharacterManager.GetCharForIdx(2));
    }

    // ---

    void Operator4ButtDblClck()
    {
        CHeadCam.InitHeadCam(CCharacterManager.GetCharForIdx(3));
    }

    // --------------------------------

    void EndMissionTextShowDebrief()
    {
        // Switches the ticks back to the debrief view and clears the second column that the stats
        // view fills.
        m_MissionEndDebriefTick.enabled = true;
        m_MissionEndStatsTick.enabled = false;

        m_MissionEndLabel.text = CMissionState.GetMissionResultText();
        m_MissionEndLabel2.text = string.Empty;
    }

    // ---

    void QuitHeadCamMode()
    {
        CHeadCam.Hide();
    }

    // --------------------------------

    void BuyGame()
    {
        // Picks a store page by platform: computer builds first, then iPhone, and every other
        // platform gets the third page.
        if (CTools.PlayedOnComputer())
            Application.OpenURL("http://store.steampowered.com/app/224860/");
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
            Application.OpenURL("https://itunes.apple.com/us/app/arma-tactics/id691987312?ls=1&mt=8");
        else
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.telvirix.at");
    }

    // ---------------------------------
}
