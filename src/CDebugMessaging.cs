/*
 * Keeps the most recently awakened component in a static field until ResetInstance clears it.
 */
using UnityEngine;

public class CDebugMessaging : MonoBehaviour
{
    static CDebugMessaging s_Instance;

    void Awake()
    {
        s_Instance = this;
    }

    public static void ResetInstance()
    {
        s_Instance = null;
    }
}
