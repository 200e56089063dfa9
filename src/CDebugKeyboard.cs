using UnityEngine;

/// <summary>
/// Debug keys, acting only in a debug build: F9 toggles the never-hit switch (every shot misses),
/// F10 runs the performance inspector, which logs its report.
/// </summary>
public class CDebugKeyboard : MonoBehaviour
{
    static CDebugKeyboard s_Instance;

    void Awake()
    {
        s_Instance = this;
    }

    void Update()
    {
        if (!Debug.isDebugBuild)
            return;
        if (Input.GetKeyDown(KeyCode.F9))
            CShooting.SetDbgNeverHit(!CShooting.GetDbgNeverHit());
        if (Input.GetKeyDown(KeyCode.F10))
            CPerfInspector.CheckPerformance(false);
    }

    public static void ResetInstance()
    {
        s_Instance = null;
    }
}
