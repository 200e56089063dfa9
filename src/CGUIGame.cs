using UnityEngine;
using System.Collections;

/// <summary>
/// Creates the GUI of a level and shows the info text and the typed-out location text.
/// </summary>
public class CGUIGame : MonoBehaviour
{
	private const float c_LocationTextHoldTime = 2.0f;

	private static readonly string[] c_OperatorColors = { "Green", "Blue", "Yellow", "Red" };

	public UILabel m_InfoText;
	public UILabel m_LocationText;

	private static CGUIGame s_Instance;

	private void Awake()
	{
		s_Instance = this;
		m_InfoText.enabled = false;
		m_LocationText.enabled = false;
	}

	public static void ResetStaticVars()
	{
		s_Instance = null;
	}

	/// <summary>
	/// Playable levels get the HUD, the datapad, the map labels and the floating names; any scene
	/// gets the frame rate label when CLevelInit's m_ShowFPS is set.
	/// </summary>
	public static void CreateGUI()
	{
		if (CLevelInit.IsPlayableLvl())
		{
			CTools.CreateGOFromRes("Prefabs/GUI/GUIHUD", "_GUIHUD", string.Empty);
			CTools.CreateGOFromRes("Prefabs/GUI/GUIDatapad", "_GUIDatapad", string.Empty);
			CTools.CreateGOFromRes("Prefabs/GUI/GUIPOIs", "_GUIPOIs", string.Empty);
			CTools.CreateGOFromRes("Prefabs/GUI/GUIFloatNames", "_GUIFloatNames", string.Empty);
		}

		if (CLevelInit.ShowShowFPS())
			CTools.CreateGOFromRes("Prefabs/GUI/GUIFPSLabel", "_GUIFPSLabel", string.Empty);
	}

	/// <summary>
	/// The text of a type is the key "INFO_TEXT_" plus the type's name.
	/// </summary>
	public static void ToggleInfoText(bool show, EInfoTextType type)
	{
		s_Instance.m_InfoText.enabled = show;

		if (show)
			s_Instance.m_InfoText.text = CText.GetText("INFO_TEXT_" + type);
	}

	/// <summary>
	/// Fades the label in over fadeTime while typing one more character every charDelay seconds;
	/// with autoHide it fades out two seconds after the last character.
	/// </summary>
	public static void ToggleTypeOutLocationText(bool show, string text, bool autoHide, float fadeTime, float charDelay)
	{
		s_Instance.StopAllCoroutines();

		if (show)
			s_Instance.StartCoroutine(s_Instance.TypeOutLocationText(text, autoHide, fadeTime, charDelay));
		else
			s_Instance.m_LocationText.enabled = false;
	}

	private IEnumerator TypeOutLocationText(string text, bool autoHide, float fadeTime, float charDelay)
	{
		m_LocationText.text = string.Empty;
		m_LocationText.enabled = true;
		m_LocationText.color = new Color(1, 1, 1, 0);
		TweenColor.Begin(m_LocationText.gameObject, fadeTime, Color.white);

		for (int i = 1; i <= text.Length; ++i)
		{
			m_LocationText.text = text.Substring(0, i);
			yield return new WaitForSeconds(charDelay);
		}

		if (!autoHide)
			yield break;

		yield return new WaitForSeconds(c_LocationTextHoldTime);

		TweenColor.Begin(m_LocationText.gameObject, fadeTime, new Color(1, 1, 1, 0));
		yield return new WaitForSeconds(fadeTime);

		m_LocationText.enabled = false;
	}

	/// <summary>
	/// Each operator has its colour of the basic button texture; an index that is no operator (no
	/// active character) and a disabled button get the grey one.
	/// </summary>
	public static string GetBasicColorButtonName(int charIdx, bool pressed, bool disabled)
	{
		string color = "Grey";
		if (!disabled && charIdx >= 0 && charIdx < c_OperatorColors.Length)
			color = c_OperatorColors[charIdx];

		return "GUIButtonBasic" + color + (pressed ? "Pressed" : string.Empty);
	}
}
