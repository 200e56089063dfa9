using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Target buttons floating over the enemies the operators see, each showing the active character's
/// basic shot hit chance; a click selects that enemy and opens its panel. The buttons are children of
/// this object, which sits at the top-left pixel anchor of its GUI camera.
/// </summary>
public class CGUIEnemyButton : MonoBehaviour
{
	private const float c_HeightAboveChar = 2.2f;

	// Cleared on every level start; set once the player may see the buttons (restored game,
	// training level, or the mission text closed).
	public static bool s_CanShowEnemyButtons = false;

	private static CGUIEnemyButton s_Instance;

	private List<GameObject> m_Buttons = new List<GameObject>();
	private List<CCharacter> m_Targets = new List<CCharacter>();
	private bool m_ButtonsShown = true;

	private void Awake()
	{
		s_Instance = this;
	}

	public static void ResetStaticVars()
	{
		s_Instance = null;
		s_CanShowEnemyButtons = false;
	}

	public static void ShowTargetButtons(bool show)
	{
		s_Instance.m_ButtonsShown = show;
		s_Instance.RefreshButtons();
	}

	public static void RefreshVisibleEnemiesInfo()
	{
		// CLevelInit also calls this in menu scenes, which have no target buttons.
		if (s_Instance)
			s_Instance.RefreshButtons();
	}

	public static void RefreshVisibleEnemiesInfoDelayed(float delay)
	{
		s_Instance.StartCoroutine(s_Instance.RefreshDelayed(delay));
	}

	private IEnumerator RefreshDelayed(float delay)
	{
		yield return new WaitForSeconds(delay);
		RefreshButtons();
	}

	private void RefreshButtons()
	{
		CCharacter actChar = CCharacterManager.GetActiveChar();

		m_Targets.Clear();
		if (m_ButtonsShown && s_CanShowEnemyButtons && actChar)
		{
			foreach (CCharacter enemy in CCharacterManager.GetCharsOfType(ECharType.TERRORIST))
			{
				if (enemy.IsSeenByOperators())
					m_Targets.Add(enemy);
			}
		}

		for (int i = 0; i < m_Targets.Count; ++i)
		{
			// The pool only grows; spare buttons are hidden below.
			if (i == m_Buttons.Count)
			{
				GameObject button = Instantiate(Resources.Load("Prefabs/GUI/GUIEnemyButton")) as GameObject;
				button.name = "EnemyButton" + i;
				button.transform.parent = transform;
				UIEventListener.Get(button).onClick += ButtonClicked;
				m_Buttons.Add(button);
			}

			float prob = CCombatMath.GetAbilityProb(EAbilities.BASIC_SHOT, actChar, m_Targets[i]);
			m_Buttons[i].transform.Find("Label").GetComponent<UILabel>().text = Mathf.RoundToInt(prob * 100.0f) + "%";
		}

		for (int i = 0; i < m_Buttons.Count; ++i)
		{
			m_Buttons[i].SetActive(i < m_Targets.Count);
		}

		LateUpdate();
	}

	private void LateUpdate()
	{
		for (int i = 0; i < m_Targets.Count; ++i)
		{
			m_Buttons[i].transform.localPosition = CTools.WorldToAnchorPos(CCameraManager.GetStrategyCamera().GetCameraComponent(),
				m_Targets[i].transform.position + Vector3.up * c_HeightAboveChar);
		}
	}

	private void ButtonClicked(GameObject sender)
	{
		if (!CInput.NGUIButtonsEnabled() || CTurnManager.GetCurrState() != ETurnState.WAITING_FOR_PLR_ACTION)
			return;

		CCharacter enemy = m_Targets[m_Buttons.IndexOf(sender)];

		CCharacterManager.SetSelectedEnemy(enemy);
		CGUIEnemyPanel.ToggleEnemyCharPanel(true, enemy);
	}
}
