using UnityEngine;

/// <summary>
/// The AI of an enemy character: what it knows of the operators, how much each task against one
/// is worth to it (by its behaviour profile), and the carrying out of the task CComputerBrain
/// gives it.
/// </summary>
public class CCharAI : MonoBehaviour
{
	private const float c_Impossible = -100.0f;	//< modifier of a task the character cannot do
	private const float c_MinWalkDist = 0.5f;
	private const float c_GrenadeFriendlyRadius = 5.0f;	//< no grenade lands this close to a friend
	private const float c_GrenadeGroupRadius = 3.0f;	//< operators this close to the target share the blast
	private const CGrenade.EGrenadeTypes c_Grenade = CGrenade.EGrenadeTypes.FRAG_GRENADE;	//< the inventory item thrown
	private const float c_LesserDangerPenalty = 0.5f;	//< off a shot at an operator far less dangerous than another in sight

	public EAIBehaviourType m_AIBehaviourType = EAIBehaviourType.NORMAL;
	public string m_AIBehaviourSpecialType = string.Empty;
	public string m_SpecialBehaviourDestination = string.Empty;	//< object walked to while unaware
	public string m_SpecialScript = string.Empty;	//< a scripted character is left out of the enemy turn

	private bool m_IsAwareOfEnemy = false;
	private CCharacter m_LastTarget = null;
	private int m_LastTurnFired = 0;
	private int m_UnderFireCounter = 0;
	private CCharacter m_LastAttacker = null;
	private int m_LastTurnUnderFire = 0;
	private CCharacter m_LastKnifeAttacker = null;
	private int m_AttackedByKnifeInTurn = 0;
	private CCharacter m_LastHeardShooter = null;
	private bool m_ExplosionHeard = false;
	private Vector3 m_LastExplosionPosition = Vector3.zero;
	private int m_PatrolWaitTurnCount = 0;
	private int m_LastTurnOverwatched = 0;
	private bool m_CoverAfterOverwatch = false;

	private CAIPossibleAssignment m_Assignment = null;

	private CCharacter m_Character
	{
		get { return GetComponent<CCharacter>(); }
	}

	public CAIBehaviourBase GetBehaviour()
	{
		if (m_AIBehaviourType == EAIBehaviourType.SMART)
		{
			return CAIBehaviourSmart.GetInstance();
		}
		return CAIBehaviourNormal.GetInstance();
	}

	#region knowledge
	/// <summary>
	/// Seen now, or (once aware) the one it fought or heard.
	/// </summary>
	public bool KnowsOf(CCharacter enemy)
	{
		if (m_Character.GetSensesComponent().CanSee(enemy))
		{
			return true;
		}
		return m_IsAwareOfEnemy && (enemy == m_LastTarget || enemy == m_LastAttacker || enemy == m_LastKnifeAttacker || enemy == m_LastHeardShooter);
	}

	public void OnAttacked(CCharacter attacker)
	{
		m_IsAwareOfEnemy = true;
		m_LastAttacker = attacker;
		m_LastTurnUnderFire = CTurnManager.GetCurrentTurn();
		m_UnderFireCounter++;
	}

	/// <summary>
	/// The first overwatch fire on it in a turn sends it, by the profile's chance, into cover for
	/// the rest of that turn.
	/// </summary>
	public void OnOverwatchFire()
	{
		if (m_LastTurnOverwatched == CTurnManager.GetCurrentTurn())
		{
			return;
		}
		m_LastTurnOverwatched = CTurnManager.GetCurrentTurn();
		m_CoverAfterOverwatch = Random.value < GetBehaviour().GetCoverProbabilityOnFirstOverwatch();
	}

	/// <summary>
	/// A knife it sees coming (it is aware of the enemy) misses by the profile's dodge chance.
	/// </summary>
	public bool DodgesKnife()
	{
		return m_IsAwareOfEnemy && Random.value < GetBehaviour().GetKnifeAttackDodgeProbability();
	}

	public void HearShot(CCharacter shooter)
	{
		if (Vector3.Distance(transform.position, shooter.transform.position) <= GetBehaviour().GetMaxShootingAwareDistance())
		{
			m_IsAwareOfEnemy = true;
			m_LastHeardShooter = shooter;
		}
	}

