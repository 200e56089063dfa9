using UnityEngine;

/// <summary>
/// The current player's name; settings are kept per player under it (empty: the default player).
/// </summary>
public class CPlayerID
{
    public static string GetPlayerName()
    {
        return PlayerPrefs.GetString("AT_PlayerName", string.Empty);
    }
}
