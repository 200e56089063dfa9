using UnityEngine;

/// <summary>
/// The sound effects switch and volume. The switch is the player's "Prefs_SoundsEnabled" setting.
/// </summary>
public class CGameSounds
{
    public static float volume = 1f;

    static bool s_SoundsEnabled = true;

    public static void RestoreSoundsEnabledState()
    {
        s_SoundsEnabled = CTools.RestoreBool("Prefs_SoundsEnabled", true, CPlayerID.GetPlayerName());
    }

    /// <summary>
    /// The options' sound switch: stored for the player; the level's ambient emitters follow at once.
    /// </summary>
    public static void EnableSounds(bool enable)
    {
        s_SoundsEnabled = enable;
        CTools.StoreBool(enable, "Prefs_SoundsEnabled", CPlayerID.GetPlayerName());
        CGUIOptions.SetSFXEnabledCheckBox(enable);

        CAmbientSoundManager ambient = CAmbientSoundManager.GetInstance();
        if (ambient)
        {
            ambient.ToggleSounds(enable);
            if (enable)
                ambient.RefreshSounds();
        }
    }

    public static bool AreSoundsEnabled()
    {
        return s_SoundsEnabled;
    }
}
