using UnityEngine;

/// <summary>
/// A character's skill values. An operator's come from the settings, stored per operator by
/// CGameplayInitValues under GetSkillPrefKey; other characters use m_DefaultSkillValue.
/// </summary>
public class CCharSkills : MonoBehaviour
{
	public enum ECharSkills
	{
		PISTOLS,
		SHOTGUNS,
		RIFLES,
		LMACHINE_GUNS,
		SNIPER_RIFLES,
		CLOSE_COMBAT,
		GRENADE,
	}

	private const float c_GrenadeDistPerSkillPoint = 0.05f;		// 60 grenade skill adds 3 m

	public int m_DefaultSkillValue = 0;

	public static string GetSkillPrefKey(string operatorName, ECharSkills skill)
	{
		return "Skill_" + operatorName + "_" + skill;
	}

	public int GetCharSkill(ECharSkills skill)
	{
		if (GetComponent<CCharacter>().GetCharType() != ECharType.OPERATOR)
			return m_DefaultSkillValue;
		return (int)CTools.RestoreFloat(GetSkillPrefKey(name, skill), m_DefaultSkillValue, CPlayerID.GetPlayerName());
	}

	public static float GetGrenadeSkillDistanceAdd(int grenadeSkill)
	{
		return grenadeSkill * c_GrenadeDistPerSkillPoint;
	}
}
