/*
 * Holds one hint line made of an optional sprite and a localized label; it is hidden in Awake and
 * then shown or hidden through static calls on s_Instance.
 */
using UnityEngine;
using ExitGames.Client.Photon;

public class CGUICtrlHints : MonoBehaviour
{
	public UISprite m_HintImage;
	public UILabel m_HintText;
	
	private static CGUICtrlHints s_Instance;
	
	
	// Use this for initialization
	private void Awake () 
	{
		s_Instance = this;
		ToggleComponents(false);
	}


    public static void ResetStaticVars()
    {
        s_Instance = null;
    }

	/// <summary>
	/// text is a localization key looked up through CText.GetText. A null or empty imgName hides
	/// the sprite but still shows the label.
	/// </summary>
	public static void ShowCtrlHint(string imgName, string text)
	{
		s_Instance.ToggleComponents(true);
		s_Instance.m_HintText.text = CText.GetText(text);
		if (string.IsNullOrEmpty(imgName))
		{
			s_Instance.m_HintImage.enabled = false;
		}
		else
		{
			s_Instance.m_HintImage.enabled = true;
			s_Instance.m_HintImage.spriteName = imgName;
		}
	}
	
	public static void HideCtrlHint()
	{
		s_Instance.ToggleComponents(false);		
	}

	private void ToggleComponents(bool show)
	{
		m_HintImage.enabled = show;
		m_HintText.enabled = show;			
	}
}