	public void HearExplosion(Vector3 pos)
	{
		if (Vector3.Distance(transform.position, pos) <= GetBehaviour().GetMaxExplosionAwareDistance())
		{
			m_IsAwareOfEnemy = true;
			m_ExplosionHeard = true;
			m_LastExplosionPosition = pos;
		}
	}

	/// <summary>
	/// Called once at the start of each enemy turn: the under-fire counter is forgotten after a
	/// quiet turn and a patrol wait counts down.
	/// </summary>
	public void StartTurn()
	{
		if (m_LastTurnUnderFire < CTurnManager.GetCurrentTurn())
		{
			m_UnderFireCounter = 0;
		}
		if (!m_IsAwareOfEnemy && m_PatrolWaitTurnCount > 0)
		{
			m_PatrolWaitTurnCount--;
		}
		m_CoverAfterOverwatch = false;
	}

	/// <summary>
	/// Shot at more often than the profile tolerates (or sent by overwatch fire), outside cover, with a
	/// free cover in reach.
	/// </summary>
	public bool WantsCover()
	{
		return (m_UnderFireCounter >= GetBehaviour().GetMaxShootsOnMeForCoverChange() || m_CoverAfterOverwatch) && !m_Character.GetMovementComponent().GetCurrCoverEnv()
			&& FindNearestFreeCover(null, 0, float.MaxValue);
	}
	#endregion

	#region task priorities
	/// <summary>
	/// Worth of a shot: the hit chance, raised by the profile's target preferences and lowered when
	/// another operator in sight is more dangerous (his hit chance on this one higher by more than
	/// the profile's danger difference); impossible out of sight, beyond the profile's distance or
	/// below its minimal hit chance.
	/// </summary>
	public float ComputeAttackPriorityModifier(CCharacter target)
	{
		CAIBehaviourBase profile = GetBehaviour();
		float dist = Vector3.Distance(transform.position, target.transform.position);
		if (dist > profile.GetMaxEnemyDistance() || !m_Character.GetSensesComponent().CanSee(target))
		{
			return c_Impossible;
		}

		float prob = CCombatMath.GetAbilityProb(EAbilities.BASIC_SHOT, m_Character, target);
		if (prob < profile.GetTargetShootMinimalProbability())
		{
			return c_Impossible;
		}

		int turn = CTurnManager.GetCurrentTurn();
		float modifier = prob - 0.5f;
		if (dist < profile.GetTargetSelectionCriticalDistance())
			modifier += 0.5f;
		if (profile.GetTargetSelectionShotAtMe() && target == m_LastAttacker && m_LastTurnUnderFire >= turn - 1)
			modifier += 0.25f;
		if (profile.GetTargetSelectionStabbedAtMe() && target == m_LastKnifeAttacker && m_AttackedByKnifeInTurn >= turn - 1)
			modifier += 0.25f;
		if (profile.GetTargetSelectionIShotAt() && target == m_LastTarget && m_LastTurnFired >= turn - 1)
			modifier += 0.1f;
		if (profile.GetTargetSelectionLowHP())
			modifier += 0.5f * (1.0f - target.GetCharDataComponent().GetHP() / target.GetCharDataComponent().GetMaxHP());
		if (profile.GetTargetSelectionShotFriend())
		{
			foreach (CCharacter friend in CCharacterManager.GetCharsOfType(ECharType.TERRORIST))
			{
				if (friend != m_Character && friend.GetAIComponent() && friend.GetAIComponent().m_LastAttacker == target)
				{
					modifier += 0.1f;
					break;
				}
			}
		}
		// the danger of an operator: his hit chance on this character
		float danger = CCombatMath.GetAbilityProb(EAbilities.BASIC_SHOT, target, m_Character);
		foreach (CCharacter op in CCharacterManager.GetCharsOfType(ECharType.OPERATOR))
		{
			if (op != target && op.GetCharState() == ECharStates.NORMAL && m_Character.GetSensesComponent().CanSee(op)
				&& CCombatMath.GetAbilityProb(EAbilities.BASIC_SHOT, op, m_Character) - danger > profile.GetMaxEnemyAttackDangerDifference())
			{
				modifier -= c_LesserDangerPenalty;
				break;
			}
		}
		return modifier;
	}

