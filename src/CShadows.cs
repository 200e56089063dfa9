using UnityEngine;

/// <summary>
/// Real-time shadows, part of the enhanced graphics.
/// </summary>
public class CShadows
{
    const float SHADOW_DISTANCE = 50f;

    public static void EnableShadows(bool enable)
    {
        QualitySettings.shadowDistance = enable ? SHADOW_DISTANCE : 0f;
    }
}
