using UnityEngine;

/// <summary>
/// Which campaigns and levels the current player may start, kept in his settings.
/// </summary>
public class CLevelUnlocking
{
    /// <summary>
    /// The training level is always open, and a campaign level being played has been reached.
    /// </summary>
    public static void InitLevelUnlocking()
    {
        SetCampaignUnlockState(0, true);
        SetLevelUnlockState(0, 0, true);

        if (CLevelInit.IsPlayableLvl() && !CLevelInit.IsGeneratedMission() && CLevelInit.GetCurrCampaignIdx() > 0)
        {
            SetCampaignUnlockState(CLevelInit.GetCurrCampaignIdx(), true);
            SetLevelUnlockState(CLevelInit.GetCurrCampaignIdx(), CLevelInit.GetCurrLevelIdx(), true);
        }
    }

    public static void SetCampaignUnlockState(int campIdx, bool unlocked)
    {
        CTools.StoreBool(unlocked, "Unlock_Camp_" + campIdx, CPlayerID.GetPlayerName());
    }

    public static void SetLevelUnlockState(int campIdx, int lvlIdx, bool unlocked)
    {
        CTools.StoreBool(unlocked, "Unlock_Lvl_" + campIdx + "_" + lvlIdx, CPlayerID.GetPlayerName());
    }
}
