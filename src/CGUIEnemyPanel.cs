using UnityEngine;
using System.Collections;

/// <summary>
/// The panel of the selected enemy: its name, HP and the attack buttons with their hit chances.
/// </summary>
public class CGUIEnemyPanel : MonoBehaviour
{
	private const float c_FadeTime = 0.3f;

	public GameObject m_Panel;
	public UILabel m_NameLabel;
	public UILabel m_HPLabel;

	private static CGUIEnemyPanel s_Instance;

	private bool m_Visible;

	private void Awake()
	{
		s_Instance = this;
		m_Panel.SetActive(false);
	}

	public static void ResetStaticVars()
	{
		s_Instance = null;
	}

	public static bool IsPanelVisible()
	{
		return s_Instance.m_Visible;
	}

	/// <summary>
	/// Without an enemy the selected one is shown. Hiding with fade lets the panel fade out before it
	/// goes; it counts as hidden at once.
	/// </summary>
	public static void ToggleEnemyCharPanel(bool show, CCharacter enemy = null, bool fade = false)
	{
		s_Instance.StopAllCoroutines();
		s_Instance.m_Visible = show;

		if (!show)
		{
			if (fade)
				s_Instance.StartCoroutine(s_Instance.FadeOutPanel());
			else
				s_Instance.m_Panel.SetActive(false);
			return;
		}

		if (!enemy)
			enemy = CCharacterManager.GetSelectedEnemy();

		s_Instance.m_Panel.SetActive(true);
		TweenColor.Begin(s_Instance.m_Panel, 0.0f, Color.white);

		CCharData charData = enemy.GetCharDataComponent();
		s_Instance.m_NameLabel.text = CCharacterManager.GetNameForGO(enemy.gameObject, false);
		s_Instance.m_HPLabel.text = charData.GetHP().ToString() + "/" + charData.GetMaxHP();

		foreach (CGUIButton button in s_Instance.m_Panel.GetComponentsInChildren<CGUIButton>())
		{
			button.EnableButton(button.IsButtonValid(button.m_ButtonGroupIdx), false);
			button.RefreshInfoText();
		}
	}

	private IEnumerator FadeOutPanel()
	{
		TweenColor.Begin(m_Panel, c_FadeTime, new Color(1, 1, 1, 0));
		yield return new WaitForSeconds(c_FadeTime);
		m_Panel.SetActive(false);
	}
}
