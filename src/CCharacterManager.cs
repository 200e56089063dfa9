using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps the level's characters: operators by index 0..3 (Operator1..Operator4), then the enemies in
/// the order they appeared. Also the active character, the selected enemy and the AI's global
/// visibility lists. Characters register themselves in Awake.
/// </summary>
public class CCharacterManager
{
	/// <summary>
	/// What one side knows of a character of the other side.
	/// </summary>
	public class TGlobalVisData
	{
		public CCharacter Char;
		public int LastTurnSeen;
		public Vector3 LastKnownPos;
		public List<string> CharsAwareOfIt = new List<string>();
	}

	private const float c_ExplosionShakeDist = 10.0f;

	private static List<CCharacter> s_Chars = new List<CCharacter>();
	private static CCharacter s_ActiveChar = null;
	private static bool s_ActiveCharSelected = false;
	private static CCharacter s_SelectedEnemy = null;
	// operators as the enemy knows them, enemies as the operators know them
	private static List<TGlobalVisData> s_PlayerGlobalVisList = new List<TGlobalVisData>();
	private static List<TGlobalVisData> s_OpponentGlobalVisList = new List<TGlobalVisData>();

	public static void ResetStaticVars()
	{
		s_Chars.Clear();
		s_ActiveChar = null;
		s_ActiveCharSelected = false;
		s_SelectedEnemy = null;
		s_PlayerGlobalVisList.Clear();
		s_OpponentGlobalVisList.Clear();
		CCharSenses.SetEnemyDetectionActive(true);	// a ghost shown when the level went leaves it off
	}

	#region registration
	public static void RegisterChar(CCharacter ch)
	{
		if (!s_Chars.Contains(ch))
			s_Chars.Add(ch);
	}

	public static void UnregisterChar(CCharacter ch)
	{
		s_Chars.Remove(ch);
		if (s_ActiveChar == ch)
			s_ActiveChar = null;
		if (s_SelectedEnemy == ch)
			s_SelectedEnemy = null;
	}

	/// <summary>
	/// Every character of that side, dead ones included, operators in index order.
	/// </summary>
	public static List<CCharacter> GetCharsOfType(ECharType type)
	{
		List<CCharacter> chars = s_Chars.FindAll(ch => ch && ch.m_CharType == type);
		if (type == ECharType.OPERATOR)
			chars.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		return chars;
	}
	#endregion

	#region access by index, object and name
	public static CCharacter GetCharForIdx(int idx)
	{
		List<CCharacter> all = AllChars();
		return (idx >= 0 && idx < all.Count) ? all[idx] : null;
	}

	public static CCharacter GetOperatorForIdx(int idx)
	{
		List<CCharacter> operators = GetCharsOfType(ECharType.OPERATOR);
		return (idx >= 0 && idx < operators.Count) ? operators[idx] : null;
	}

	public static int GetIdxForChar(CCharacter ch)
	{
		return AllChars().IndexOf(ch);
	}

	public static CCharacter GetAnyCharForName(string name)
	{
		return s_Chars.Find(ch => ch && ch.name == name);
	}

	/// <summary>
	/// The characters of those names; a name no character has is skipped.
	/// </summary>
	public static List<CCharacter> GetCharsForNames(List<string> names)
	{
		List<CCharacter> chars = new List<CCharacter>();
		foreach (string name in names)
		{
			CCharacter ch = GetAnyCharForName(name);
			if (ch)
				chars.Add(ch);
		}
		return chars;
	}

	public static string GetNameForIdx(int idx)
	{
		CCharacter ch = GetCharForIdx(idx);
		return ch ? ch.GetCharName() : string.Empty;
	}

	public static string GetNameForGO(GameObject go, bool upperCase)
	{
		CCharacter ch = go ? go.GetComponent<CCharacter>() : null;
		string name = ch ? ch.GetCharName() : (go ? go.name : string.Empty);
		return upperCase ? name.ToUpper() : name;
	}

	/// <summary>
	/// Dialog speakers are named by upper-case short names; an operator's gives its own name, any
	/// other speaker is shown as named.
	/// </summary>
	public static string GetOpSimpleNameForShortName(string shortName)
	{
		foreach (CCharacter ch in GetCharsOfType(ECharType.OPERATOR))
			if (ch.GetCharName().ToUpper() == shortName.ToUpper())
				return ch.GetCharName();
		return shortName;
	}

