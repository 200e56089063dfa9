using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A text that rises over a character and fades out, then destroys itself. Texts shown over the same
/// character at once are stacked.
/// </summary>
public class CGUIFlyOutText : MonoBehaviour
{
	public enum EFlyOutTextType
	{
		INFO_TEXT,
		WARNING,
	}

	private const float c_HeightAboveChar = 2.2f;
	private const float c_RiseDist = 40.0f;
	private const float c_LineHeight = 25.0f;

	private static List<CGUIFlyOutText> s_Texts = new List<CGUIFlyOutText>();

	private CCharacter m_Char;
	private UILabel m_Label;
	private float m_StartTime;
	private float m_Duration;
	private float m_StackOffset;

	public static void ResetVars()
	{
		s_Texts.Clear();
	}

	/// <summary>
	/// The text rises for duration seconds, fully visible for the first half and fading out over
	/// the second.
	/// </summary>
	public static void CreateFlyOutText(CCharacter ch, string text, EFlyOutTextType type, float duration)
	{
		GameObject go = Instantiate(Resources.Load("Prefabs/GUI/GUIFlyOutText")) as GameObject;
		go.name = "FlyOutText_" + ch.name;
		go.transform.parent = GameObject.Find("_GUIFloatNames/GUIFNamesCamera/Anchor").transform;

		CGUIFlyOutText flyOut = go.AddComponent<CGUIFlyOutText>();
		flyOut.m_Char = ch;
		flyOut.m_StartTime = Time.time;
		flyOut.m_Duration = duration;
		flyOut.m_Label = go.GetComponent<UILabel>();
		flyOut.m_Label.text = text;
		flyOut.m_Label.color = (type == EFlyOutTextType.WARNING) ? Color.red : Color.white;

		foreach (CGUIFlyOutText other in s_Texts)
		{
			if (other.m_Char == ch)
				flyOut.m_StackOffset += c_LineHeight;
		}

		s_Texts.Add(flyOut);
		flyOut.LateUpdate();
	}

	private void LateUpdate()
	{
		float t = (Time.time - m_StartTime) / m_Duration;
		if (t >= 1.0f)
		{
			s_Texts.Remove(this);
			Destroy(gameObject);
			enabled = false;
			return;
		}

		Color col = m_Label.color;
		col.a = Mathf.Clamp01(2.0f * (1.0f - t));
		m_Label.color = col;

		transform.localPosition = CTools.WorldToAnchorPos(CCameraManager.GetStrategyCamera().GetCameraComponent(),
			m_Char.transform.position + Vector3.up * c_HeightAboveChar) + Vector3.up * (m_StackOffset + t * c_RiseDist);
	}
}
