using UnityEngine;

/// <summary>
/// The player's credits, kept in the settings of the current player.
/// </summary>
public class CCredits
{
    // What one loot box holds.
    const int LOOT_BOX_CREDITS = 200;

    static string GetKey()
    {
        return "AT_Credits" + CPlayerID.GetPlayerName();
    }

    public static int Get()
    {
        return PlayerPrefs.GetInt(GetKey(), 0);
    }

    public static void Set(int credits)
    {
        PlayerPrefs.SetInt(GetKey(), credits);
    }

    public static void Add(int credits)
    {
        Set(Get() + credits);
    }

    public static int GetLootBoxCreditsVal()
    {
        return LOOT_BOX_CREDITS;
    }
}
