using UnityEngine;
using System.Collections;

/// <summary>
/// Runs the game events that dialogs, trigger zones, kill and turn triggers and scripts fire.
/// The behaviour sits on _GeneralManager and runs the events that take a while (an "external"
/// event: the camera shows a waking character), during which the controls ignore input.
/// </summary>
public class CGameEvents : MonoBehaviour
{
	/// <summary>
	/// One event as a level object sets it up: the event with its name and object parameters.
	/// </summary>
	[System.Serializable]
	public class TGameEvent
	{
		public EGameEvent m_Event;
		public string m_StringPar = string.Empty;
		public GameObject m_GOPar = null;
	}

	private const float c_ShowCharTime = 1.5f;

	private static CGameEvents s_Instance = null;
	private static bool s_ExtEventActive = false;

	void Awake()
	{
		s_Instance = this;
	}

	public static void ResetStaticVars()
	{
		s_Instance = null;
		s_ExtEventActive = false;
	}

	public static bool IsExtEventActive()
	{
		return s_ExtEventActive;
	}

	/// <summary>
	/// stringPar names the objective, dialog, condition, spawn group or mission result
	/// (EMissionDoneResult); goPar is the character to wake up or the dialog's instigator.
	/// </summary>
	public static void ProcessGameEvents(EGameEvent gameEvent, string stringPar, GameObject goPar = null)
	{
		switch (gameEvent)
		{
		case EGameEvent.OBJECTIVE_ACTIVATE:
			CMissionObjective.SetObjectiveState(stringPar, CMissionObjective.EMissionObjectiveState.IN_PROGRESS);
			break;

		case EGameEvent.OBJECTIVE_COMPLETED:
			CMissionObjective.SetObjectiveState(stringPar, CMissionObjective.EMissionObjectiveState.COMPLETED);
			break;

		case EGameEvent.OBJECTIVE_FAILED:
			CMissionObjective.SetObjectiveState(stringPar, CMissionObjective.EMissionObjectiveState.FAILED);
			break;

		case EGameEvent.SHOW_DIALOG:
			CGUICharIngameTalk.PlayDialog(stringPar, goPar);
			break;

		case EGameEvent.WAKE_UP_CHAR:
			s_Instance.StartCoroutine(s_Instance.WakeUpChar(goPar.GetComponent<CCharacter>()));
			break;

		case EGameEvent.SET_CONDITION:
			CConditions.Set(stringPar, true);
			break;

		case EGameEvent.MISSION_DONE:
			CMissionState.MissionDone((EMissionDoneResult)System.Enum.Parse(typeof(EMissionDoneResult), stringPar));
			CGUIHUD.ShowEndMissionText(true);
			break;

		case EGameEvent.TUTORIAL_NEXT_STEP:
			if (CTutorial.IsActive())
				CTutorial.NextTutorialStep();
			break;

		case EGameEvent.SPAWN_CHAR_GROUP:
			CCharacterSpawner.SpawnCharGroup(stringPar, 0);
			break;

		case EGameEvent.START_MORTAR_FIRE:
			CMortarExplosion.EnableMortarFire(true, true);
			break;
		}
	}

	public static void RunEvents(TGameEvent[] events)
	{
		foreach (TGameEvent ev in events)
		{
			ProcessGameEvents(ev.m_Event, ev.m_StringPar, ev.m_GOPar);
		}
	}

	/// <summary>
	/// True when every condition named is set; empty names are skipped, so no conditions is true.
	/// </summary>
	public static bool AreConditionsTrue(string[] conditions)
	{
		foreach (string cond in conditions)
		{
			if (!string.IsNullOrEmpty(cond) && !CConditions.IsTrue(cond))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// The camera shows the character waking up; input waits until it is done.
	/// </summary>
	IEnumerator WakeUpChar(CCharacter chr)
	{
		s_ExtEventActive = true;

		CCameraManager.GetStrategyCamera().CenterTo(chr.transform.position);
		chr.WakeUp();
		while (CCameraManager.GetStrategyCamera().IsMoving())
		{
			yield return null;
		}
		yield return new WaitForSeconds(c_ShowCharTime);

		s_ExtEventActive = false;
	}
}
