using UnityEngine;
using System.Collections;

/// <summary>
/// The end-turn button of the HUD and the announcement of whose turn starts.
/// </summary>
public class CGUIEndTurn : MonoBehaviour
{
	private const float c_FadeTime = 0.5f;
	private const float c_PlayerAnnouncementTime = 2.0f;
	private const float c_BlinkTime = 0.4f;

	public CGUIButton m_EndTurnButton;
	public UILabel m_TurnAnnouncement;

	private static CGUIEndTurn s_Instance;

	private bool m_Blinking;

	private void Awake()
	{
		s_Instance = this;
		m_TurnAnnouncement.enabled = false;
	}

	public static void ResetStaticVars()
	{
		s_Instance = null;
	}

	public static void ShowEndTurnButton(bool show)
	{
		if (!show)
			ToggleEndTurnButtBlinking(false);

		s_Instance.m_EndTurnButton.gameObject.SetActive(show);
	}

	/// <summary>
	/// The button stays on screen but only takes clicks while the player may act; disabled it fades
	/// to 20% alpha when fade is set.
	/// </summary>
	public static void ToggleNextTurnButton(bool enable, bool fade)
	{
		s_Instance.m_EndTurnButton.EnableButton(enable, fade);
	}

	public static void ToggleEndTurnButtBlinking(bool blink)
	{
		if (blink == s_Instance.m_Blinking)
			return;

		s_Instance.m_Blinking = blink;

		if (blink)
		{
			s_Instance.StartCoroutine("BlinkEndTurnButt");
		}
		else
		{
			s_Instance.StopCoroutine("BlinkEndTurnButt");
			TweenColor.Begin(s_Instance.m_EndTurnButton.gameObject, 0.2f, Color.white);
		}
	}

	private IEnumerator BlinkEndTurnButt()
	{
		while (true)
		{
			TweenColor.Begin(m_EndTurnButton.gameObject, c_BlinkTime, Color.yellow);
			yield return new WaitForSeconds(c_BlinkTime);
			TweenColor.Begin(m_EndTurnButton.gameObject, c_BlinkTime, Color.white);
			yield return new WaitForSeconds(c_BlinkTime);
		}
	}

	/// <summary>
	/// The operators' announcement hides itself after two seconds; the enemy's stays until
	/// HideTurnAnnouncement.
	/// </summary>
	public static void ShowTurnAnnouncement(bool playerTurn)
	{
		s_Instance.StopCoroutine("HideTurnAnnouncementCor");

		SetTurnAnnouncementText(CText.GetText(playerTurn ? "TURN_ANNOUNCEMENT_OPERATORS" : "TURN_ANNOUNCEMENT_ENEMY"));

		s_Instance.m_TurnAnnouncement.enabled = true;
		s_Instance.m_TurnAnnouncement.color = new Color(1, 1, 1, 0);
		TweenColor.Begin(s_Instance.m_TurnAnnouncement.gameObject, c_FadeTime, Color.white);

		if (playerTurn)
			s_Instance.StartCoroutine("HideTurnAnnouncementCor", c_PlayerAnnouncementTime);
	}

	public static void HideTurnAnnouncement()
	{
		s_Instance.StopCoroutine("HideTurnAnnouncementCor");
		s_Instance.StartCoroutine("HideTurnAnnouncementCor", 0.0f);
	}

	private IEnumerator HideTurnAnnouncementCor(float delay)
	{
		yield return new WaitForSeconds(delay);

		TweenColor.Begin(m_TurnAnnouncement.gameObject, c_FadeTime, new Color(1, 1, 1, 0));
		yield return new WaitForSeconds(c_FadeTime);

		m_TurnAnnouncement.enabled = false;
	}

	public static void SetTurnAnnouncementText(string text)
	{
		s_Instance.m_TurnAnnouncement.text = text;
	}
}
