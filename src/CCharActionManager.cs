using UnityEngine;
using System.Collections;

/// <summary>
/// Carries out a character's actions one at a time: a walk (TCharAction MOVE), taking cover from a
/// grenade, dying, and the attacks, grenade throws and mine drops. While an operator acts the turn
/// is PLR_ACTION_UNDERWAY; when it ends the game waits for the player again and the turn may end.
/// </summary>
public class CCharActionManager : MonoBehaviour
{
	private const float c_KnifeAttackDist = 2.0f;
	private const float c_TimeBetweenShots = 0.15f;
	private const float c_AfterAttackTime = 1.0f;
	private const float c_CoverFromGrenadeTime = 1.5f;
	private const float c_DyingTime = 1.0f;
	private const float c_MineDropTime = 0.5f;
	private const string c_GrenadePrefab = "Prefabs/Weapons/Grenade";

	private bool m_ActionUnderway = false;
	private ECharActions m_CurrAction = ECharActions.NOTDEF;
	private ECharActions m_NextAction = ECharActions.NOTDEF;

	private CCharacter m_Char
	{
		get { return GetComponent<CCharacter>(); }
	}

	public bool IsActionUnderway()
	{
		return m_ActionUnderway;
	}

	#region starting actions
	/// <summary>
	/// An action without parameters; nextAction follows it when it ends.
	/// </summary>
	public void CreateAndInitAction(ECharActions action, ECharActions nextAction)
	{
		TCharAction act = new TCharAction();
		act.Action = action;
		act.CanInterruptCurrAction = action != ECharActions.MOVE;
		if (InitAction(act))
			m_NextAction = nextAction;
	}

	/// <summary>
	/// Starts the action unless the character cannot act or is busy with an action the new one may
	/// not interrupt. Dying interrupts anything.
	/// </summary>
	public bool InitAction(TCharAction act)
	{
		if (act.Action != ECharActions.DEAD)
		{
			if (m_Char.GetCurrState() != ECharStates.NORMAL || (m_ActionUnderway && !act.CanInterruptCurrAction))
				return false;
		}

		switch (act.Action)
		{
		case ECharActions.MOVE:
			BeginAction(act.Action);
			StartCoroutine(MoveCor(act));
			return true;
		case ECharActions.COVERING_FROM_GRENADE:
			BeginAction(act.Action);
			StartCoroutine(CoverFromGrenadeCor());
			return true;
		case ECharActions.DEAD:
			BeginAction(act.Action);
			m_Char.Die();
			StartCoroutine(DieCor());
			return true;
		}
		return false;
	}

	/// <summary>
	/// An attack on the target (the selected enemy when null): shots need ammo, the knife a target
	/// within reach.
	/// </summary>
	public void CreateAndInitAction(EAbilities ability, CCharacter target, int apCost)
	{
		if (!target)
			target = CCharacterManager.GetSelectedEnemy();
		if (!CanStartAction(apCost) || !target || target.GetCurrState() == ECharStates.DEAD)
			return;

		if (ability == EAbilities.KNIFE_ATTACK)
		{
			if (Vector3.Distance(transform.position, target.transform.position) > c_KnifeAttackDist)
				return;
		}
		else if (ability == EAbilities.NONE || m_Char.GetWeaponManagerComponent().GetAmmoCount() <= 0)
		{
			return;
		}

		BeginAction(ECharActions.NOTDEF);
		StartCoroutine(AttackCor(ability, target, apCost));
	}

	/// <summary>
	/// Throws one grenade of that type from the inventory at the target position.
	/// </summary>
	public void CreateAndInitAction(CGrenade.EGrenadeTypes type, Vector3 target, int apCost)
	{
		if (!CanStartAction(apCost) || !m_Char.GetInventoryComponent().TakeItem(type.ToString()))
			return;

		BeginAction(ECharActions.NOTDEF);
		StartCoroutine(ThrowGrenadeCor(type, target, apCost));
	}

	/// <summary>
	/// Lays one mine of that type from the inventory in front of the character.
	/// </summary>
	public void CreateAndInitAction(EMineType type, int apCost)
	{
		if (!CanStartAction(apCost) || !m_Char.GetInventoryComponent().TakeItem(type.ToString()))
			return;

		BeginAction(ECharActions.NOTDEF);
		m_Char.GetCharDataComponent().UseAP(apCost);
		CMine.DropMine(m_Char, type == EMineType.REMOTELY_CONTROLED_MINE);
		StartCoroutine(WaitAndEndCor(c_MineDropTime));
	}

	private bool CanStartAction(int apCost)
	{
		return m_Char.GetCurrState() == ECharStates.NORMAL && !m_ActionUnderway && m_Char.GetCharDataComponent().GetCurrAP() >= apCost;
	}
	#endregion

