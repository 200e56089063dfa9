/*
 * Plays the mission level through the World helpers: Play builds a fresh engine and starts
 * Scene_1_1 at the player's first turn. Each test then moves characters, fires game events or
 * clicks HUD buttons, and runs frames so the game reacts before it asserts. Objective states,
 * zones and condition flags are read from scene objects found by path, or through the datapad,
 * which Datapad opens and closes around every read. The tests share the game's static state, so
 * each starts from Play.
 */
using System;
using UnityEngine;
using Xunit;
using static World;

// Objectives, trigger zones, points of interest and turn-based events of the mission level.
public class MissionTests
{
	/// <summary>
	/// Wraps one event and its string parameter in a one-element array, the shape a turn-based
	/// event's m_GameEvents takes.
	/// </summary>
	static CGameEvents.TGameEvent[] Ev(EGameEvent e, string par)
	{
		CGameEvents.TGameEvent ev = new CGameEvents.TGameEvent();
		ev.m_Event = e;
		ev.m_StringPar = par;
		return new[] { ev };
	}

	// opens the datapad (a button takes one click in half a second), reads it and closes it
	static T Datapad<T>(Func<T> read)
	{
		World.Run(0.5f);
		Program.Click(Hud + "AnchorTL/ButtonMenu/ButtonDatapad");
		World.Run(0.5f);
		// The read runs between the open and the Exit click, while the datapad's objects exist to
		// be found.
		T value = read();
		Program.Click(Pad + "ButtonExit");
		return value;
	}

	static string PadText(string label)
	{
		// Text holds the main objectives and OptText the optional ones, each as a coloured line
		// ending in a newline.
		return Datapad(() => GameObject.Find(Pad + "Objectives/" + label).GetComponent<UILabel>().text);
	}

	// Objective events activate, complete (the kill trigger's) and fail objectives, as the datapad lists them.
	[Fact]
	public void ObjectiveStateFollowsTheEvents()
	{
		Play();
		// With both switched off, only Obj_ReachExit is listed, so Text has its one white line and
		// OptText is empty.
		Obj("Obj_KillAll").m_IsActive = false;
		Obj("Obj_SecureShed").m_IsActive = false;
		Assert.Equal("[FFFFFF]- Reach the extraction point.[-]\n", PadText("Text"));
		Assert.Equal("", PadText("OptText"));

		CGameEvents.ProcessGameEvents(EGameEvent.OBJECTIVE_ACTIVATE, "Obj_KillAll");
		Assert.True(Obj("Obj_KillAll").m_IsActive);
		Assert.Equal(CMissionObjective.EMissionObjectiveState.IN_PROGRESS, Obj("Obj_KillAll").m_State);
		foreach (CCharacter enemy in CCharacterManager.GetCharsOfType(ECharType.TERRORIST))
			enemy.Hit(500, C("Operator1").gameObject, Vector3.forward, false, EHitDamageType.SHOT);
		// Two seconds let the deaths register so the kill trigger can complete Obj_KillAll.
		World.Run(2f);
		CGameEvents.ProcessGameEvents(EGameEvent.OBJECTIVE_FAILED, "Obj_ReachExit");
		// The level has no such objective, so this event must leave the listed objectives as they
		// are.
		CGameEvents.ProcessGameEvents(EGameEvent.OBJECTIVE_COMPLETED, "Obj_NotInThisLevel");

		Assert.Equal(CMissionObjective.EMissionObjectiveState.COMPLETED, Obj("Obj_KillAll").m_State);
		Assert.Equal("[2BFF00]- Eliminate all hostiles.[-]\n", PadText("OptText"));
		Assert.Equal("[FF3030]- Reach the extraction point.[-]\n", PadText("Text"));
	}

	// A zone fires on the entry of its side only, with all operators inside when it needs them, and only once.
	[Fact]
	public void ZoneEntryFiresItsEventsOnce()
	{
		Play();
		CMissionObjective reach = Obj("Obj_ReachExit");
		// Three operators start inside the exit area, but Operator4 stays outside at z 40, so the
		// all-operators zone holds the objective in progress; the terrorist standing inside does
		// not count as an entry.
		C("Terrorist4").transform.position = new Vector3(34f, 0f, 48f);
		C("Operator1").transform.position = new Vector3(32f, 0f, 46f);
		C("Operator2").transform.position = new Vector3(36f, 0f, 46f);
		C("Operator3").transform.position = new Vector3(32f, 0f, 50f);
		C("Operator4").transform.position = new Vector3(34f, 0f, 40f);
		World.Run(0.5f);
		Assert.Equal(CMissionObjective.EMissionObjectiveState.IN_PROGRESS, reach.m_State);

		Walk("Operator4", 34f, 45f);
		Assert.Equal(CMissionObjective.EMissionObjectiveState.COMPLETED, reach.m_State);
		Assert.False(GameObject.Find("_Gameplay/ExitZone").GetComponent<CTriggerZone>().IsActive());

		// Operator1 leaves and comes back in after the zone has fired and gone inactive, so the
		// reset state must stay in progress.
		reach.m_State = CMissionObjective.EMissionObjectiveState.IN_PROGRESS;
		C("Operator1").transform.position = new Vector3(20f, 0f, 30f);
		World.Run(0.5f);
		C("Operator1").transform.position = new Vector3(33f, 0f, 47f);
		World.Run(0.5f);
		Assert.Equal(CMissionObjective.EMissionObjectiveState.IN_PROGRESS, reach.m_State);
	}

