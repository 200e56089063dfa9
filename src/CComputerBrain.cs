using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The enemy's turn. Before each action, the tasks against the operators the enemies know of are
/// scored for every possible doer and the best scores are assigned first (each task to one doer,
/// each doer one task); the doer of the best one acts and the next waits until its action ends.
/// </summary>
public class CComputerBrain
{
	private static CCharacter s_LastProcessedCharacter = null;

	public static CCharacter GetLastProcessedCharacter()
	{
		return s_LastProcessedCharacter;
	}

	/// <summary>
	/// Run by CTurnManager as a coroutine. The tasks are assigned anew before each action, so every
	/// doer decides on what the last one did; the turn ends when no enemy does anything more or the
	/// mission is over.
	/// </summary>
	public static IEnumerator ProcessTurn()
	{
		s_LastProcessedCharacter = null;

		List<CCharacter> doers = CCharacterManager.GetCharsOfType(ECharType.TERRORIST).FindAll(chr => CanAct(chr));
		foreach (CCharacter doer in doers)
		{
			doer.GetAIComponent().StartTurn();
		}

		while (true)
		{
			doers.RemoveAll(chr => !CanAct(chr));
			List<CCharacter> operators = CCharacterManager.GetCharsOfType(ECharType.OPERATOR).FindAll(op => op.gameObject.activeInHierarchy
				&& op.GetCharState() != ECharStates.DEAD && op.GetCharState() != ECharStates.INCAPACITATED);
			if (doers.Count == 0 || operators.Count == 0 || CLevelInit.GetMissionDoneState() != EMissionDoneResult.NOT_DONE)
			{
				yield break;
			}

			UpdateAwareness(doers, operators);

			// the first in the order that starts something acts; one that cannot is done for the turn
			CCharacter actor = null;
			int apBefore = 0;
			foreach (CCharacter doer in AssignTasks(doers, operators))
			{
				apBefore = doer.GetCharDataComponent().GetCurrAP();	// before the action takes its AP
				if (doer.GetAIComponent().StartAction())
				{
					actor = doer;
					break;
				}
				doers.Remove(doer);
			}
			if (!actor)
			{
				yield break;
			}
			s_LastProcessedCharacter = actor;

			yield return null;
			while (actor.GetActionManagerComponent().IsActionUnderway() || CTurnManager.IsTurnInterrupted())
			{
				yield return null;
			}

			// one that spent nothing would choose the same again
			if (actor.GetCharDataComponent().GetCurrAP() >= apBefore)
			{
				doers.Remove(actor);
			}
		}
	}

	static bool CanAct(CCharacter chr)
	{
		return chr && chr.gameObject.activeInHierarchy && chr.GetCharState() == ECharStates.NORMAL && chr.GetAIComponent()
			&& string.IsNullOrEmpty(chr.GetAIComponent().m_SpecialScript) && chr.GetCharDataComponent().GetCurrAP() > 0;
	}

	/// <summary>
	/// An enemy that sees an operator becomes aware, and so do its friends within the profile's
	/// aggro spread.
	/// </summary>
	static void UpdateAwareness(List<CCharacter> doers, List<CCharacter> operators)
	{
		foreach (CCharacter doer in doers)
		{
			CCharAI ai = doer.GetAIComponent();
			foreach (CCharacter op in operators)
			{
				if (!doer.GetSensesComponent().CanSee(op))
				{
					continue;
				}
				ai.Set_IsAwareOfEnemy(true);
				foreach (CCharacter friend in CCharacterManager.GetCharsOfType(ECharType.TERRORIST))
				{
					if (friend.GetAIComponent() && Vector3.Distance(friend.transform.position, doer.transform.position) <= ai.GetBehaviour().GetVisibilityAggroSpread())
					{
						friend.GetAIComponent().Set_IsAwareOfEnemy(true);
					}
				}
				break;
			}
		}
	}

	/// <summary>
	/// Tasks against each operator known to an aware doer, plus a cover task for each doer under
	/// heavy fire (which then gets no other). Assignments are taken by score, best first. Returns the
	/// doers in the order of their assignments, then those without one.
	/// </summary>
	static List<CCharacter> AssignTasks(List<CCharacter> doers, List<CCharacter> operators)
	{
		List<CAIPossibleAssignment> possible = new List<CAIPossibleAssignment>();
		Dictionary<CCharacter, CAITask[]> tasksByTarget = new Dictionary<CCharacter, CAITask[]>();

		foreach (CCharacter doer in doers)
		{
			CCharAI ai = doer.GetAIComponent();
			ai.DropAssignment();
			if (!ai.Get_IsAwareOfEnemy())
			{
				continue;
			}
			if (ai.WantsCover())
			{
				possible.Add(new CAIPossibleAssignment(new CAITask(EAITaskType.GET_INTO_COVER, null), doer));
				continue;
			}
			foreach (CCharacter op in operators)
			{
				if (!ai.KnowsOf(op))
				{
					continue;
				}
				if (!tasksByTarget.ContainsKey(op))
				{
					tasksByTarget[op] = new CAITask[] {
						new CAITask(EAITaskType.ATTACK_ENEMY, op),
						new CAITask(EAITaskType.MOVE_TO_ENEMY, op),
						new CAITask(EAITaskType.THROW_GRENADE, op) };
				}
				foreach (CAITask task in tasksByTarget[op])
				{
					possible.Add(new CAIPossibleAssignment(task, doer));
				}
			}
		}

		// ComputeScore overwrites the task's shared modifier, so each score is kept at once
		List<KeyValuePair<float, CAIPossibleAssignment>> scored = new List<KeyValuePair<float, CAIPossibleAssignment>>();
		foreach (CAIPossibleAssignment assignment in possible)
		{
			float score = assignment.ComputeScore();
			if (CCharAI.IsPossible(assignment.GetTask().GetPriorityModifier()))
			{
				scored.Add(new KeyValuePair<float, CAIPossibleAssignment>(score, assignment));
			}
		}
		scored.Sort(delegate(KeyValuePair<float, CAIPossibleAssignment> a, KeyValuePair<float, CAIPossibleAssignment> b) { return b.Key.CompareTo(a.Key); });

		List<CCharacter> assigned = new List<CCharacter>();
		foreach (KeyValuePair<float, CAIPossibleAssignment> entry in scored)
		{
			if (assigned.Contains(entry.Value.GetPossibleTaskDoer()))
			{
				continue;
			}
			CCharacter doer = entry.Value.Assign();
			if (doer)
			{
				assigned.Add(doer);
			}
		}
		assigned.AddRange(doers.FindAll(doer => !assigned.Contains(doer)));
		return assigned;
	}
}
