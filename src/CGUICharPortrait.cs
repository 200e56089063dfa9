/*
 * Keeps a static handle to the scene's portrait sprite so other code can update it through static
 * calls. RefreshActCharPortrait shows the active character's portrait. Enable shows or hides it.
 */
using System.Xml.Serialization;

using UnityEngine;

public class CGUICharPortrait : MonoBehaviour
{
	private	static CGUICharPortrait	s_Instance = null;
	public	UISprite	m_ActCharPortrait;
	
	// Use this for initialization
	void	Awake ()
	{
		s_Instance = this;
	}
	
	public static void ResetStaticVars()
	{
		s_Instance = null;
	}
	
	public static void	RefreshActCharPortrait()
	{
		s_Instance.m_ActCharPortrait.spriteName = CCharacterManager.GetActCharPortraitName();
	}
	
	public static void Enable(bool show)
	{
		s_Instance.m_ActCharPortrait.enabled = show;
	}
}