	public static string GetPortraitBitmapNameForSpeakerName(string speakerName)
	{
		return "Portrait_" + speakerName.ToUpper();
	}

	public static string GetActCharPortraitName()
	{
		return s_ActiveChar ? GetPortraitBitmapNameForSpeakerName(s_ActiveChar.GetCharName()) : string.Empty;
	}
	#endregion

	#region active character
	public static CCharacter GetActiveChar()
	{
		return s_ActiveChar;
	}

	public static GameObject GetActiveCharGO()
	{
		return s_ActiveChar ? s_ActiveChar.gameObject : null;
	}

	public static Transform GetActiveCharTransform()
	{
		return s_ActiveChar ? s_ActiveChar.transform : null;
	}

	public static int GetActiveCharIdx()
	{
		return s_ActiveChar ? GetIdxForChar(s_ActiveChar) : -1;
	}

	public static int GetActiveCharAP()
	{
		return s_ActiveChar ? s_ActiveChar.GetCharDataComponent().GetCurrAP() : 0;
	}

	public static CCharMovement GetActiveCharMoveComp()
	{
		return s_ActiveChar ? s_ActiveChar.GetMovementComponent() : null;
	}

	public static CCharActionManager GetActiveCharActionManagerComp()
	{
		return s_ActiveChar ? s_ActiveChar.GetActionManagerComponent() : null;
	}

	public static void SetActiveChar(int idx, bool refreshGUI = true)
	{
		CCharacter ch = GetCharForIdx(idx);
		if (ch)
			SetActiveChar(ch.gameObject, refreshGUI);
	}

	/// <summary>
	/// The walk range, ring and hidden objects follow the active character; refreshGUI also
	/// refreshes the HUD parts that show it.
	/// </summary>
	public static void SetActiveChar(GameObject go, bool refreshGUI = true)
	{
		CCharacter ch = go ? go.GetComponent<CCharacter>() : null;
		if (!ch)
			return;

		CCharacter prev = s_ActiveChar;
		if (prev && prev != ch)
		{
			CCharWalkRange.Hide(prev);
			prev.RestoreHiddenByMe();
		}

		s_ActiveChar = ch;
		s_ActiveCharSelected = true;

		if (prev && prev != ch)
			prev.GetCharRing().Refresh();
		ch.GetCharRing().Refresh();
		ch.ReHideHiddenByMe();

		if (CTurnManager.GetCurrState() == ETurnState.WAITING_FOR_PLR_ACTION && ch.m_CharType == ECharType.OPERATOR)
			CCharWalkRange.Show(ch);

		if (refreshGUI)
			RefreshActCharGUI();
	}

	/// <summary>
	/// The character stays the active one (the enemy turn still asks for it) but shows no ring,
	/// walk range or hidden objects.
	/// </summary>
	public static void DeselectActiveChar()
	{
		if (!s_ActiveChar)
			return;
		s_ActiveCharSelected = false;
		CCharWalkRange.Hide(s_ActiveChar);
		s_ActiveChar.RestoreHiddenByMe();
		s_ActiveChar.GetCharRing().Refresh();
	}

	public static bool IsActiveCharSelected()
	{
		return s_ActiveChar && s_ActiveCharSelected;
	}

	/// <summary>
	/// The first operator after the active one (wrapping round) in the normal state, with AP left
	/// when needsAP; the active one itself only when canReturnActive. -1 when there is none.
	/// </summary>
	public static int GetNextActiveOperatorIdx(bool needsAP, bool canReturnActive)
	{
		List<CCharacter> operators = GetCharsOfType(ECharType.OPERATOR);
		int count = operators.Count;
		int start = operators.IndexOf(s_ActiveChar);

		for (int i = 1; i <= count; i++)
		{
			int idx = (start + i + count) % count;
			if (idx == start && !canReturnActive)
				continue;
			if (CanOperatorAct(operators[idx], needsAP))
				return idx;
		}
		return -1;
	}

