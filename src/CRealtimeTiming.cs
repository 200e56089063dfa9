using UnityEngine;

/// <summary>
/// The real time between the last two frames, whatever the time scale. Init puts the updater into
/// the scene.
/// </summary>
public class CRealtimeTiming : MonoBehaviour
{
    public static float realTimeDelta = 0f;

    static CRealtimeTiming s_Instance;
    float m_LastRealTime;

    public static void Init()
    {
        realTimeDelta = 0f;

        if (!s_Instance)
            s_Instance = new GameObject("_RealtimeTiming").AddComponent<CRealtimeTiming>();

        s_Instance.m_LastRealTime = Time.realtimeSinceStartup;
    }

    void Update()
    {
        realTimeDelta = Time.realtimeSinceStartup - m_LastRealTime;
        m_LastRealTime = Time.realtimeSinceStartup;
    }
}
