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

	public static void Fresh(string platform = null)
	{
		DataPath = Path.Combine(Path.GetTempPath(), "tactics-test-" + Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", DataPath);
		Environment.SetEnvironmentVariable("UNITY_PLATFORM", platform);
		Environment.SetEnvironmentVariable("UNITY_DEBUG_BUILD", null);
		Engine.Reset();
		// Destroying a level resets the game's statics; with no level left, the reset's last step
		// (destroying the level's object) has nothing to destroy.
		try { CLevelInit.ResetAllStaticVars(); } catch (NullReferenceException) { }
		Scenes.Register();
	}

	// Loads a scene as the engine would and runs the given seconds of game time.
	public static void Load(string scene, float seconds = 0f)
	{
		Engine.LoadScene(scene);
		Run(seconds);
	}

	// A level's start: the mission text's Continue, then the datapad's Exit, as the player clicks them.
	public static void CloseMissionText()
	{
		Program.Click("_GUIHUD/GUICamera/Anchor/Panel HUD/Anchor Middle/MissionTextPanel/ButtonContinue");
		Program.Click("_GUIDatapad/Camera/AnchorCenterObj/ButtonExit");
	}

	public static void Run(float seconds)
	{
		Engine.RunFrames(Mathf.CeilToInt(seconds * 30f) + 1);
	}
}