	/// <summary>
	/// Worth of closing in: grows with the distance beyond the profile's direct-path minimum and
	/// when the hit chance is too low to shoot; impossible within the profile's minimum distance.
	/// </summary>
	public float ComputeMovePriorityModifier(CCharacter target)
	{
		CAIBehaviourBase profile = GetBehaviour();
		float dist = Vector3.Distance(transform.position, target.transform.position);
		if (dist <= profile.GetMinEnemyDistance())
		{
			return c_Impossible;
		}

		float modifier = 0;
		if (dist > profile.GetMinEnemyDistanceDirectPath())
		{
			modifier += (dist - profile.GetMinEnemyDistanceDirectPath()) / (profile.GetMaxEnemyDistance() - profile.GetMinEnemyDistanceDirectPath());
		}
		if (!m_Character.GetSensesComponent().CanSee(target) || CCombatMath.GetAbilityProb(EAbilities.BASIC_SHOT, m_Character, target) < profile.GetTargetShootMinimalProbability())
		{
			modifier += 1.0f;
		}
		return modifier;
	}

	/// <summary>
	/// A grenade is worth it against a target in great cover or among other operators; impossible
	/// without grenades, out of throwing range or near a friend.
	/// </summary>
	public float ComputeThrowGrenadePriorityModifier(CCharacter target)
	{
		float dist = Vector3.Distance(transform.position, target.transform.position);
		if (m_Character.GetInventoryComponent().GetItemCount(c_Grenade.ToString()) <= 0 || dist < CGrenade.GetBasicMinThrowDistance(m_Character) || dist > CGrenade.GetBasicMaxThrowDistance(m_Character))
		{
			return c_Impossible;
		}

		foreach (CCharacter friend in CCharacterManager.GetCharsOfType(ECharType.TERRORIST))
		{
			if (friend.GetCharState() != ECharStates.DEAD && Vector3.Distance(friend.transform.position, target.transform.position) < c_GrenadeFriendlyRadius)
			{
				return c_Impossible;
			}
		}

		float modifier = -2.0f;
		if (m_Character.GetSensesComponent().HasTargetGreatCover(target))
		{
			modifier += 0.75f;
		}
		foreach (CCharacter op in CCharacterManager.GetCharsOfType(ECharType.OPERATOR))
		{
			if (op != target && op.GetCharState() != ECharStates.DEAD && Vector3.Distance(op.transform.position, target.transform.position) < c_GrenadeGroupRadius)
			{
				modifier += 0.75f;
			}
		}
		return modifier;
	}

	public static bool IsPossible(float modifier)
	{
		return modifier > c_Impossible * 0.5f;
	}
	#endregion

	#region carrying out
	public void AssignAIAssignment(CAIPossibleAssignment assignment)
	{
		assignment.GetTask().Assign(m_Character);
		m_Assignment = assignment;
	}

	public void DropAssignment()
	{
		m_Assignment = null;
	}

	/// <summary>
	/// Starts the assigned task through the action manager; without one, a character that heard an
	/// explosion goes to look and an unaware one walks to its special destination. False when
	/// nothing was done.
	/// </summary>
	public bool StartAction()
	{
		if (m_Assignment != null)
		{
			CAITask task = m_Assignment.GetTask();
			m_Assignment = null;
			switch (task.GetTaskType())
			{
			case EAITaskType.ATTACK_ENEMY:		return Attack(task.GetCharacterTarget());
			case EAITaskType.THROW_GRENADE:		return ThrowGrenade(task.GetCharacterTarget());
			case EAITaskType.MOVE_TO_ENEMY:		return MoveToEnemy(task.GetCharacterTarget());
			case EAITaskType.GET_INTO_COVER:	return GetIntoCover();
			}
		}

		if (m_ExplosionHeard)
		{
			m_ExplosionHeard = false;
			return WalkTo(m_LastExplosionPosition, GetBehaviour().GetMinEnemyDistance());
		}

		if (!m_IsAwareOfEnemy && m_PatrolWaitTurnCount == 0 && !string.IsNullOrEmpty(m_SpecialBehaviourDestination))
		{
			GameObject dest = GameObject.Find(m_SpecialBehaviourDestination);
			if (dest && Vector3.Distance(transform.position, dest.transform.position) < 1.0f)
			{
				m_SpecialBehaviourDestination = string.Empty;
			}
			else if (dest)
			{
				return WalkTo(dest.transform.position, 0);
			}
		}
		return false;
	}

