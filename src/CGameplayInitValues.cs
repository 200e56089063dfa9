using System;

/// <summary>
/// The values a new game starts with: credits, and each operator's skills, stored in the player's
/// settings under CCharSkills.GetSkillPrefKey, where CCharSkills reads them.
/// </summary>
public class CGameplayInitValues
{
    public static int s_InitalCredits = 1000;

    const int OPERATOR_COUNT = 4;
    const int INIT_SKILL = 20;
    const int INIT_SPECIALITY_SKILL = 40;

    // Each operator starts better with one weapon, in operator order.
    static readonly CCharSkills.ECharSkills[] s_Specialities =
    {
        CCharSkills.ECharSkills.RIFLES,
        CCharSkills.ECharSkills.SNIPER_RIFLES,
        CCharSkills.ECharSkills.LMACHINE_GUNS,
        CCharSkills.ECharSkills.SHOTGUNS,
    };

    public static void SetInitCharacterSkills()
    {
        for (int opIdx = 0; opIdx < OPERATOR_COUNT; opIdx++)
        {
            foreach (CCharSkills.ECharSkills skill in Enum.GetValues(typeof(CCharSkills.ECharSkills)))
            {
                int val = skill == s_Specialities[opIdx] ? INIT_SPECIALITY_SKILL : INIT_SKILL;
                CTools.StoreFloat(val, CCharSkills.GetSkillPrefKey("Operator" + (opIdx + 1), skill), CPlayerID.GetPlayerName());
            }
        }
    }
}
