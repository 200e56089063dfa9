using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine and the game keep static state: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Test helper: a fresh engine with the player's scenes and prefabs registered and a fresh settings folder.
public static class World
{
	public static string DataPath;
	public const string Hud = "_GUIHUD/GUICamera/Anchor/Panel HUD/", Pad = "_GUIDatapad/Camera/AnchorCenterObj/";

	public static void Fresh(string platform = null)
	{
		string previous = DataPath;
		DataPath = Path.Combine(Path.GetTempPath(), "tactics-test-" + Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", DataPath);
		Environment.SetEnvironmentVariable("UNITY_PLATFORM", platform);
		Environment.SetEnvironmentVariable("UNITY_DEBUG_BUILD", null);
		Environment.SetEnvironmentVariable("LANG", "en_US.UTF-8");
		Engine.Reset();
		// Destroying a level resets the game's statics; with no level left, the reset's last step
		// (destroying the level's object) has nothing to destroy.
		try { CLevelInit.ResetAllStaticVars(); } catch (NullReferenceException) { }
		if (previous != null && Directory.Exists(previous))
			Directory.Delete(previous, true);
		Scenes.Register();
	}

	// Loads a scene as the engine would and runs the given seconds of game time.
	public static void Load(string scene, float seconds = 0f)
	{
		Engine.LoadScene(scene);
		Run(seconds);
	}

	// The main menu's entry (its button's name) clicked; runs the given seconds once the level is up.
	public static void FromMenu(string button, float seconds = 3f)
	{
		Load("Scene_Starter", 0.5f);
		Program.Click("UI Root (2D)/Camera/Anchor/PanelMain/" + button);
		Assert.True(RunUntil(() => !Application.loadedLevelName.StartsWith("Scene_Loader"), 2f));
		Run(seconds);
	}

	// A level's start: the mission text's Continue, then the datapad's Exit, as the player clicks them.
	public static void CloseMissionText()
	{
		Program.Click(Hud + "Anchor Middle/MissionTextPanel/ButtonContinue");
		Program.Click(Pad + "ButtonExit");
	}

	// The level loaded and past its mission text, datapad and opening talk: the player's first turn.
	public static void Start(string scene = "Scene_1_1")
	{
		Load(scene, 3f);
		CloseMissionText();
		if (CIngameDialog.GetLevelInitDialog())
			SkipTalk();
		Run(0.5f);
	}

	// A talk (the level's opening one comes a second after the datapad) skipped node by node, as taps do.
	public static void SkipTalk()
	{
		RunUntil(CGUICharIngameTalk.IsActive, 3f);
		while (CGUICharIngameTalk.IsActive())
		{
			CGUICharIngameTalk.ForceNextDialogNode();
			Run(0.3f);
		}
	}

	// A fresh world, then Scene_1_1 (with what extra adds to it) started.
	public static void Play(Action extra = null)
	{
		Fresh();
		if (extra != null)
			Engine.RegisterScene("Scene_1_1", () => { Scenes.BuildLevel_1_1(); extra(); });
		Start();
	}

	public static void Run(float seconds)
	{
		Engine.RunFrames(Mathf.CeilToInt(seconds * 30f) + 1);
	}

	// Runs frames until done, at most the given seconds; tells whether done.
	public static bool RunUntil(Func<bool> done, float maxSeconds)
	{
		for (int i = 0; i < maxSeconds * 30f && !done(); i++)
			Engine.RunFrames(1);
		return done();
	}

	public static CCharacter C(string name) { return CCharacterManager.GetAnyCharForName(name); }

	public static CCharacter Op(int idx) { return CCharacterManager.GetOperatorForIdx(idx); }

	public static void Put(string name, float x, float z) { C(name).transform.position = new Vector3(x, 0f, z); }

	public static CMissionObjective Obj(string name) { return GameObject.Find("_Gameplay/Objectives/" + name).GetComponent<CMissionObjective>(); }

	public static bool Shown(string path) { return GameObject.Find(path) != null; }

	// The active operator's panel opened by a tap on him and its item or ability button clicked.
	public static void ItemButton(string button)
	{
		Tap(CCharacterManager.GetActiveChar().transform.position + Vector3.up);
		Assert.True(CGUIActCharPanel.IsPanelVisible());
		Program.Click(Hud + "Anchor BR/ActCharPanel/" + button);
	}

	// The named character walks to a level point, as an order of the game would make him.
	public static void Walk(string name, float x, float z)
	{
		TCharAction act = new TCharAction();
		act.Action = ECharActions.MOVE;
		act.Destination = new Vector3(x, 0f, z);
		Assert.True(C(name).GetActionManagerComponent().InitAction(act));
		Run(3f);
	}

	// A level point on the screen of the strategy camera.
	public static Vector2 Scr(Vector3 pos)
	{
		Vector3 s = CCameraManager.GetStrategyCamera().GetCameraComponent().WorldToScreenPoint(pos);
		return new Vector2(s.x, s.y);
	}

	public static void Finger(Vector2 pos, bool down, int frames = 1)
	{
		Engine.SetMouse(pos, down);
		Engine.RunFrames(frames);
	}

	public static void Tap(Vector3 pos)
	{
		Vector2 s = Scr(pos);
		Finger(s, true);
		Finger(s, false);
	}

	// Two taps on a level point: the first shows the move ghost, the second orders the walk.
	public static void TapTwice(Vector3 pos)
	{
		Tap(pos);
		Run(0.3f);
		Tap(pos);
		Run(0.3f);
	}
}
