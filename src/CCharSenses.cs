using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// What a character sees: other characters within its spot distance and with no level geometry
/// between the eyes and their chest. While detection is on, the sides spot each other every few
/// frames: enemies seen by an operator show, operators seen by an enemy make it aware, and both
/// go into the manager's global visibility lists.
/// </summary>
public class CCharSenses : MonoBehaviour
{
	private const int c_DetectionFrames = 10;
	private const float c_EyeHeight = 1.6f;

	public float m_MaxSpotDist = 20.0f;

	private static bool s_EnemyDetectionActive = true;
	private static int s_LastDetectionFrame = -1;

	public static void SetEnemyDetectionActive(bool active)
	{
		s_EnemyDetectionActive = active;
	}

	public float GetMaxSpotDistSqr()
	{
		return m_MaxSpotDist * m_MaxSpotDist;
	}

	public bool CanSee(CCharacter other)
	{
		Vector3 eyes = transform.position + Vector3.up * c_EyeHeight;
		Vector3 toTarget = other.GetBodyTargetPosition(ECharBodyTargetTypes.CHEST) - eyes;
		if (toTarget.sqrMagnitude > GetMaxSpotDistSqr())
			return false;

		foreach (RaycastHit hit in Physics.RaycastAll(eyes, toTarget, toTarget.magnitude))
		{
			if (!hit.collider.isTrigger && !IsPartOfChar(hit.collider.transform))
				return false;
		}
		return true;
	}

	private static bool IsPartOfChar(Transform t)
	{
		for (; t; t = t.parent)
			if (t.GetComponent<CCharacter>())
				return true;
		return false;
	}

	/// <summary>
	/// The target sits in full cover that stands between it and this character (an envelope faces
	/// from its occupant towards the cover).
	/// </summary>
	public bool HasTargetGreatCover(CCharacter target)
	{
		CCoverEnvelope env = target.GetMovementComponent().GetCurrCoverEnv();
		if (!env || !env.m_FullCover)
			return false;
		Vector3 toMe = transform.position - target.transform.position;
		toMe.y = 0.0f;
		return Vector3.Dot(env.transform.forward, toMe.normalized) > 0.0f;
	}

	void Update()
	{
		if (s_EnemyDetectionActive && Time.frameCount != s_LastDetectionFrame && Time.frameCount % c_DetectionFrames == 0)
			UpdateDetection();
	}

	public static void UpdateDetection()
	{
		s_LastDetectionFrame = Time.frameCount;
		int turn = CTurnManager.GetCurrentTurn();
		List<CCharacter> operators = CCharacterManager.GetCharsOfType(ECharType.OPERATOR);
		List<CCharacter> enemies = CCharacterManager.GetCharsOfType(ECharType.TERRORIST);

		foreach (CCharacter enemy in enemies)
		{
			List<CCharacter> seers = GetSeers(operators, enemy);
			enemy.SetSeenByOperators(seers.Count > 0);
			if (seers.Count > 0)
				CCharacterManager.AddToGlobalVisList(false, enemy, turn, enemy.transform.position, seers.ConvertAll(c => c.name));
		}

		foreach (CCharacter op in operators)
		{
			List<CCharacter> seers = GetSeers(enemies, op);
			if (seers.Count > 0)
				CCharacterManager.AddToGlobalVisList(true, op, turn, op.transform.position, seers.ConvertAll(c => c.name));
			foreach (CCharacter seer in seers)
			{
				if (seer.GetAIComponent())
					seer.GetAIComponent().Set_IsAwareOfEnemy(true);
			}
		}
	}

	/// <summary>
	/// The awake characters of the list that see the target.
	/// </summary>
	private static List<CCharacter> GetSeers(List<CCharacter> lookers, CCharacter target)
	{
		List<CCharacter> seers = new List<CCharacter>();
		if (target.GetCurrState() == ECharStates.DEAD || target.IsWaitingToSpawn())
			return seers;
		foreach (CCharacter looker in lookers)
		{
			if (looker.GetCurrState() == ECharStates.NORMAL && !looker.IsWaitingToSpawn() && looker.GetSensesComponent().CanSee(target))
				seers.Add(looker);
		}
		return seers;
	}
}