	// A kill-first zone entered while one of its enemies lives plays the kill-first talk and holds its events.
	[Fact]
	public void KillFirstZoneHoldsItsEventsWhileItsEnemiesLive()
	{
		Play();
		CMissionObjective shed = Obj("Obj_SecureShed");
		CTriggerZone zone = GameObject.Find("_Gameplay/ShedZone").GetComponent<CTriggerZone>();
		// Terrorist2 is still alive, so entering the shed zone must not complete the objective
		// yet.
		C("Terrorist1").Hit(500, C("Operator1").gameObject, Vector3.forward, false, EHitDamageType.SHOT);
		World.Run(2f);
		Walk("Operator1", 5f, 17f);
		Assert.True(CGUICharIngameTalk.IsActive());
		Assert.Equal(CText.GetText("DLG_GENERIC_KILL_ENMS_FIRST"), GameObject.Find(Hud + "Anchor Middle/CharTalk/Text").GetComponent<UILabel>().text);
		Assert.Equal(CMissionObjective.EMissionObjectiveState.IN_PROGRESS, shed.m_State);
		Assert.True(zone.IsActive());
		// The talk is cleared so the later IsActive check can only see a new one.
		SkipTalk();

		C("Terrorist2").Hit(500, C("Operator1").gameObject, Vector3.forward, false, EHitDamageType.SHOT);
		World.Run(2f);
		// Put sets the position directly rather than walking; the half second lets the zone notice
		// the operator inside.
		Put("Operator2", 5f, 18f);
		World.Run(0.5f);
		Assert.False(CGUICharIngameTalk.IsActive());
		Assert.Equal(CMissionObjective.EMissionObjectiveState.COMPLETED, shed.m_State);
		Assert.False(zone.IsActive());
	}

	// A zone's point of interest shows on the map only while the zone is active and its conditions hold.
	[Fact]
	public void PointOfInterestWaitsForItsConditions()
	{
		Play();
		CTriggerZone exit = GameObject.Find("_Gameplay/ExitZone").GetComponent<CTriggerZone>();
		// The exit zone now waits on Cond_ExitOpen, so its point of interest stays hidden until
		// that flag is set.
		exit.m_ActiveOnConditions = new[] { "Cond_ExitOpen", "" };
		Func<int> poiCount = () => Datapad(() =>
		{
			CGUIIntelPOI[] pois = GameObject.Find("_GUIPOIs/Camera/AnchorTopLeft").GetComponentsInChildren<CGUIIntelPOI>();
			foreach (CGUIIntelPOI poi in pois)
				Assert.Equal("Extraction", poi.m_Label.text);
			return pois.Length;
		});
		Assert.Equal(0, poiCount());
		CGameEvents.ProcessGameEvents(EGameEvent.SET_CONDITION, "Cond_ExitOpen");
		Assert.Equal(1, poiCount());
		// Turning the zone off hides the point again, even though the condition still holds.
		exit.SetActiveState(false);
		Assert.Equal(0, poiCount());
	}

	// Turn-based events fire at their turn and moment, when their conditions hold.
	[Fact]
	public void TurnBasedEventsFireAtTheirTurn()
	{
		// The extra action runs right after the level is built, so the five turn events exist
		// before the first turn starts.
		Play(() =>
		{
			Action<int, ETurnProgressTime, string, string> add = (turn, time, cond, set) =>
			{
				CTurnBasedEvent ev = new GameObject("TurnEvent_" + set).AddComponent<CTurnBasedEvent>();
				ev.m_Turn = turn;
				ev.m_TurnProgressTime = time;
				ev.m_Conditions = new[] { cond };
				ev.m_GameEvents = Ev(EGameEvent.SET_CONDITION, set);
			};
			add(1, ETurnProgressTime.OPERATOR_TURN_START, "", "Cond_Start");
			add(1, ETurnProgressTime.TERRORIST_TURN_START, "", "Cond_EnemyTurn1");
			add(2, ETurnProgressTime.OPERATOR_TURN_START, "Cond_EnemyTurn1", "Cond_Turn2");
			// Cond_Never is never set, so this event reaches its turn and moment but must not
			// fire.
			add(2, ETurnProgressTime.OPERATOR_TURN_START, "Cond_Never", "Cond_Blocked");
			add(2, ETurnProgressTime.TERRORIST_TURN_START, "", "Cond_EnemyTurn2");
		});
		Assert.True(CConditions.IsTrue("Cond_Start"));
		Assert.False(CConditions.IsTrue("Cond_EnemyTurn1"));

		// Ending the turn runs the enemy's turn 1 and then turn 2's operator start, where
		// Cond_Turn2 fires only because Cond_EnemyTurn1 was set earlier; turn 2's enemy start has
		// not come yet.
		Program.Click(Hud + "AnchorTR/ButtonEndTurn");
		Assert.True(RunUntil(() => CTurnManager.GetCurrentTurn() == 2, 20f));
		Assert.True(CConditions.IsTrue("Cond_EnemyTurn1"));
		Assert.True(CConditions.IsTrue("Cond_Turn2"));
		Assert.False(CConditions.IsTrue("Cond_Blocked"));
		Assert.False(CConditions.IsTrue("Cond_EnemyTurn2"));
	}
}
