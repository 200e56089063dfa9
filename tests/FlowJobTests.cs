using System.IO;
using UnityEngine;
using Xunit;
using static World;

// The game's flow: start-up, the loader, level start, the turn cycle, save and load, the back button and scene changes.
public class FlowJobTests
{
	static int FramesUntil(System.Func<bool> done, int maxFrames)
	{
		int f = 0;
		for (; f < maxFrames && !done(); f++)
			Engine.RunFrames(1);
		return f;
	}

	static string Scene { get { return Application.loadedLevelName; } }

	static bool PlayerTurn(int turn)
	{
		return CTurnManager.GetCurrentTurn() == turn && CTurnManager.GetCurrState() == ETurnState.WAITING_FOR_PLR_ACTION;
	}

	// Escape, pressed after the given frames
	static void Back(int wait = 16)
	{
		Engine.RunFrames(wait);
		Engine.PressKey(KeyCode.Escape);
		Engine.RunFrames(1);
	}

	// loads through the loader and waits for the level's mission text
	static void LevelLoaded(string scene)
	{
		Assert.True(FramesUntil(() => Scene == scene, 40) < 40);
		Assert.True(FramesUntil(CGUIHUD.IsMissionTextVisible, 90) < 90);
	}

	// Off Android the downloader opens the menu at once; on Android it offers the download and opens the menu once the file is there.
	[Fact]
	public void StartUpGoesFromTheDownloaderToTheMenu()
	{
		World.Fresh();
		World.Load("Scene_Downloader");
		Assert.Equal("Scene_Starter", Scene);
		Assert.NotNull(Object.FindObjectOfType(typeof(CGUIMainMenu)));

		World.Fresh("Android");
		World.Load("Scene_Downloader", 2f);
		Assert.Equal("Scene_Downloader", Scene);
		Assert.Contains("The game needs to download 200MB of game content.\nIt's recommended to use WIFI connection.", Engine.GUILabels);
		Assert.Contains("Start Download", Engine.GUILabels);
		Program.Run("guiclick Start Download");
		Assert.True(FramesUntil(() => Scene == "Scene_Starter", 30) < 30);
		Assert.True(File.Exists(Path.Combine(World.DataPath, "obb", "main.1.obb")));

		// the file fetched, the next start loads without a click
		World.Load("Scene_Downloader");
		Assert.Equal(new[] { "LOADING. PLEASE WAIT." }, Engine.GUILabels.ToArray());
		World.Run(0.6f);
		Assert.Equal("Scene_Starter", Scene);
	}

	// Each menu entry loads its level with the mode it names, clearing what an earlier entry set; outside the tutorial mode the training's zone and kills move no tutorial.
	[Fact]
	public void MainMenuEntriesStartTheirModes()
	{
		World.Fresh();
		World.FromMenu("ButtonTraining");
		Assert.Equal("Scene_0_0", Scene);
		Assert.Equal(CTransLevelData.ELevelMode.BASIC_TUTORIAL, CTransLevelData.GetLevelMode());
		Assert.True(CTutorial.IsActive());

		World.FromMenu("ButtonExpZones");
		Assert.Equal(CTransLevelData.ELevelMode.EXP_ZONES, CTransLevelData.GetLevelMode());
		Assert.False(CTutorial.IsActive());
		World.CloseMissionText();
		World.Run(1.5f);
		TapTwice(new Vector3(10f, 0f, 13f));
		C("Terrorist1").Hit(200, null, Vector3.zero, false, EHitDamageType.SHOT);
		World.Run(1f);
		Assert.Equal(0, CTutorial.GetCurrTutorialStage());
		Assert.Equal(CMissionObjective.EMissionObjectiveState.IN_PROGRESS, World.Obj("Obj_ReachZone").m_State);
		Assert.Equal(1, Op(0).GetCharDataComponent().GetCurrAP());

		World.FromMenu("ButtonGeneratedMission");
		Assert.Equal("Scene_1_1", Scene);
		Assert.Equal(CTransLevelData.ELevelMode.NOT_DEF, CTransLevelData.GetLevelMode());
		Assert.True(CLevelInit.IsGeneratedMission());
		Assert.NotEqual(EGeneratedMissionType.RANDOM, CLevelInit.GetGeneratedMissionType());
		string text = GameObject.Find(Hud + "Anchor Middle/MissionTextPanel/Text").GetComponent<UILabel>().text;
		Assert.Equal(CGUIDatapad.GetGeneratedMissionObjText(), text);
		Assert.NotEmpty(text);

		World.FromMenu("ButtonCampaign", 0f);
		Assert.Equal("Scene_Intro", Scene);
		Assert.Equal(101, CTransLevelData.GetCampToLoadIdx());
		Assert.False(CTransLevelData.IsGeneratedMission());
	}