	#region actions
	IEnumerator MoveCor(TCharAction act)
	{
		CCharMovement movement = m_Char.GetMovementComponent();
		m_Char.GetCharDataComponent().UseAP(act.APCost);
		movement.SetCurrCoverEnv(null);

		CCameraStrategy cam = CCameraManager.GetStrategyCamera();
		if (act.FocusCameraFirst && cam)
		{
			cam.Move(transform.position);
			while (cam.IsMoving())
				yield return null;
		}

		movement.MoveTo(act.Destination);
		while (movement.IsMoving())
			yield return null;

		if (act.DestCoverEnv && m_Char.GetCurrState() == ECharStates.NORMAL)
		{
			int idx = act.DestCoverEnv.GetFreeIdxNearestTo(transform.position);
			if (idx >= 0)
			{
				act.DestCoverEnv.OccupyByCharacter(m_Char, idx);
				movement.SetCurrCoverEnv(act.DestCoverEnv);
			}
		}

		if (m_Char.GetCharType() == ECharType.TERRORIST)
			yield return StartCoroutine(OverwatchFireCor());

		EndAction();
	}

	/// <summary>
	/// Operators on overwatch that see the enemy who just moved fire one basic shot at it; each shot
	/// fired tells its AI, which may then seek cover.
	/// </summary>
	IEnumerator OverwatchFireCor()
	{
		CCharSenses.UpdateDetection();
		foreach (CCharacter op in CCharacterManager.GetCharsOfType(ECharType.OPERATOR))
		{
			if (m_Char.GetCurrState() != ECharStates.NORMAL)
				yield break;
			if (op.GetCurrState() != ECharStates.NORMAL || op.GetStateManagerComponent().GetCurrentSpecialState() != ESpecialStates.OVERWATCH
				|| !op.GetSensesComponent().CanSee(m_Char))
				continue;

			op.GetStateManagerComponent().SetCurrentSpecialState(ESpecialStates.NONE);
			CCharActionManager opActions = op.GetActionManagerComponent();
			opActions.CreateAndInitAction(EAbilities.BASIC_SHOT, m_Char, 0);
			bool fired = opActions.IsActionUnderway();
			while (opActions.IsActionUnderway())
				yield return null;
			if (fired && m_Char.GetAIComponent())
				m_Char.GetAIComponent().OnOverwatchFire();
		}
	}

	IEnumerator CoverFromGrenadeCor()
	{
		m_Char.GetMovementComponent().StopMoving();
		m_Char.GetAnimationComponent().PlayAnim("Cover");
		yield return new WaitForSeconds(c_CoverFromGrenadeTime);
		m_Char.GetAnimationComponent().PlayAnim("Idle");
		EndAction();
	}

	/// <summary>
	/// An operator's death, whatever killed him, loses the mission.
	/// </summary>
	IEnumerator DieCor()
	{
		yield return new WaitForSeconds(c_DyingTime);
		if (m_Char.GetCharType() == ECharType.OPERATOR)
			CTurnManager.MissionFailed();
		EndAction();
	}

	IEnumerator WaitAndEndCor(float time)
	{
		yield return new WaitForSeconds(time);
		EndAction();
	}

	/// <summary>
	/// A knife stab (which an AI may dodge), or a round of shots (one ammo, heard by the enemies
	/// unless silenced) whose bullets each roll hit and damage. An enemy shows itself while it attacks.
	/// </summary>
	IEnumerator AttackCor(EAbilities ability, CCharacter target, int apCost)
	{
		m_Char.GetCharDataComponent().UseAP(apCost);
		TurnTo(target.transform.position);
		if (m_Char.GetCharType() == ECharType.TERRORIST)
			m_Char.SetForcedVisMode(true);
		CCameraManager.SwitchToActionCamera(m_Char, target);

		if (ability == EAbilities.KNIFE_ATTACK)
		{
			bool isCrit = false;
			if (CCombatMath.DoestHit(ability, m_Char, target) && !(target.GetAIComponent() && target.GetAIComponent().DodgesKnife()))
			{
				int damage = CCombatMath.GetHitDamage(ability, m_Char, target, out isCrit);
				CCharAI targetAI = target.GetAIComponent();
				if (targetAI)
				{
					targetAI.Set_LastKnifeAttacker(m_Char);
					targetAI.Set_AttackedByKnifeInTurn(CTurnManager.GetCurrentTurn());
				}
				target.Hit(damage, gameObject, (target.transform.position - transform.position).normalized, isCrit, EHitDamageType.SHOT);
			}
			else
			{
				CGUIFlyOutText.CreateFlyOutText(target, CText.GetText("ACTION_MISSED"), CGUIFlyOutText.EFlyOutTextType.WARNING, 1.0f);
			}
		}
		else
		{
			CCharWeaponManager weapon = m_Char.GetWeaponManagerComponent();
			weapon.SetAmmoCount(weapon.GetAmmoCount() - 1);
			if (m_Char.GetCharType() == ECharType.OPERATOR && !weapon.HasSilencerAttached())
			{
				foreach (CCharacter listener in CCharacterManager.GetCharsOfType(ECharType.TERRORIST))
					if (listener != m_Char && listener.GetCurrState() != ECharStates.DEAD && listener.GetAIComponent())
						listener.GetAIComponent().HearShot(m_Char);
			}
			int shots = weapon.GetShotsInRound();
			for (int i = 0; i < shots; i++)
			{
				bool isCrit = false;
				bool hits = !CShooting.GetDbgNeverHit() && CCombatMath.DoestHit(ability, m_Char, target);
				int damage = hits ? CCombatMath.GetHitDamage(ability, m_Char, target, out isCrit) : 0;
				CShooting.ShootBulletAI(m_Char, target, target.GetBodyTargetPosition(ECharBodyTargetTypes.CHEST), hits, damage, i, isCrit);
				yield return new WaitForSeconds(c_TimeBetweenShots);
			}
		}

		yield return new WaitForSeconds(c_AfterAttackTime);
		CCameraManager.SwitchBackFromActionCamera();
		EndAction();
	}

