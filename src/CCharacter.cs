using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A soldier of either side: its type, state and components. Operators are Operator1..Operator4
/// under _Characters. A character of a spawn group sleeps, hidden, until its group spawns; an enemy
/// shows only while an operator sees it or while forced visible.
/// </summary>
public class CCharacter : MonoBehaviour
{
	private const int c_TurnsBeforeDeath = 3;
	private const string c_ChestBonePath = "Hips/Spine/Spine1/Spine2";

	public ECharType m_CharType = ECharType.TERRORIST;
	public ECharStates m_InitState = ECharStates.NORMAL;
	public string m_CharName = string.Empty;			// speaker and display name, the object name when empty
	public string m_SpawnGroupName = string.Empty;

	// false while the datapad map hides every character
	public static bool s_CharsVisible = true;

	private ECharStates m_State = ECharStates.NORMAL;
	private bool m_Inited = false;
	private bool m_HasForcedState = false;
	private ECharStates m_ForcedState;
	private bool m_ActionInterrupted = false;
	private bool m_HasSpawned = false;
	private int m_TurnsToSpawn = -1;
	private bool m_ForcedVisMode = false;
	private bool m_SeenByOperators = false;
	private Rigidbody m_TerminalHitBody;
	private Vector3 m_TerminalHitDir;
	private float m_TerminalHitForce;
	private List<GameObject> m_HiddenByMe = new List<GameObject>();
	private CCharRing m_Ring;

	#region MonoBehaviour
	void Awake()
	{
		m_Ring = new CCharRing(this);
		CCharacterManager.RegisterChar(this);
	}

	void Start()
	{
		m_Inited = true;
		m_State = IsWaitingToSpawn() ? ECharStates.SLEEPING : m_InitState;
		if (m_HasForcedState)
			ApplyState(m_ForcedState);
		ToggleCapsuleIsTrigger(true);
		RefreshVisibility();
	}

	void OnDestroy()
	{
		CCharacterManager.UnregisterChar(this);
	}
	#endregion

	#region components
	public CCharData GetCharDataComponent() { return GetComponent<CCharData>(); }
	public CCharWeaponManager GetWeaponManagerComponent() { return GetComponent<CCharWeaponManager>(); }
	public CCharSkills GetSkillComponent() { return GetComponent<CCharSkills>(); }
	public CCharSenses GetSensesComponent() { return GetComponent<CCharSenses>(); }
	public CCharAI GetAIComponent() { return GetComponent<CCharAI>(); }
	public CCharMovement GetMovementComponent() { return GetComponent<CCharMovement>(); }
	public CCharActionManager GetActionManagerComponent() { return GetComponent<CCharActionManager>(); }
	public CCharAnimation GetAnimationComponent() { return GetComponent<CCharAnimation>(); }
	public CCharInventory GetInventoryComponent() { return GetComponent<CCharInventory>(); }
	public CCharStateManager GetStateManagerComponent() { return GetComponent<CCharStateManager>(); }
	public CCharRing GetCharRing() { return m_Ring; }
	#endregion

	#region type, name, state
	public ECharType GetCharType()
	{
		return m_CharType;
	}

	public string GetCharName()
	{
		return string.IsNullOrEmpty(m_CharName) ? name : m_CharName;
	}

	public ECharStates GetCurrState()
	{
		return m_State;
	}

	public ECharStates GetCharState()
	{
		return m_State;
	}

	/// <summary>
	/// A loaded state; before Start it waits so that Start does not overwrite it.
	/// </summary>
	public void ForceStateAfterInit(ECharStates state)
	{
		m_HasForcedState = true;
		m_ForcedState = state;
		if (m_Inited)
			ApplyState(state);
	}

	private void ApplyState(ECharStates state)
	{
		switch (state)
		{
		case ECharStates.DEAD:
			Die();
			break;
		case ECharStates.INCAPACITATED:
			Incapacitate(GetCharDataComponent().GetTurnsBeforeDies());
			break;
		default:
			m_State = state;
			RefreshVisibility();
			break;
		}
	}

	/// <summary>
	/// Operators know where the enemy is; an enemy only once its AI has noticed them.
	/// </summary>
	public bool IsAwareOfEnemy()
	{
		CCharAI ai = GetAIComponent();
		return m_CharType == ECharType.OPERATOR || !ai || ai.Get_IsAwareOfEnemy();
	}

	public void SetCharActionInterrupted(bool interrupted)
	{
		m_ActionInterrupted = interrupted;
	}

	public bool IsCharActionInterrupted()
	{
		return m_ActionInterrupted;
	}
	#endregion

	#region spawning
	public bool IsWaitingToSpawn()
	{
		return !string.IsNullOrEmpty(m_SpawnGroupName) && !m_HasSpawned;
	}