	// The loader shows the loading text, a hint and the target's background, loads what the transition data names and goes once the scene is up.
	[Fact]
	public void LoaderLoadsTheSceneTheTransitionDataNames()
	{
		World.Fresh();
		string[] hints = new string[4];
		for (int i = 0; i < 4; i++)
			hints[i] = "Hint: " + CText.GetText("LOADING_HINT_" + (i + 1));
		var cases = new[] {
			new { camp = 0, lvl = 0, scene = "Scene_Starter", bcg = (string)null },
			new { camp = 101, lvl = 1, scene = "Scene_Intro", bcg = "LoadingScreenLevel_1_5" },
			new { camp = 201, lvl = 1, scene = "Scene_2_1_Cutscene", bcg = "LoadingScreenLevel_2_1" },
			new { camp = -1, lvl = -1, scene = "Scene_Starter", bcg = "LoadingScreenMenu" },
			new { camp = 1, lvl = 1, scene = "Scene_1_1", bcg = "LoadingScreenLevel_1_1" } };
		foreach (var c in cases)
		{
			// the first: the game started at the loader, with no transition data
			if (c.bcg == null)
				Engine.LoadScene("Scene_Loader");
			else
				CLevelInit.LoadScene(c.camp, c.lvl);
			Engine.RunFrames(1);
			Assert.Equal("Scene_Loader", Scene);
			CLoaderScene loader = CLoaderScene.s_Instance;
			Assert.InRange(FramesUntil(() => Scene != "Scene_Loader", 40), 19, 22);
			Assert.Equal(c.scene, Scene);
			Assert.Equal("Loading...", loader.m_LoadingText.GetComponent<UILabel>().text);
			Assert.Contains(loader.m_TriviaText.GetComponent<UILabel>().text, hints);
			Texture bcg = loader.m_BcgTexture.mainTexture;
			Assert.Equal(c.bcg, bcg ? bcg.name : null);
			if (c.scene != "Scene_1_1")
			{
				World.Run(1f);
				Assert.False(loader);
				Assert.False(CLoaderScene.IsVisible());
			}
		}
		// a level hides the loader's texts behind its mission text; the loader goes once the game runs
		World.Run(2f);
		Assert.True(CGUIHUD.IsMissionTextVisible());
		Assert.False(CLoaderScene.s_Instance.m_LoadingText.activeSelf);
		Assert.True(CLoaderScene.IsVisible());
		World.CloseMissionText();
		World.Run(2f);
		Assert.Null(CLoaderScene.s_Instance);
		Assert.Null(GameObject.Find("GUILoader"));
	}

