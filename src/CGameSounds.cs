using UnityEngine;

/// <summary>
/// The sound effects switch and volume. The switch is the "Prefs_SoundsEnabled" setting.
/// </summary>
public class CGameSounds
{
    public static float volume = 1f;

    static bool s_SoundsEnabled = true;

    public static void RestoreSoundsEnabledState()
    {
        s_SoundsEnabled = CTools.RestoreBool("Prefs_SoundsEnabled", true);
    }

    public static bool AreSoundsEnabled()
    {
        return s_SoundsEnabled;
    }
}
