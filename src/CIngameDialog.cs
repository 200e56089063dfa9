using UnityEngine;

/// <summary>
/// A dialog of the level, played by CGUICharIngameTalk: nodes of a speaker's short name and a text
/// key (the voice file bears the key's name), an optional game event before one node, a fade
/// before one node and help images at given nodes. PlayDialog finds it by m_InternalName; the one
/// marked m_PlayOnLevelInit opens the level.
/// </summary>
public class CIngameDialog : MonoBehaviour
{
	public string m_InternalName = string.Empty;
	public bool m_PlayOnLevelInit = false;

	public string[] m_NodeSpeakerNames = new string[0];	//< empty: a tutorial text without speaker
	public string[] m_NodeTextKeys = new string[0];
	public bool m_SaidByEventInstigator = false;	//< the instigator speaks; keys get its name appended

	public int m_FadeInOutBeforeNode = -1;

	public EGameEvent m_GameEventToRun;
	public int m_RunEventBeforeNodeIdx = 0;
	public string m_GameEventStringPar = string.Empty;
	public GameObject m_GameEventGOPar = null;
	public float m_DelayNextNodeOnEvent = 0;

	public int[] m_TalkImagesDialogNodeIdx = new int[0];
	public string[] m_TalkImagesBitmapNames = new string[0];

	public static CIngameDialog GetLevelInitDialog()
	{
		foreach (CIngameDialog dialog in FindObjectsOfType(typeof(CIngameDialog)) as CIngameDialog[])
		{
			if (dialog.m_PlayOnLevelInit)
			{
				return dialog;
			}
		}
		return null;
	}

	public int GetDialogNodeCount()
	{
		return m_NodeTextKeys.Length;
	}

	public string GetTextSpeakerName(int nodeIdx)
	{
		return m_NodeSpeakerNames[nodeIdx];
	}

	public string GetTextString(int nodeIdx, string keySuffix)
	{
		return CText.GetText(m_NodeTextKeys[nodeIdx] + keySuffix);
	}

	public string GetTextVOFileName(int nodeIdx)
	{
		return m_NodeTextKeys[nodeIdx];
	}
}
