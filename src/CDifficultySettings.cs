using UnityEngine;

/// <summary>
/// The difficulty mode and the damage factors it gives the combat maths. Veteran operators take
/// more damage and deal less.
/// </summary>
public class CDifficultySettings
{
    const float VETERAN_OPERATOR_HIT_FACTOR = 1.5f;
    const float VETERAN_OPERATOR_ATTACK_FACTOR = 0.75f;

    static bool s_ModeSet = false;
    static EDiffMode s_CurrentDiffMode = EDiffMode.DEFAULT;
    static bool s_DiffChangedDuringMission = false;

    public static void SetCurrentDiffMode(EDiffMode mode)
    {
        s_CurrentDiffMode = mode;
        s_ModeSet = true;
    }

    static EDiffMode GetCurrentDiffMode()
    {
        // Until the options set it, the mode comes from the player's veteran setting.
        if (!s_ModeSet)
            SetCurrentDiffMode(CTools.RestoreBool("Prefs_VeteranDiffEnabled", false, CPlayerID.GetPlayerName()) ? EDiffMode.VETERAN : EDiffMode.DEFAULT);

        return s_CurrentDiffMode;
    }

    public static void SetDiffChangedDuringMission(bool changed)
    {
        s_DiffChangedDuringMission = changed;
    }

    public static float GetOperatorHitMultiplyFactor()
    {
        return GetCurrentDiffMode() == EDiffMode.VETERAN ? VETERAN_OPERATOR_HIT_FACTOR : 1f;
    }

    public static float GetOperatorAttackDmgMultiplyFactor()
    {
        return GetCurrentDiffMode() == EDiffMode.VETERAN ? VETERAN_OPERATOR_ATTACK_FACTOR : 1f;
    }
}
