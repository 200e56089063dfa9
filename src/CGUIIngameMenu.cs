using UnityEngine;

/// <summary>
/// The in-game menu of a level: its panel, the button that opens it and the dark background shared
/// with the datapad and the mission texts.
/// </summary>
public class CGUIIngameMenu : MonoBehaviour
{
	public GameObject m_MenuPanel;
	public GameObject m_OpenMenuButton;
	public GameObject m_Bcg;

	private static CGUIIngameMenu s_Instance;

	private bool m_MenuActive;
	private bool m_OpenMenuEnabled = true;

	private void Awake()
	{
		s_Instance = this;
		m_MenuPanel.SetActive(false);
		m_Bcg.SetActive(false);
	}

	public static void ResetStaticVars()
	{
		s_Instance = null;
	}

	public static bool IsInGameMenuActive()
	{
		// Scenes without a level GUI have no menu.
		return s_Instance && s_Instance.m_MenuActive;
	}

	/// <summary>
	/// The open button's menu pauses the game; closing it resumes. Refused while opening is
	/// disabled (HUD buttons off).
	/// </summary>
	public static void ShowInGameMenu(bool show)
	{
		if (show && !s_Instance.m_OpenMenuEnabled)
			return;

		s_Instance.m_MenuActive = show;
		s_Instance.m_MenuPanel.SetActive(show);
		EnableBcg(show);
		ShowInGameMenuButton(!show);

		Time.timeScale = show ? 0f : 1f;

		UICamera.selectedObject = show ? s_Instance.m_MenuPanel.transform.Find("ButtonContinue").gameObject : null;
	}

	public static void EnableBcg(bool enable)
	{
		s_Instance.m_Bcg.SetActive(enable);
		// the panel shown over the background (mission text, menu, mission end) takes the clicks
		if (enable)
			CInput.EnableNGUIButtons(true);
	}

	public static void EnableOpenIngameMenu(bool enable)
	{
		s_Instance.m_OpenMenuEnabled = enable;
		s_Instance.m_OpenMenuButton.SetActive(enable);
	}

	public static void ShowInGameMenuButton(bool show)
	{
		s_Instance.m_OpenMenuButton.SetActive(show && s_Instance.m_OpenMenuEnabled);
	}
}
