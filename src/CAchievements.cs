using UnityEngine;

/// <summary>
/// Achievements earned by repeating an event; counts and earned ones are kept in the player's
/// settings.
/// </summary>
public class CAchievements
{
    public enum EAchievement
    {
        SHOTGUN_LOVER,
        SNIPER_LOVER,
    }

    // Events needed to earn an achievement.
    const int EVENTS_TO_EARN = 50;

    public static void AchievementEventActivated(EAchievement achievement)
    {
        string key = "Ach_" + achievement + CPlayerID.GetPlayerName();
        if (PlayerPrefs.GetInt(key, 0) >= EVENTS_TO_EARN)
            return;

        int count = PlayerPrefs.GetInt(key, 0) + 1;
        PlayerPrefs.SetInt(key, count);

        if (count == EVENTS_TO_EARN)
            GA.API.Design.NewEvent("Achievement:Earned:" + achievement);
    }
}