	/// <summary>
	/// The action lasts until the grenade has gone off.
	/// </summary>
	IEnumerator ThrowGrenadeCor(CGrenade.EGrenadeTypes type, Vector3 target, int apCost)
	{
		m_Char.GetCharDataComponent().UseAP(apCost);
		TurnTo(target);

		GameObject grenadeGO = Instantiate(Resources.Load(c_GrenadePrefab)) as GameObject;
		grenadeGO.transform.position = transform.position + Vector3.up * 1.5f + transform.forward * 0.3f;
		CGrenade grenade = grenadeGO.GetComponent<CGrenade>();
		if (!grenade)
			grenade = grenadeGO.AddComponent<CGrenade>();
		grenade.Throw(target, (int)type);

		while (grenadeGO)
			yield return null;
		EndAction();
	}
	#endregion

	#region begin and end
	private void TurnTo(Vector3 pos)
	{
		Vector3 dir = pos - transform.position;
		dir.y = 0.0f;
		if (dir.sqrMagnitude > 0.0f)
			transform.rotation = Quaternion.LookRotation(dir);
	}

	/// <summary>
	/// An interrupted action stops where it is; an operator's first action of a moment puts the
	/// turn into PLR_ACTION_UNDERWAY.
	/// </summary>
	private void BeginAction(ECharActions action)
	{
		StopAllCoroutines();
		if (m_ActionUnderway && m_CurrAction == ECharActions.MOVE)
			m_Char.GetMovementComponent().StopMoving();

		m_ActionUnderway = true;
		m_CurrAction = action;
		m_NextAction = ECharActions.NOTDEF;

		if (m_Char.GetCharType() == ECharType.OPERATOR && CTurnManager.GetCurrState() == ETurnState.WAITING_FOR_PLR_ACTION)
		{
			CTurnManager.InitTurnState(ETurnState.PLR_ACTION_UNDERWAY);
			CCharWalkRange.Hide(null);
			CCharToCharInteraction.HideAllInteractionIcons();
		}
	}

	/// <summary>
	/// When the last acting operator is done: an active operator out of AP hands over to the next
	/// one with AP, the HUD refreshes, the turn ends if no operator has AP left and a dialog asked
	/// meanwhile plays.
	/// </summary>
	private void EndAction()
	{
		m_ActionUnderway = false;
		m_CurrAction = ECharActions.NOTDEF;

		if (m_Char.GetCharType() == ECharType.OPERATOR && CTurnManager.GetCurrState() == ETurnState.PLR_ACTION_UNDERWAY && !AnyOperatorActing())
		{
			CTurnManager.InitTurnState(ETurnState.WAITING_FOR_PLR_ACTION);
			CCharSenses.UpdateDetection();

			CCharacter active = CCharacterManager.GetActiveChar();
			int next = CCharacterManager.GetNextActiveOperatorIdx(true, false);
			if (active && active.GetCharDataComponent().GetCurrAP() == 0 && next != -1)
				CCharacterManager.SetActiveChar(next, false);
			else if (active)
				CCharacterManager.SetActiveChar(active.gameObject, false);

			CCharToCharInteraction.RefreshInteractIconsOnCharsNearActChar();
			CCharacterManager.RefreshActCharGUI();
			CTurnManager.CheckForTurnAutoEnd();

			// a dialog asked during the action plays now, as at a turn start
			string dialog = CGUICharIngameTalk.GetDialogWaitingToBePlayed();
			if (!string.IsNullOrEmpty(dialog))
				CGUICharIngameTalk.PlayDialog(dialog, CGUICharIngameTalk.GetDialogToBePlayedInstigGO(), false);
		}

		if (m_NextAction != ECharActions.NOTDEF)
		{
			ECharActions next = m_NextAction;
			m_NextAction = ECharActions.NOTDEF;
			CreateAndInitAction(next, ECharActions.NOTDEF);
		}
	}

	private static bool AnyOperatorActing()
	{
		foreach (CCharacter op in CCharacterManager.GetCharsOfType(ECharType.OPERATOR))
			if (op.GetActionManagerComponent().IsActionUnderway())
				return true;
		return false;
	}
	#endregion
}