	public void SetHasSpawned(bool spawned)
	{
		m_HasSpawned = spawned;
		if (spawned && m_State == ECharStates.SLEEPING)
			m_State = ECharStates.NORMAL;
		RefreshVisibility();
	}

	public bool HasSpawned()
	{
		return m_HasSpawned;
	}

	/// <summary>
	/// 0 spawns at once, -1 stops the countdown.
	/// </summary>
	public void SetTurnsToSpawn(int turns)
	{
		m_TurnsToSpawn = turns;
		if (turns == 0 && IsWaitingToSpawn())
			WakeUp();
	}

	public int GetTurnsToSpawn()
	{
		return m_TurnsToSpawn;
	}

	public void CountDownSpawn()
	{
		if (m_TurnsToSpawn < 0 || !IsWaitingToSpawn())
			return;
		SetTurnsToSpawn(m_TurnsToSpawn - 1);
	}

	/// <summary>
	/// A sleeping or spawning character joins the game with full AP.
	/// </summary>
	public void WakeUp()
	{
		m_HasSpawned = true;
		m_TurnsToSpawn = -1;
		if (m_State == ECharStates.SLEEPING)
		{
			m_State = ECharStates.NORMAL;
			GetCharDataComponent().ResetAP();
		}
		RefreshVisibility();
		if (m_CharType == ECharType.OPERATOR)
			CCharacterManager.RefreshActCharGUI();
	}
	#endregion

	#region hits
	public void Hit(int damage, GameObject attacker, Vector3 dir, bool isCrit, EHitDamageType type)
	{
		Hit(damage, attacker, 0.0f, dir, isCrit, type);
	}

	/// <summary>
	/// The damage lands after delay (a bullet's flight time).
	/// </summary>
	public void Hit(int damage, GameObject attacker, float delay, Vector3 dir, bool isCrit, EHitDamageType type)
	{
		if (delay > 0.0f)
			StartCoroutine(HitDelayed(damage, attacker, delay));
		else
			TakeHit(damage, attacker);
	}

	IEnumerator HitDelayed(int damage, GameObject attacker, float delay)
	{
		yield return new WaitForSeconds(delay);
		TakeHit(damage, attacker);
	}

	/// <summary>
	/// HP drop through CCharData; at 0 an operator falls incapacitated and an enemy dies, and a
	/// hit on an incapacitated character kills it. A sleeper wakes; the AI remembers who fired.
	/// </summary>
	private void TakeHit(int damage, GameObject attacker)
	{
		if (m_State == ECharStates.DEAD)
			return;

		CCharData charData = GetCharDataComponent();
		charData.SetHP(Mathf.Max(charData.GetHP() - damage, 0.0f));

		CCharacter attackerChar = attacker ? attacker.GetComponent<CCharacter>() : null;
		CCharAI ai = GetAIComponent();
		if (ai && attackerChar)
			ai.OnAttacked(attackerChar);

		if (m_State == ECharStates.SLEEPING && !IsWaitingToSpawn())
			m_State = ECharStates.NORMAL;

		if (m_State == ECharStates.INCAPACITATED || (charData.GetHP() <= 0.0f && m_CharType != ECharType.OPERATOR))
			GetActionManagerComponent().CreateAndInitAction(ECharActions.DEAD, ECharActions.NOTDEF);
		else if (charData.GetHP() <= 0.0f)
			Incapacitate(c_TurnsBeforeDeath);
		else
			GetStateManagerComponent().SetShaken();

		if (m_CharType == ECharType.OPERATOR && Object.FindObjectsOfType(typeof(CGUIHUD)).Length > 0)
		{
			CGUIHUD.ShowOperatorButtonHitEffect(CCharacterManager.GetIdxForChar(this));
			CGUIHUD.RefreshOperatorButtons();
		}
	}

	/// <summary>
	/// Dying: no AP, and dead once turnsBeforeDies player turns have started.
	/// </summary>
	private void Incapacitate(int turnsBeforeDies)
	{
		m_State = ECharStates.INCAPACITATED;
		LeaveAction();
		GetCharDataComponent().SetTurnsBeforeDies(turnsBeforeDies);
		GetAnimationComponent().PlayAnim("Incapacitated");
	}

	public void Die()
	{
		if (m_State == ECharStates.DEAD)
			return;
		m_State = ECharStates.DEAD;
		LeaveAction();
		GetCharDataComponent().SetTurnsBeforeDies(-1);
		GetAnimationComponent().PlayAnim("Death");
		GetWeaponManagerComponent().DropWeapon();

		if (m_TerminalHitBody)
		{
			m_TerminalHitBody.isKinematic = false;
			m_TerminalHitBody.velocity = m_TerminalHitDir * m_TerminalHitForce;
		}
		RefreshVisibility();
	}

