/*
 * ToggleDebugStats creates or destroys the single object holding this component; while it exists,
 * Update averages frames over each real-time window of at least a second, and OnGUI draws the
 * result.
 */
using UnityEngine;

/// <summary>
/// Debug builds only: an overlay with the frame rate and the turn, switched by a multi-finger tap.
/// </summary>
public class CDebugStats : MonoBehaviour
{
    static CDebugStats s_Instance;

    float m_Fps;
    int m_Frames;
    float m_CountStart;

    public static void ToggleDebugStats()
    {
        if (!Debug.isDebugBuild)
            return;

        if (s_Instance)
        {
            Destroy(s_Instance.gameObject);
            s_Instance = null;
        }
        else
        {
            s_Instance = new GameObject("_DebugStats").AddComponent<CDebugStats>();
            // Until the first window closes, the label shows an FPS of 0.
            s_Instance.m_CountStart = Time.realtimeSinceStartup;
        }
    }

    void Update()
    {
        m_Frames++;
        float elapsed = Time.realtimeSinceStartup - m_CountStart;
        if (elapsed >= 1f)
        {
            // Unscaled real time keeps the rate correct even when the time scale is zero; for
            // example, 45 frames over 1.5 s gives 30.
            m_Fps = m_Frames / elapsed;
            m_Frames = 0;
            m_CountStart = Time.realtimeSinceStartup;
        }
    }

    void OnGUI()
    {
        GUI.Label(new Rect(10, 10, 300, 20), "FPS: " + m_Fps.ToString("F1") + "  Turn: " + CTurnManager.GetCurrentTurn());
    }
}