	/// <summary>
	/// At a player turn start: the active operator stays if it can act, otherwise the first one that
	/// can.
	/// </summary>
	public static void SelectOperatorForNextTurn()
	{
		if (s_ActiveChar && s_ActiveChar.m_CharType == ECharType.OPERATOR && CanOperatorAct(s_ActiveChar, true))
		{
			SetActiveChar(s_ActiveChar.gameObject, true);
			return;
		}

		int idx = GetNextActiveOperatorIdx(false, true);
		if (idx != -1)
			SetActiveChar(idx, true);
	}

	public static int GetActiveOperatorsCount()
	{
		int count = 0;
		foreach (CCharacter ch in GetCharsOfType(ECharType.OPERATOR))
			if (ch.GetCurrState() == ECharStates.NORMAL)
				count++;
		return count;
	}

	private static bool CanOperatorAct(CCharacter ch, bool needsAP)
	{
		return ch.GetCurrState() == ECharStates.NORMAL && (!needsAP || ch.GetCharDataComponent().GetCurrAP() > 0);
	}

	/// <summary>
	/// Operator buttons, portrait, inventory, target buttons, coloured backgrounds and an open action
	/// panel, where the level has them.
	/// </summary>
	public static void RefreshActCharGUI()
	{
		if (Object.FindObjectsOfType(typeof(CGUIHUD)).Length > 0)
			CGUIHUD.RefreshOperatorButtons();
		if (Object.FindObjectsOfType(typeof(CGUICharPortrait)).Length > 0)
			CGUICharPortrait.RefreshActCharPortrait();
		if (Object.FindObjectsOfType(typeof(CGUIEnemyButton)).Length > 0)
			CGUIEnemyButton.RefreshVisibleEnemiesInfo();
		CGUIHUDInvItems.RefreshOperatorInv();
		if (Object.FindObjectsOfType(typeof(CGUIActCharPanel)).Length > 0 && CGUIActCharPanel.IsPanelVisible())
			CGUIActCharPanel.ToggleActiveCharPanel(true, 0);
		if (Object.FindObjectsOfType(typeof(CGUIEnemyPanel)).Length > 0 && CGUIEnemyPanel.IsPanelVisible())
			CGUIEnemyPanel.ToggleEnemyCharPanel(true);
		CGUIColoredBcg.Refresh();
		CCharFloatName.RefreshLabels();
	}
	#endregion

	#region selected enemy
	public static CCharacter GetSelectedEnemy()
	{
		return s_SelectedEnemy;
	}

	/// <summary>
	/// Clearing the selection also closes the enemy panel unless hidePanel is false (the caller
	/// closed it).
	/// </summary>
	public static void SetSelectedEnemy(CCharacter enemy, bool hidePanel = true)
	{
		s_SelectedEnemy = enemy;
		if (!enemy && hidePanel && Object.FindObjectsOfType(typeof(CGUIEnemyPanel)).Length > 0 && CGUIEnemyPanel.IsPanelVisible())
			CGUIEnemyPanel.ToggleEnemyCharPanel(false);
	}
	#endregion

	#region turn housekeeping
	public static void ResetSpecialStates(ECharType type)
	{
		foreach (CCharacter ch in GetCharsOfType(type))
			ch.GetStateManagerComponent().SetCurrentSpecialState(ESpecialStates.NONE);
	}

	/// <summary>
	/// Counts down the spawn turns of waiting characters and wakes those whose count ran out.
	/// </summary>
	public static void CheckSpawnEnts()
	{
		foreach (CCharacter ch in GetCharsOfType(ECharType.TERRORIST))
			ch.CountDownSpawn();
		foreach (CCharacter ch in GetCharsOfType(ECharType.OPERATOR))
			ch.CountDownSpawn();
	}

	public static void DecreaseIsShakenCounters()
	{
		foreach (CCharacter ch in AllChars())
			ch.GetStateManagerComponent().DecreaseShakenCounter();
	}

	/// <summary>
	/// Counts down every dying character; returns the first whose countdown ran out, or null.
	/// </summary>
	public static CCharacter CheckDeathCountdowns()
	{
		CCharacter dying = null;
		foreach (CCharacter ch in AllChars())
		{
			if (ch.GetCurrState() != ECharStates.INCAPACITATED)
				continue;
			CCharData cd = ch.GetCharDataComponent();
			int turns = cd.GetTurnsBeforeDies();
			if (turns < 0)
				continue;
			cd.SetTurnsBeforeDies(Mathf.Max(turns - 1, 0));
			if (turns - 1 <= 0 && !dying)
				dying = ch;
		}
		return dying;
	}

