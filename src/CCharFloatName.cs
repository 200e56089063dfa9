/*
 * Keeps one screen label per character under a GUI anchor, drawn over that character's head.
 * InitFloatingNames creates labels for characters that lack one. RefreshLabels sets each label's
 * text, colour and visibility. UpdateOnDemand, run by the camera manager after its own update,
 * moves each enabled label to where its character's head appears on screen.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A character's name floating over its head, a label under the floating-names GUI. Operators' names
/// show while they are in play (the active one green), enemies' while an operator sees them.
/// </summary>
public class CCharFloatName : MonoBehaviour, IOnDemandUpdate
{
	private const float c_HeightAboveChar = 2.0f;
	private const string c_AnchorPath = "_GUIFloatNames/GUIFNamesCamera/Anchor";

	private static List<CCharFloatName> s_Names = new List<CCharFloatName>();
	private static Camera s_Cam = null;

	private CCharacter m_Char;
	private UILabel m_Label;
	private float m_InitScale;

	public static void ResetStaticVars()
	{
		s_Names.Clear();
		s_Cam = null;
	}

	/// <summary>
	/// Labels for the characters present; characters appearing later get theirs on RefreshLabels.
	/// </summary>
	public static void InitFloatingNames()
	{
		GameObject anchor = GameObject.Find(c_AnchorPath);
		if (!anchor)
			return;

		// Drops entries whose objects were destroyed, so the check below only matches live labels.
		s_Names.RemoveAll(n => !n);
		foreach (CCharacter ch in CCharacterManager.AllChars())
		{
			// Skips characters that already have a label, so repeated calls add no duplicates.
			if (s_Names.Exists(n => n.m_Char == ch))
				continue;
			GameObject go = new GameObject("FloatName_" + ch.name);
			go.transform.parent = anchor.transform;
			CCharFloatName floatName = go.AddComponent<CCharFloatName>();
			floatName.m_Char = ch;
			floatName.m_Label = go.AddComponent<UILabel>();
			// The starting x scale is the base that AddjustScaleAndPos scales from.
			floatName.m_InitScale = go.transform.localScale.x;
			s_Names.Add(floatName);
			CCameraManager.AddUpdateAfter(floatName);
		}
	}

	public static void RefreshCam()
	{
		CCameraStrategy cam = CCameraManager.GetStrategyCamera();
		s_Cam = cam ? cam.GetCameraComponent() : null;
	}

	public static void RefreshLabels()
	{
		InitFloatingNames();
		foreach (CCharFloatName floatName in s_Names)
			if (floatName)
				floatName.RefreshLabel();
	}

	private void RefreshLabel()
	{
		// A label whose character is gone stays hidden.
		if (!m_Char)
		{
			m_Label.enabled = false;
			return;
		}

		bool isOperator = m_Char.GetCharType() == ECharType.OPERATOR;
		m_Label.text = m_Char.GetCharName();
		m_Label.enabled = CCharacter.s_CharsVisible && m_Char.GetCurrState() != ECharStates.DEAD && !m_Char.IsWaitingToSpawn()
			&& (isOperator || m_Char.IsSeenByOperators());
		if (!isOperator)
			m_Label.color = Color.red;
		else
			m_Label.color = (m_Char == CCharacterManager.GetActiveChar()) ? Color.green : Color.white;
	}

	public void UpdateOnDemand()
	{
		if (!m_Char || !m_Label.enabled)
			return;
		// The camera is fetched once and cached. Without a strategy camera, labels keep their last
		// position.
		if (!s_Cam)
			RefreshCam();
		if (!s_Cam)
			return;

		// For example, a character standing at y 0 gets its label placed at world height 2.
		transform.localPosition = CTools.WorldToAnchorPos(s_Cam, m_Char.transform.position + Vector3.up * c_HeightAboveChar);
	}

	public void AddjustScaleAndPos(float scale)
	{
		CTools.SetPopScale(transform, m_InitScale, scale);
	}

	void OnDestroy()
	{
		CCameraManager.RemoveUpdateAfter(this);
	}
}
