using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A dot on the datapad map over one living operator; the active one is green.
/// </summary>
public class CGUIDatapadCharDot : MonoBehaviour
{
	private static List<CGUIDatapadCharDot> s_Dots = new List<CGUIDatapadCharDot>();

	private CCharacter m_Char;

	public static void ResetStaticVars()
	{
		s_Dots.Clear();
	}

	public static void ShowCharDots()
	{
		RemoveDots();

		Transform anchor = GameObject.Find("_GUIPOIs/Camera/AnchorTopLeft").transform;

		foreach (CCharacter ch in CCharacterManager.GetCharsOfType(ECharType.OPERATOR))
		{
			if (ch.GetCurrState() == ECharStates.DEAD)
				continue;

			GameObject go = Instantiate(Resources.Load("Prefabs/GUI/GUIDatapadCharDot")) as GameObject;
			go.name = "CharDot_" + ch.name;
			go.transform.parent = anchor;
			go.GetComponent<UISprite>().color = (ch == CCharacterManager.GetActiveChar()) ? Color.green : Color.white;

			CGUIDatapadCharDot dot = go.AddComponent<CGUIDatapadCharDot>();
			dot.m_Char = ch;
			dot.LateUpdate();
			s_Dots.Add(dot);
		}
	}

	public static void RemoveDots()
	{
		// Deactivated at once, since the map camera they follow may go this frame.
		foreach (CGUIDatapadCharDot dot in s_Dots)
		{
			dot.gameObject.SetActive(false);
			Destroy(dot.gameObject);
		}

		s_Dots.Clear();
	}

	private void LateUpdate()
	{
		transform.localPosition = CTools.WorldToAnchorPos(CCameraMap.GetCamera(), m_Char.transform.position);
	}
}