	// Level start: options from the settings, first-start values once, the level from the scene name, the mission text, turn 1, one loot box per group.
	[Fact]
	public void LevelStartSetsUpFromSettingsAndSceneName()
	{
		World.Fresh();
		string player = CPlayerID.GetPlayerName();
		CTools.StoreFloat(0.3f, "Prefs_MasterVolume", player);
		CTools.StoreBool(true, "Prefs_VeteranDiffEnabled", player);
		System.Environment.SetEnvironmentVariable("LANG", "fr_FR.UTF-8");
		GameObject[] boxes = new GameObject[3];
		Engine.RegisterScene("Scene_2_3", () =>
		{
			Scenes.BuildLevel_1_1();
			for (int i = 0; i < 3; i++)
				(boxes[i] = Scenes.At(new GameObject("GroupBox" + i), 20f + i, 5f)).AddComponent<CLootBox>().m_BelongsToAltGroup = 4;
		});
		World.Load("Scene_2_3", 2f);
		Assert.Equal(0.3f, AudioListener.volume);
		Assert.True(CLevelInit.IsVeteranModeEnabled());
		Assert.Equal("true", PlayerPrefs.GetString("AT_AlreadyStarted"));
		Assert.Equal("FRENCH", CTools.RestoreString("Prefs_Language", "", player));
		Assert.Equal(CGameplayInitValues.s_InitalCredits, CCredits.Get());
		Assert.Equal(2, CLevelInit.GetCurrCampaignIdx());
		Assert.Equal(3, CLevelInit.GetCurrLevelIdx());
		Assert.True(CGUIHUD.IsMissionTextVisible());
		Assert.Equal(CText.GetText("MISSION_BACKGROUND_2_3"), GameObject.Find(Hud + "Anchor Middle/MissionTextPanel/Text").GetComponent<UILabel>().text);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(CTurnManager.IsTurnModeActive());
		Assert.Equal(1, CTurnManager.GetCurrentTurn());
		Assert.Equal(ETurnState.WAITING_FOR_PLR_ACTION, CTurnManager.GetCurrState());
		Assert.Single(System.Array.FindAll(boxes, b => b.activeSelf));
		Assert.True(GameObject.Find("LootBox").activeSelf);
		Assert.False(CLevelInit.GetMoveOnlyInsideArea());

		// a later start keeps the credits; a hold-position generated mission keeps moves within 20 m of its zone
		CCredits.Set(55);
		CTransLevelData.SetGeneratedMission(true, EGeneratedMissionType.HOLD_POSITION);
		World.Load("Scene_1_1", 2f);
		Assert.Equal(55, CCredits.Get());
		Assert.Equal(CText.GetText("MISSION_BACKGROUND_HOLDPOS"), GameObject.Find(Hud + "Anchor Middle/MissionTextPanel/Text").GetComponent<UILabel>().text);
		Assert.True(CLevelInit.GetMoveOnlyInsideArea());
		Assert.Equal(new Vector3(10f, 0f, 10f), CLevelInit.GetMoveAreaCenter());
		Assert.NotNull(GameObject.Find("_Gameplay/_GeneratedMissions/Gameplay/TestMissionHoldPos1/HoldZone"));
		Assert.Null(GameObject.Find("_Gameplay/_GeneratedMissions/Gameplay/TestMissionEscape1"));
		World.CloseMissionText();
		World.SkipTalk();
		World.Run(0.5f);
		CCharacter op = CCharacterManager.GetActiveChar();
		op.transform.position = new Vector3(24f, 0f, 10f);
		Tap(new Vector3(31f, 0f, 10f));
		Assert.False(CCharDestGhost.GhostActive());
		Assert.Equal(CText.GetText("LEAVING_PERIMETER"), GameObject.Find("FlyOutText_" + op.name).GetComponent<UILabel>().text);
		Tap(new Vector3(17f, 0f, 10f));
		Assert.True(CCharDestGhost.FirstSceneTapActive());

		// the game saved on losing focus; continued from the menu, the saved mission type wins over the transition data
		Program.Run("send _GeneralManager OnApplicationPause true");
		Assert.Equal(0f, Time.timeScale);
		Time.timeScale = 1f;
		World.FromMenu("ButtonContinue", 2f);
		Assert.True(CLevelInit.IsGeneratedMission());
		Assert.Equal(EGeneratedMissionType.HOLD_POSITION, CLevelInit.GetGeneratedMissionType());
		Assert.True(CLevelInit.GetMoveOnlyInsideArea());
		Assert.True(Vector3.Distance(new Vector3(24f, 0f, 10f), C(op.name).transform.position) < 0.01f);
	}

