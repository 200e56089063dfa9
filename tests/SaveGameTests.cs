/*
 * Each test changes a running level through the game's own calls, records the values it expects,
 * saves with CSaveGame.Save(false), then rebuilds the world and reads the file back before
 * comparing. The helpers give the save path in World.DataPath, flatten the global vis list into
 * one comparable string, and check the campaign and level stored in the file. The xml test loads
 * by setting the load-on-init flag before World.Load. The gzip test copies the saved bytes into a
 * cleared world and calls CLoadGame.Load after World.Start.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;
using static World;

// A save written from a running level and read back into a fresh one, in both file forms.
public class SaveGameTests
{
	/// <summary>
	/// Both forms share the name savegame and differ only by the extension passed in, "xml" or
	/// "sav".
	/// </summary>
	static string SaveFile(string ext) { return Path.Combine(World.DataPath, "savegame." + ext); }

	// each operator the enemies saw, with the enemies that saw him
	static string VisList()
	{
		// Each entry is the operator's name, a colon, then the comma-joined names from
		// CharsAwareOfIt. For example, Operator1 added with Terrorist3 gives
		// "Operator1:Terrorist3", and entries are joined by ";". One string equality then checks
		// the whole list after loading.
		return string.Join(";", CCharacterManager.GetGlobalVisList(true).ConvertAll(d => d.Char.name + ":" + string.Join(",", d.CharsAwareOfIt)));
	}

	/// <summary>
	/// Both the xml and the gzip save must report campaign 1, level 1 through GetSavedGameLvlInfo.
	/// </summary>
	static void AssertLevelInfo()
	{
		int camp, lvl;
		Assert.True(CLoadGame.SavedGameExists());
		CLoadGame.GetSavedGameLvlInfo(out camp, out lvl);
		Assert.Equal(1, camp);
		Assert.Equal(1, lvl);
	}

	// savegame.xml (a handheld) restores characters, AI, turn, objectives, conditions, mortar spots and who saw whom at the level start; reading it lets the file go.
	[Fact]
	public void XmlSaveRestoresTheLevelAtItsStart()
	{
		World.Fresh("Android");
		World.Start();
		C("Operator1").transform.position = new Vector3(14f, 0f, 12f);
		C("Operator1").transform.rotation = Quaternion.Euler(0f, 90f, 0f);
		C("Operator1").GetCharDataComponent().SetAP(1);
		C("Operator1").GetCharDataComponent().SetHP(60f);
		// 500 damage from Operator2 is enough to kill Terrorist3, whose DEAD state is checked
		// after loading.
		C("Terrorist3").Hit(500, C("Operator2").gameObject, Vector3.forward, false, EHitDamageType.SHOT);
		// 150 damage leaves Operator4 incapacitated, asserted below, so his turns-before-death
		// counter is also saved.
		C("Operator4").Hit(150, C("Terrorist1").gameObject, Vector3.forward, false, EHitDamageType.SHOT);
		CCharAI ai = C("Terrorist1").GetAIComponent();
		ai.m_AIBehaviourType = EAIBehaviourType.SMART;
		ai.Set_LastTarget(C("Operator2"));
		CTurnManager.SetCurrentTurn(4);
		CGameEvents.ProcessGameEvents(EGameEvent.OBJECTIVE_COMPLETED, "Obj_ReachExit");
		CGameEvents.ProcessGameEvents(EGameEvent.SET_CONDITION, "Cond_Saved");
		CMortarExplosion.EnableMortarFire(true, true);
		CCharacterManager.AddToGlobalVisList(true, C("Operator1"), 3, Vector3.zero, new List<string> { "Terrorist3" });
		CCharacterManager.AddToGlobalVisList(true, C("Operator2"), 3, Vector3.zero, new List<string> { "Terrorist4" });
		World.Run(2f);
		CCameraStrategy cam = CCameraManager.GetStrategyCamera();
		cam.SetPivotPositionDirectly(new Vector3(20f, 0f, 30f));
		cam.SetPivotRotationDirectly(45f);
		cam.SwitchCameraMode(ECameraStrategyMode.INDOOR);
		cam.GetCameraComponent().fieldOfView = 50f;
		CMortarExplosion[] spots = Object.FindObjectsOfType(typeof(CMortarExplosion)) as CMortarExplosion[];
		int turnsToDie = C("Operator4").GetCharDataComponent().GetTurnsBeforeDies();
		Assert.Equal(ECharStates.INCAPACITATED, C("Operator4").GetCharState());
		// Each spot contributes its name, active flag and both turn counters. The "True" check
		// requires at least one active spot, so the enabled mortar fire is really in the saved
		// state.
		string mortar = string.Join(",", System.Array.ConvertAll(spots, s => s.name + s.m_Active + s.m_TurnsTillExplodes + s.m_TurnsSinceActive));
		Assert.Contains("True", mortar);
		string seen = VisList();

		CSaveGame.Save(false);
		Assert.True(File.Exists(SaveFile("xml")));
		Assert.False(File.Exists(SaveFile("sav")));
		AssertLevelInfo();
		// Opening with FileShare.None throws an IOException while any other handle on the file is
		// still open.
		using (new FileStream(SaveFile("xml"), FileMode.Open, FileAccess.ReadWrite, FileShare.None)) { }	// the reader let the file go

		// The flag must be set before World.Load so the new scene's init reads the save instead of
		// starting the level from scratch.
		CTransLevelData.SetLoadSavedGameOnInit(true);
		World.Load("Scene_1_1", 3f);
		CCharacter op = C("Operator1");
		Assert.True(Vector3.Distance(new Vector3(14f, 0f, 12f), op.transform.position) < 0.01f);
		Assert.True(Quaternion.Angle(Quaternion.Euler(0f, 90f, 0f), op.transform.rotation) < 0.1f);
		Assert.Equal(1, op.GetCharDataComponent().GetCurrAP());
		Assert.Equal(60f, op.GetCharDataComponent().GetHP());
		Assert.Equal(ECharStates.DEAD, C("Terrorist3").GetCharState());
		Assert.Equal(ECharStates.NORMAL, C("Terrorist1").GetCharState());
		Assert.Equal(ECharStates.INCAPACITATED, C("Operator4").GetCharState());
		Assert.Equal(turnsToDie, C("Operator4").GetCharDataComponent().GetTurnsBeforeDies());
		ai = C("Terrorist1").GetAIComponent();
		Assert.Equal(EAIBehaviourType.SMART, ai.m_AIBehaviourType);
		Assert.True(ai.Get_IsAwareOfEnemy());
		Assert.Same(C("Operator2"), ai.Get_LastTarget());
		Assert.Equal("", ai.Get_SpecialScript());	// an empty value stays empty: the enemy still takes part in its turn
		Assert.Equal(4, CTurnManager.GetCurrentTurn());
		Assert.Equal(CMissionObjective.EMissionObjectiveState.COMPLETED, Obj("Obj_ReachExit").m_State);
		Assert.Equal(CMissionObjective.EMissionObjectiveState.IN_PROGRESS, Obj("Obj_KillAll").m_State);
		Assert.True(CConditions.IsTrue("Cond_Saved"));
		Assert.True(CMortarExplosion.IsMortarFireActive());
		cam = CCameraManager.GetStrategyCamera();
		Assert.True(Vector3.Distance(new Vector3(20f, 0f, 30f), cam.transform.position) < 0.01f);
		Assert.Equal(45f, cam.transform.eulerAngles.y, 2);
		Assert.Equal(ECameraStrategyMode.INDOOR, cam.GetCameraMode());
		Assert.Equal(50f, cam.GetCameraComponent().fieldOfView);
		spots = Object.FindObjectsOfType(typeof(CMortarExplosion)) as CMortarExplosion[];
		Assert.Equal(mortar, string.Join(",", System.Array.ConvertAll(spots, s => s.name + s.m_Active + s.m_TurnsTillExplodes + s.m_TurnsSinceActive)));
		// The private static count, read by reflection, must equal the number of restored active
		// spots. Restoring must neither count a spot twice nor miss one.
		Assert.Equal(System.Array.FindAll(spots, s => s.m_Active).Length, (int)typeof(CMortarExplosion).GetField("s_CurrentlyActiveCount", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null));
		Assert.Equal(seen, VisList());
	}

	// On a computer the save is gzip savegame.sav in the data folder; a fresh game finds it there and loads it, letting the file go.
	[Fact]
	public void GzipSaveLoadsIntoAFreshGame()
	{
		World.Fresh();
		World.Start();
		C("Operator2").transform.position = new Vector3(6f, 0f, 13f);
		// Turning off the exit zone gives the save a trigger state that differs from a fresh
		// level.
		GameObject.Find("_Gameplay/ExitZone").GetComponent<CTriggerZone>().SetActiveState(false);
		CSaveGame.Save(false);
		Assert.False(File.Exists(SaveFile("xml")));
		byte[] save = File.ReadAllBytes(SaveFile("sav"));
		// 0x1f 0x8b are the two magic bytes that open every gzip stream.
		Assert.Equal(new byte[] { 0x1f, 0x8b }, new[] { save[0], save[1] });
		AssertLevelInfo();

		// After this reset no save is found, so the data folder is created again before the bytes
		// are written back.
		World.Fresh();
		Assert.False(CLoadGame.SavedGameExists());
		Directory.CreateDirectory(World.DataPath);
		File.WriteAllBytes(SaveFile("sav"), save);
		AssertLevelInfo();
		World.Start();
		// Load runs inside an already started level, and the 1 s run lets the restored state
		// settle before the checks.
		CLoadGame.Load();
		using (new FileStream(SaveFile("sav"), FileMode.Open, FileAccess.ReadWrite, FileShare.None)) { }	// the reader let the file go
		World.Run(1f);
		Assert.True(Vector3.Distance(new Vector3(6f, 0f, 13f), C("Operator2").transform.position) < 0.01f);
		Assert.False(GameObject.Find("_Gameplay/ExitZone").GetComponent<CTriggerZone>().IsActive());
	}
}