	/// <summary>
	/// A shot (a reload when the magazine is empty); either takes the rest of the turn's AP.
	/// </summary>
	bool Attack(CCharacter target)
	{
		CCharWeaponManager weapon = m_Character.GetWeaponManagerComponent();
		if (weapon.GetAmmoCount() <= 0)
		{
			weapon.SetAmmoCount(weapon.GetAmmoMaxCount());
			m_Character.GetCharDataComponent().SetAP(0);
			return true;
		}

		m_LastTarget = target;
		m_LastTurnFired = CTurnManager.GetCurrentTurn();
		m_Character.GetActionManagerComponent().CreateAndInitAction(EAbilities.BASIC_SHOT, target, m_Character.GetCharDataComponent().GetCurrAP());
		return m_Character.GetActionManagerComponent().IsActionUnderway();
	}

	bool ThrowGrenade(CCharacter target)
	{
		m_LastTarget = target;
		m_Character.GetActionManagerComponent().CreateAndInitAction(c_Grenade, target.transform.position, m_Character.GetCharDataComponent().GetCurrAP());
		return m_Character.GetActionManagerComponent().IsActionUnderway();
	}

	/// <summary>
	/// Closes in to the profile's direct-path distance (to its minimum distance when already
	/// nearer), by the profile's chance into a free cover on the way.
	/// </summary>
	bool MoveToEnemy(CCharacter target)
	{
		CAIBehaviourBase profile = GetBehaviour();
		float dist = Vector3.Distance(transform.position, target.transform.position);

		if (Random.value < profile.GetCoverOnMoveProbability())
		{
			CCoverEnvelope cover = FindNearestFreeCover(target, profile.GetMinEnemyDistance(), dist);
			if (cover)
			{
				return Move(cover.GetPositionByOccupyIndex(0), cover);
			}
		}

		float stopDist = dist > profile.GetMinEnemyDistanceDirectPath() ? profile.GetMinEnemyDistanceDirectPath() : profile.GetMinEnemyDistance();
		return WalkTo(target.transform.position, stopDist);
	}

	bool GetIntoCover()
	{
		CCoverEnvelope cover = FindNearestFreeCover(null, 0, float.MaxValue);
		if (!cover)
		{
			return false;
		}
		m_UnderFireCounter = 0;
		m_CoverAfterOverwatch = false;
		return Move(cover.GetPositionByOccupyIndex(0), cover);
	}

	/// <summary>
	/// Walks toward the goal, stopping stopDist short of it, as far as the AP allow.
	/// </summary>
	bool WalkTo(Vector3 goal, float stopDist)
	{
		Vector3 delta = goal - transform.position;
		delta.y = 0;
		float walk = Mathf.Min(delta.magnitude - stopDist, m_Character.GetCharDataComponent().GetFarMaxWalkDist());
		Vector3 dest = transform.position + delta.normalized * walk;
		while (walk >= c_MinWalkDist && !m_Character.GetMovementComponent().HasEnoughAPToMoveTo(dest))
		{
			walk *= 0.5f;
			dest = transform.position + delta.normalized * walk;
		}
		return walk >= c_MinWalkDist && Move(dest, null);
	}

	bool Move(Vector3 dest, CCoverEnvelope cover)
	{
		TCharAction act = new TCharAction();
		act.Action = ECharActions.MOVE;
		act.Destination = dest;
		act.DestCoverEnv = cover;
		act.APCost = m_Character.GetMovementComponent().GetWalkAPCost(dest);
		return m_Character.GetActionManagerComponent().InitAction(act);
	}