	// The next player turn counts the turn in the stats, counts the dying down and autosaves; the save, asked for on level start, brings that turn back; the bleed-out loses the mission.
	[Fact]
	public void TurnStartAutosavesAndTheSaveLoadsOnLevelStart()
	{
		World.Fresh();
		World.Start();
		string save = Path.Combine(World.DataPath, "savegame.sav");
		Assert.False(File.Exists(save));
		Assert.StartsWith("1\n", CStats.GetFormatedStatValColumn(EGameStatType.LEVEL));
		Op(2).Hit(100, C("Terrorist1").gameObject, Vector3.forward, false, EHitDamageType.SHOT);
		Op(1).transform.position = new Vector3(14f, 0f, 2f);	// away from the enemies, so only Op(2) is dying
		Program.Click(Hud + "AnchorTR/ButtonEndTurn");
		Assert.True(FramesUntil(() => PlayerTurn(2), 240) < 240);
		Assert.True(File.Exists(save));
		Assert.StartsWith("2\n0:0", CStats.GetFormatedStatValColumn(EGameStatType.LEVEL));
		World.Run(1.6f);
		Assert.Equal(2, Op(2).GetCharDataComponent().GetTurnsBeforeDies());
		Assert.Equal(ECharStates.INCAPACITATED, Op(2).GetCurrState());

		// main menu's continue, shown with a save: the level through the loader, restored, with no mission text
		Op(1).transform.position = new Vector3(5f, 0f, 5f);
		World.FromMenu("ButtonContinue", 0f);
		Assert.Equal("Scene_1_1", Scene);
		Assert.True(FramesUntil(() => CLoaderScene.s_Instance == null, 120) < 120);
		Engine.RunFrames(1);
		Assert.True(CLevelInit.WasGameRestored());
		Assert.False(CGUIHUD.IsMissionTextVisible());
		Assert.False(CTransLevelData.ShouldLoadeSavedGameOnInit());
		Assert.Equal(2, CTurnManager.GetCurrentTurn());
		Assert.True(Vector3.Distance(new Vector3(14f, 0f, 2f), Op(1).transform.position) < 0.01f);
		Assert.Equal(ECharStates.INCAPACITATED, Op(2).GetCurrState());
		Assert.StartsWith("2\n", CStats.GetFormatedStatValColumn(EGameStatType.LEVEL));

		// his countdown (restored as saved before the turn start counted it) runs out three turn starts on: he dies and the mission is lost; Restart restarts the level
		foreach (CCharacter enemy in CCharacterManager.GetCharsOfType(ECharType.TERRORIST))
			enemy.transform.position += new Vector3(100f, 0f, 0f);	// none of the others dies first
		const string end = Hud + "Anchor Middle/MissionEndPanel/";
		for (int turn = 2; turn <= 4; turn++)
		{
			Assert.True(RunUntil(() => PlayerTurn(turn) && Shown(Hud + "AnchorTR/ButtonEndTurn"), 12f));
			Program.Click(Hud + "AnchorTR/ButtonEndTurn");
		}
		Assert.True(RunUntil(CGUIHUD.IsMissionEndTextVisible, 15f));
		Assert.Equal(ECharStates.DEAD, Op(2).GetCurrState());
		Assert.Equal(EMissionDoneResult.FAILED_OPERATOR_LOST, CLevelInit.GetMissionDoneState());
		Assert.Equal(CText.GetText("MISSION_RESULT_FAILED"), GameObject.Find(end + "Label").GetComponent<UILabel>().text);
		Assert.False(Shown(end + "ButtonContinue"));
		Program.Click(end + "ButtonRestart");
		LevelLoaded("Scene_1_1");
		Assert.Equal(EMissionDoneResult.NOT_DONE, CLevelInit.GetMissionDoneState());
		Assert.Equal(ECharStates.NORMAL, Op(2).GetCurrState());
	}

	// Back closes the topmost thing first: mission text, datapad panels, the datapad, talk, panels, spot selection, ghost; else it opens the datapad.
	[Fact]
	public void BackButtonClosesTheTopmostThingFirst()
	{
		World.Fresh();
		World.Load("Scene_1_1", 2f);
		Tap(new Vector3(8f, 0f, 12f));
		Assert.False(CCharDestGhost.GhostActive());
		Back();
		Assert.False(CGUIHUD.IsMissionTextVisible());
		Assert.True(CGUIDatapad.IsDatapadActive());
		Back(1);
		Assert.True(CGUIDatapad.IsDatapadActive());

		Program.Click(Pad + "ButtonControls");
		Assert.True(CGUIDatapad.IsControlsPanelVisible());
		Back();
		Assert.False(CGUIDatapad.IsControlsPanelVisible());
		Program.Click(Pad + "ButtonOptions");
		Assert.True(CGUIOptions.IsActive());
		Back();
		Assert.False(CGUIOptions.IsActive());
		Assert.True(CGUIDatapad.IsDatapadActive());
		Back();
		Assert.False(CGUIDatapad.IsDatapadActive());
		World.SkipTalk();
		World.Run(1f);

		// the in-game menu takes the taps
		Program.Click(Hud + "AnchorTL/ButtonMenu");
		Assert.True(CGUIIngameMenu.IsInGameMenuActive());
		Tap(new Vector3(8f, 0f, 12f));
		Assert.False(CCharDestGhost.GhostActive());
		Program.Click("_GUIHUD/GUICamera/Anchor/Panel InGame Menu/ButtonContinue");
		Assert.False(CGUIIngameMenu.IsInGameMenuActive());

		// a talk takes no button clicks; back skips its node
		CGUICharIngameTalk.PlayDialog("Dlg_GenericKillEnmsFirst");
		World.Run(0.5f);
		Assert.True(CGUICharIngameTalk.IsActive());
		Program.Click(Hud + "Anchor BL/ActiveCharHUD/Char2 New");
		Assert.Equal(0, CCharacterManager.GetActiveCharIdx());
		Back();
		Assert.True(CGUICharIngameTalk.IsActive());
		World.Run(1f);
		Assert.False(CGUICharIngameTalk.IsActive());
		World.Run(0.5f);

		Program.Click(Hud + "EnemyButtons/EnemyButton0");
		Assert.True(CGUIEnemyPanel.IsPanelVisible());
		Back();
		Assert.False(CGUIEnemyPanel.IsPanelVisible());
		Assert.Null(CCharacterManager.GetSelectedEnemy());
		ItemButton("ButtonFragGrenade");
		Assert.True(CLevelSpotSelection.IsActive());
		Back();
		Assert.False(CLevelSpotSelection.IsActive());
		CGUIActCharPanel.ToggleActiveCharPanel(true, 0);
		Back();
		Assert.False(CGUIActCharPanel.IsPanelVisible());
		Tap(new Vector3(8f, 0f, 12f));
		Assert.True(CCharDestGhost.GhostActive());
		Back();
		Assert.False(CCharDestGhost.GhostActive());
		Back();
		Assert.True(CGUIDatapad.IsDatapadActive());
		Back();
		Program.Click(Hud + "AnchorTL/ButtonMenu");	// the menu icon is back
		Assert.True(CGUIIngameMenu.IsInGameMenuActive());
	}

