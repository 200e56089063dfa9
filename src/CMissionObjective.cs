using UnityEngine;

/// <summary>
/// A mission objective, named by its object (e.g. "Obj_OpenBox"). Game events activate, complete
/// or fail it; the datapad lists the active ones. The save writes each objective's name, m_State
/// and m_IsActive ("true"/"false"), which RestoreObjFromString reads back.
/// </summary>
public class CMissionObjective : MonoBehaviour
{
	public enum EMissionObjectiveState
	{
		NOTDEF,			//< as a filter: any state
		IN_PROGRESS,
		COMPLETED,
		FAILED,
	}

	public enum EMissionObjectiveType
	{
		PRIMARY,
		SECONDARY,
	}

	public string m_TextKey;
	public EMissionObjectiveType m_Type = EMissionObjectiveType.PRIMARY;
	public EMissionObjectiveState m_State = EMissionObjectiveState.IN_PROGRESS;
	public bool m_IsActive = false;

	private static string s_Banner;
	private static int s_BannerFrame = -1;

	/// <summary>
	/// One line per active objective of the type (and of the state, unless NOTDEF), colored by its
	/// state.
	/// </summary>
	public static string GetFormatedObjectivesList(EMissionObjectiveType type, EMissionObjectiveState state)
	{
		string list = string.Empty;
		foreach (CMissionObjective obj in FindObjectsOfType(typeof(CMissionObjective)) as CMissionObjective[])
		{
			if (!obj.m_IsActive || obj.m_Type != type || (state != EMissionObjectiveState.NOTDEF && obj.m_State != state))
			{
				continue;
			}

			list += obj.StateColor() + "- " + CText.GetText(obj.m_TextKey) + "[-]\n";
		}
		return list;
	}

	string StateColor()
	{
		if (m_State == EMissionObjectiveState.COMPLETED)
			return "[2BFF00]";
		if (m_State == EMissionObjectiveState.FAILED)
			return "[FF3030]";
		return "[FFFFFF]";
	}

	/// <summary>
	/// Any state change also makes the objective active (shown), and the HUD's banner shows its
	/// text in its state's colour. Like a dialog, an objective the level does not hold is ignored.
	/// </summary>
	public static void SetObjectiveState(string name, EMissionObjectiveState state)
	{
		CMissionObjective obj = Find(name);
		if (!obj)
			return;
		obj.m_State = state;
		obj.m_IsActive = true;

		// objectives changed in the same frame share the banner, one line each
		string line = obj.StateColor() + CText.GetText(obj.m_TextKey) + "[-]";
		s_Banner = Time.frameCount == s_BannerFrame ? s_Banner + "\n" + line : line;
		s_BannerFrame = Time.frameCount;
		CGUIHUD.DisplayObjectiveLabel(s_Banner);
	}

	public static void RestoreObjFromString(string name, string state, string isActive)
	{
		CMissionObjective obj = Find(name);
		if (!obj)
			return;
		obj.m_State = (EMissionObjectiveState)System.Enum.Parse(typeof(EMissionObjectiveState), state);
		obj.m_IsActive = isActive == "true";
	}

	static CMissionObjective Find(string name)
	{
		CMissionObjective[] objs = CTools.FindObjectsNamed<CMissionObjective>(name);
		return objs.Length > 0 ? objs[0] : null;
	}
}
