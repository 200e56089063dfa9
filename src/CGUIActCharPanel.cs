using UnityEngine;

/// <summary>
/// The action panel of the active character: its ability and item buttons of one button group.
/// </summary>
public class CGUIActCharPanel : MonoBehaviour
{
	public GameObject m_Panel;

	private static CGUIActCharPanel s_Instance;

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
	/// Showing enables the panel's buttons that the active character can use in that group (AP,
	/// items, conditions) and disables the rest.
	/// </summary>
	public static void ToggleActiveCharPanel(bool show, int buttonGroupIdx)
	{
		s_Instance.m_Visible = show;
		s_Instance.m_Panel.SetActive(show);

		if (!show)
			return;

		foreach (CGUIButton button in s_Instance.m_Panel.GetComponentsInChildren<CGUIButton>())
		{
			button.EnableButton(button.IsButtonValid(buttonGroupIdx), true);
			button.RefreshInfoText();
		}
	}
}
