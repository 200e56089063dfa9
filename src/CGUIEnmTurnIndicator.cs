using UnityEngine;

/// <summary>
/// The HUD sign shown while the enemy takes its turn.
/// </summary>
public class CGUIEnmTurnIndicator : MonoBehaviour
{
	public GameObject m_Indicator;

	private static CGUIEnmTurnIndicator s_Instance;

	private void Awake()
	{
		s_Instance = this;
		m_Indicator.SetActive(false);
	}

	public static void ResetStaticVars()
	{
		s_Instance = null;
	}

	public static void ShowIndicator()
	{
		s_Instance.m_Indicator.SetActive(true);
	}

	public static void HideIndicator()
	{
		s_Instance.m_Indicator.SetActive(false);
	}
}