	/// <summary>
	/// Out of the fight: no AP, no special state, no cover, not selected.
	/// </summary>
	private void LeaveAction()
	{
		GetCharDataComponent().SetAP(0);
		GetStateManagerComponent().SetCurrentSpecialState(ESpecialStates.NONE);
		GetMovementComponent().StopMoving();
		GetMovementComponent().SetCurrCoverEnv(null);

		if (CCharacterManager.GetSelectedEnemy() == this)
			CCharacterManager.SetSelectedEnemy(null);
		if (CCharacterManager.GetActiveChar() == this)
		{
			int next = CCharacterManager.GetNextActiveOperatorIdx(false, false);
			if (next != -1)
				CCharacterManager.SetActiveChar(next, true);
			else
				CCharacterManager.DeselectActiveChar();
		}
	}

	/// <summary>
	/// A healed incapacitated character stands up with that many HP.
	/// </summary>
	public void Revive(float hp)
	{
		if (m_State != ECharStates.INCAPACITATED)
			return;
		m_State = ECharStates.NORMAL;
		GetCharDataComponent().SetHP(hp);
		GetCharDataComponent().SetTurnsBeforeDies(-1);
		GetAnimationComponent().PlayAnim("Idle");
		if (m_CharType == ECharType.OPERATOR)
			CCharacterManager.RefreshActCharGUI();
	}

	public void SetTerminalHitInfo(Rigidbody body, Vector3 dir, float force)
	{
		m_TerminalHitBody = body;
		m_TerminalHitDir = dir;
		m_TerminalHitForce = force;
	}

	public Rigidbody GetChestRigidBody()
	{
		Transform chest = transform.Find(c_ChestBonePath);
		return chest ? chest.gameObject.rigidbody : null;
	}

	/// <summary>
	/// The chest bone, or chest height above the feet on a model without bones.
	/// </summary>
	public Vector3 GetBodyTargetPosition(ECharBodyTargetTypes target)
	{
		Transform chest = transform.Find(c_ChestBonePath);
		return chest ? chest.position : transform.position + Vector3.up * 1.3f;
	}
	#endregion

	#region visibility
	public bool IsSeenByOperators()
	{
		return m_SeenByOperators && m_State != ECharStates.DEAD;
	}

	public void SetSeenByOperators(bool seen)
	{
		if (m_SeenByOperators == seen)
			return;
		m_SeenByOperators = seen;
		RefreshVisibility();
	}

	public void SetForcedVisMode(bool forced)
	{
		m_ForcedVisMode = forced;
		RefreshVisibility();
	}

	public static void ResetAllForcedVisModes()
	{
		foreach (CCharacter ch in CCharacterManager.GetCharsOfType(ECharType.TERRORIST))
			ch.SetForcedVisMode(false);
	}

	/// <summary>
	/// Renderers show the character when it may be seen; the capsule is there while it is in play.
	/// </summary>
	public void RefreshVisibility()
	{
		bool visible = s_CharsVisible && !IsWaitingToSpawn()
			&& (m_CharType == ECharType.OPERATOR || m_SeenByOperators || m_ForcedVisMode || m_State == ECharStates.DEAD);
		SetRenderersEnabled(transform, visible);

		CapsuleCollider capsule = GetComponent<CapsuleCollider>();
		if (capsule)
			capsule.enabled = m_State != ECharStates.DEAD && !IsWaitingToSpawn();
	}

	public static void SetRenderersEnabled(Transform t, bool enable)
	{
		if (t.gameObject.renderer)
			t.gameObject.renderer.enabled = enable;
		foreach (Transform child in t)
			SetRenderersEnabled(child, enable);
	}

	/// <summary>
	/// Capsules are triggers except while a tap ray must hit them.
	/// </summary>
	public static void ToggleCharsCapsuleIsTrigger(bool isTrigger)
	{
		foreach (CCharacter ch in CCharacterManager.AllChars())
			ch.ToggleCapsuleIsTrigger(isTrigger);
	}

	private void ToggleCapsuleIsTrigger(bool isTrigger)
	{
		CapsuleCollider capsule = GetComponent<CapsuleCollider>();
		if (capsule)
			capsule.isTrigger = isTrigger;
	}
	#endregion

	#region objects hiding the character
	/// <summary>
	/// Objects (roofs, walls) hidden while this character is active, so the camera sees it.
	/// </summary>
	public void SetHiddingGosFromLoad(string goName)
	{
		GameObject go = GameObject.Find(goName);
		if (go && !m_HiddenByMe.Contains(go))
			m_HiddenByMe.Add(go);
	}

	public List<GameObject> GetHiddenByMe()
	{
		return m_HiddenByMe;
	}

	public void ReHideHiddenByMe()
	{
		foreach (GameObject go in m_HiddenByMe)
			if (go)
				SetRenderersEnabled(go.transform, false);
	}

	public void RestoreHiddenByMe()
	{
		foreach (GameObject go in m_HiddenByMe)
			if (go)
				SetRenderersEnabled(go.transform, true);
	}
	#endregion
}