	/// <summary>
	/// The nearest free cover the AP reach; with a target, only one between minDist and maxDist
	/// from it.
	/// </summary>
	CCoverEnvelope FindNearestFreeCover(CCharacter target, float minDist, float maxDist)
	{
		CCoverEnvelope best = null;
		float bestDist = float.MaxValue;
		foreach (CCoverEnvelope env in FindObjectsOfType(typeof(CCoverEnvelope)) as CCoverEnvelope[])
		{
			Vector3 pos = env.GetPositionByOccupyIndex(0);
			float dist = Vector3.Distance(transform.position, pos);
			if (env.IsOccupied() || dist >= bestDist || !m_Character.GetMovementComponent().HasEnoughAPToMoveTo(pos))
			{
				continue;
			}
			if (target)
			{
				float toTarget = Vector3.Distance(pos, target.transform.position);
				if (toTarget < minDist || toTarget >= maxDist)
				{
					continue;
				}
			}
			best = env;
			bestDist = dist;
		}
		return best;
	}
	#endregion

	#region save game
	public void Set_AIBehaviorType(string type)
	{
		m_AIBehaviourType = type == "SMART" ? EAIBehaviourType.SMART : EAIBehaviourType.NORMAL;
	}
	public string Get_AIBehaviorType() { return m_AIBehaviourType.ToString(); }

	public void Set_AIBehaviourSpecialType(string type) { m_AIBehaviourSpecialType = type; }
	public string Get_AIBehaviourSpecialType() { return m_AIBehaviourSpecialType; }

	public void Set_SpecialBehaviourDestination(string dest) { m_SpecialBehaviourDestination = dest; }
	public string Get_SpecialBehaviourDestination() { return m_SpecialBehaviourDestination; }

	public void Set_SpecialScript(string script) { m_SpecialScript = script; }
	public string Get_SpecialScript() { return m_SpecialScript; }

	public void Set_IsAwareOfEnemy(bool aware) { m_IsAwareOfEnemy = aware; }
	public bool Get_IsAwareOfEnemy() { return m_IsAwareOfEnemy; }

	public void Set_LastTarget(CCharacter chr) { m_LastTarget = chr; }
	public CCharacter Get_LastTarget() { return m_LastTarget; }

	public void Set_m_LastTurnFired(int turn) { m_LastTurnFired = turn; }
	public int Get_m_LastTurnFired() { return m_LastTurnFired; }

	public void Set_UnderFireCounter(int count) { m_UnderFireCounter = count; }
	public int Get_UnderFireCounter() { return m_UnderFireCounter; }

	public void Set_LastAttacker(CCharacter chr) { m_LastAttacker = chr; }
	public CCharacter Get_LastAttacker() { return m_LastAttacker; }

	public void Set_LastTurnUnderFire(int turn) { m_LastTurnUnderFire = turn; }
	public int Get_LastTurnUnderFire() { return m_LastTurnUnderFire; }

	public void Set_LastKnifeAttacker(CCharacter chr) { m_LastKnifeAttacker = chr; }
	public CCharacter Get_LastKnifeAttacker() { return m_LastKnifeAttacker; }

	public void Set_AttackedByKnifeInTurn(int turn) { m_AttackedByKnifeInTurn = turn; }
	public int Get_AttackedByKnifeInTurn() { return m_AttackedByKnifeInTurn; }

	public void Set_LastHeardShooter(CCharacter chr) { m_LastHeardShooter = chr; }
	public CCharacter Get_LastHeardShooter() { return m_LastHeardShooter; }

	public void Set_ExplosionHeard(bool heard) { m_ExplosionHeard = heard; }
	public bool Get_ExplosionHeard() { return m_ExplosionHeard; }

	public void Set_LastExplosionPosition(Vector3 pos) { m_LastExplosionPosition = pos; }
	public Vector3 Get_LastExplosionPosition() { return m_LastExplosionPosition; }

	public void Set_PatrolWaitTurnCount(int count) { m_PatrolWaitTurnCount = count; }
	public int Get_PatrolWaitTurnCount() { return m_PatrolWaitTurnCount; }
	#endregion
}