	public static void PutOperatorsWithAPToOverwatchState()
	{
		foreach (CCharacter ch in GetCharsOfType(ECharType.OPERATOR))
			if (CanOperatorAct(ch, true))
				ch.GetStateManagerComponent().SetCurrentSpecialState(ESpecialStates.OVERWATCH);
	}

	public static void RefreshAllOperatorRings()
	{
		foreach (CCharacter ch in GetCharsOfType(ECharType.OPERATOR))
			ch.GetCharRing().Refresh();
	}

	/// <summary>
	/// Enemies no operator sees lose the overlay that showed them.
	/// </summary>
	public static void HideUnseenEnemyGhostOverlays()
	{
		foreach (CCharacter ch in GetCharsOfType(ECharType.TERRORIST))
			if (!ch.IsSeenByOperators())
				ch.SetForcedVisMode(false);
	}

	/// <summary>
	/// The AI of that side hears the explosion; those close to it are shaken.
	/// </summary>
	public static void NotifyCharactersAboutExplosion(ECharType type, Vector3 pos)
	{
		foreach (CCharacter ch in GetCharsOfType(type))
		{
			if (ch.GetCurrState() == ECharStates.DEAD)
				continue;
			if (Vector3.Distance(ch.transform.position, pos) <= c_ExplosionShakeDist)
				ch.GetStateManagerComponent().SetShaken();
			if (ch.GetAIComponent())
				ch.GetAIComponent().HearExplosion(pos);
		}
	}

	public static void ToggleCharactersVis(bool visible)
	{
		CCharacter.s_CharsVisible = visible;
		foreach (CCharacter ch in AllChars())
			ch.RefreshVisibility();
		CCharFloatName.RefreshLabels();
	}

	/// <summary>
	/// Blob shadows stand in for real shadows, so they show only without the enhanced graphics.
	/// </summary>
	public static void ToggleBlobShadows()
	{
		bool show = !CLevelInit.IsEnhGFXModeEnabled();
		foreach (CCharacter ch in AllChars())
		{
			Transform shadow = ch.transform.Find("BlobShadow");
			if (shadow)
				shadow.gameObject.SetActive(show);
		}
	}

	/// <summary>
	/// Every character in the scene, operators first, in index order.
	/// </summary>
	public static List<CCharacter> AllChars()
	{
		List<CCharacter> all = GetCharsOfType(ECharType.OPERATOR);
		all.AddRange(GetCharsOfType(ECharType.TERRORIST));
		return all;
	}
	#endregion

	#region AI global visibility
	public static void ClearPlayerGlobalVisList()
	{
		s_PlayerGlobalVisList.Clear();
	}

	public static void ClearOpponentGlobalVisList()
	{
		s_OpponentGlobalVisList.Clear();
	}

	public static List<TGlobalVisData> GetGlobalVisList(bool playerChars)
	{
		return playerChars ? s_PlayerGlobalVisList : s_OpponentGlobalVisList;
	}

	/// <summary>
	/// playerChars: an operator seen by the enemies, otherwise an enemy seen by the operators. An
	/// entry for the same character is updated and the aware names are merged.
	/// </summary>
	public static void AddToGlobalVisList(bool playerChars, CCharacter ch, int lastTurnSeen, Vector3 lastKnownPos, List<string> charsAwareOfIt)
	{
		if (!ch)
			return;

		List<TGlobalVisData> list = GetGlobalVisList(playerChars);
		TGlobalVisData data = list.Find(d => d.Char == ch);
		if (data == null)
		{
			data = new TGlobalVisData();
			data.Char = ch;
			list.Add(data);
		}
		data.LastTurnSeen = lastTurnSeen;
		data.LastKnownPos = lastKnownPos;
		foreach (string name in charsAwareOfIt)
			if (!data.CharsAwareOfIt.Contains(name))
				data.CharsAwareOfIt.Add(name);
	}
	#endregion
}
