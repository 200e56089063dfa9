using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One generated mission of a level (under _Gameplay/_GeneratedMissions/MissionDefs): its type,
/// its gameplay objects (kept inactive until it is chosen) and the zones and trigger that end it.
/// Escape and move-through are won in the exit zone; search and destroy when the kill trigger's
/// characters are down and the exit zone is reached; hold position after m_TurnsToHold turns.
/// </summary>
public class CGeneratedMissionDef : MonoBehaviour
{
	private const string c_ObjectiveName = "Obj_Generated";
	private const string c_TargetsKilledCond = "GenMissionTargetsKilled";

	public EGeneratedMissionType m_MissionType;
	public CTriggerZone m_MoveZone;		//< hold position: the area held
	public CTriggerZone m_ExitZone;
	public CKillTrigger m_KillTrigger;
	public int m_TurnsToHold = 8;
	public GameObject[] m_GameplayObjects = new GameObject[0];

	private static CGeneratedMissionDef s_CurrMission = null;

	public static void ResetStaticVars()
	{
		s_CurrMission = null;
	}

	public EGeneratedMissionType GetMissionType()
	{
		return m_MissionType;
	}

	/// <summary>
	/// A random one of the level's missions of the type (of any type for RANDOM); null when the
	/// level has none.
	/// </summary>
	public static CGeneratedMissionDef GetRandomAvailableGenMission(EGeneratedMissionType type)
	{
		List<CGeneratedMissionDef> available = new List<CGeneratedMissionDef>();
		foreach (CGeneratedMissionDef def in FindObjectsOfType(typeof(CGeneratedMissionDef)) as CGeneratedMissionDef[])
		{
			if (type == EGeneratedMissionType.RANDOM || def.m_MissionType == type)
			{
				available.Add(def);
			}
		}
		return available.Count > 0 ? available[Random.Range(0, available.Count)] : null;
	}

	/// <summary>
	/// Removes the gameplay objects of every other mission of the level.
	/// </summary>
	public static void ClearGameplayFolder(CGeneratedMissionDef keptMission)
	{
		foreach (CGeneratedMissionDef def in FindObjectsOfType(typeof(CGeneratedMissionDef)) as CGeneratedMissionDef[])
		{
			if (def == keptMission)
			{
				continue;
			}
			foreach (GameObject go in def.m_GameplayObjects)
			{
				Destroy(go);
			}
		}
	}

	public static void InitGameplayObjects(CGeneratedMissionDef mission)
	{
		s_CurrMission = mission;
		foreach (GameObject go in mission.m_GameplayObjects)
		{
			go.SetActive(true);
		}
	}

	/// <summary>
	/// The mission's one primary objective, active from the start.
	/// </summary>
	public static void InitGeneratedMissionObjectives(EGeneratedMissionType type)
	{
		string textKey;
		switch (type)
		{
		case EGeneratedMissionType.SEARCH_AND_DESTROY:	textKey = "OBJ_GEN_SEARCHDESTROY"; break;
		case EGeneratedMissionType.HOLD_POSITION:		textKey = "OBJ_GEN_HOLDPOS"; break;
		case EGeneratedMissionType.ESCAPE_AND_EVASION:	textKey = "OBJ_GEN_ESCAPE"; break;
		case EGeneratedMissionType.MOVE_THROUGH:		textKey = "OBJ_GEN_MOVETHROUGH"; break;
		default: return;
		}

		CMissionObjective obj = new GameObject(c_ObjectiveName).AddComponent<CMissionObjective>();
		obj.m_TextKey = textKey;
		obj.m_IsActive = true;
	}

	/// <summary>
	/// Gives the exit zone and the kill trigger the events that end the mission.
	/// </summary>
	public static void InitMission(CGeneratedMissionDef mission)
	{
		if (mission.m_MissionType == EGeneratedMissionType.HOLD_POSITION)
		{
			return;
		}

		mission.m_ExitZone.m_GameEvents = new CGameEvents.TGameEvent[] {
			NewEvent(EGameEvent.OBJECTIVE_COMPLETED, c_ObjectiveName),
			NewEvent(EGameEvent.MISSION_DONE, EMissionDoneResult.WON_OPERATORS_REACHED_EXIT_ZONE.ToString()) };

		if (mission.m_MissionType == EGeneratedMissionType.SEARCH_AND_DESTROY)
		{
			mission.m_KillTrigger.m_GameEvents = new CGameEvents.TGameEvent[] { NewEvent(EGameEvent.SET_CONDITION, c_TargetsKilledCond) };
			mission.m_ExitZone.m_ActiveOnConditions = new string[] { c_TargetsKilledCond };
		}
	}

	/// <summary>
	/// At the start of each operator turn: a held position is won once m_TurnsToHold turns have
	/// passed.
	/// </summary>
	public static void CheckPositionHeld(int turn)
	{
		if (s_CurrMission && s_CurrMission.m_MissionType == EGeneratedMissionType.HOLD_POSITION && turn > s_CurrMission.m_TurnsToHold
			&& CLevelInit.GetMissionDoneState() == EMissionDoneResult.NOT_DONE)
		{
			CGameEvents.ProcessGameEvents(EGameEvent.OBJECTIVE_COMPLETED, c_ObjectiveName);
			CGameEvents.ProcessGameEvents(EGameEvent.MISSION_DONE, EMissionDoneResult.WON_POSITION_HELD.ToString());
		}
	}

	static CGameEvents.TGameEvent NewEvent(EGameEvent gameEvent, string stringPar)
	{
		CGameEvents.TGameEvent ev = new CGameEvents.TGameEvent();
		ev.m_Event = gameEvent;
		ev.m_StringPar = stringPar;
		return ev;
	}
}