	// In the main menu back quits, but not from the options, nor within half a second of the last press.
	[Fact]
	public void BackInTheMainMenuQuitsAfterTheDebounce()
	{
		World.Fresh();
		World.Load("Scene_Starter", 0.6f);
		Assert.Null(GameObject.Find("UI Root (2D)/Camera/Anchor/PanelMain/ButtonContinue"));
		Program.Click("UI Root (2D)/Camera/Anchor/PanelMain/ButtonOptions");
		Back(0);
		Assert.True(CGUIOptions.IsActive());
		Program.Click("UI Root (2D)/Camera/Anchor/PanelOptions/ButtonBack");
		Assert.False(CGUIOptions.IsActive());
		Back(2);
		Assert.False(Engine.QuitRequested);
		Back();
		Assert.True(Engine.QuitRequested);
	}

	// A won mission continues to the next level, LoadNextLevel to the one after; leaving for the menu waits for the talk to end.
	[Fact]
	public void SceneNavigationFollowsTheLevelsAndWaitsForTalk()
	{
		World.Fresh();
		Engine.RegisterScene("Scene_1_2", Scenes.BuildLevel_1_1);
		Engine.RegisterScene("Scene_1_3", Scenes.BuildLevel_1_1);
		World.Start();
		for (int i = 0; i < 4; i++)
			Op(i).transform.position = new Vector3(32f + i, 0f, 48f);
		World.Run(0.5f);
		Assert.True(CGUIHUD.IsMissionEndTextVisible());
		Assert.Equal(1, CLevelInit.GetNextSceneCampIdx());
		Assert.Equal(2, CLevelInit.GetNextSceneIdx());
		Assert.NotNull(GameObject.Find(Hud + "Anchor Middle/MissionEndPanel/ButtonContinue"));
		Program.Click(Hud + "Anchor Middle/MissionEndPanel/ButtonContinue");
		LevelLoaded("Scene_1_2");
		Assert.Equal(2, CLevelInit.GetCurrLevelIdx());

		CTransLevelData.SetLevelMode(CTransLevelData.ELevelMode.BASIC_TUTORIAL);
		CLevelInit.LoadNextLevel();
		Engine.RunFrames(1);
		LevelLoaded("Scene_1_3");
		Assert.Equal(CTransLevelData.ELevelMode.NOT_DEF, CTransLevelData.GetLevelMode());
		World.CloseMissionText();
		World.SkipTalk();
		World.Run(0.5f);

		// the datapad's main menu button during a talk
		Program.Click(Hud + "AnchorTL/ButtonMenu/ButtonDatapad");
		CGUICharIngameTalk.PlayDialog("Dlg_GenericKillEnmsFirst");
		Program.Click(Pad + "ButtonMainMenu");
		Assert.True(FramesUntil(() => !CGUICharIngameTalk.IsActive(), 150) > 90);
		Assert.Equal("Scene_1_3", Scene);
		Assert.True(FramesUntil(() => Scene == "Scene_Loader", 40) < 40);
		Assert.Equal(-1, CTransLevelData.GetCampToLoadIdx());
		Assert.True(FramesUntil(() => Scene == "Scene_Starter", 30) < 30);
	}
}
