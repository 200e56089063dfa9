using UnityEngine;

public class CDebugKeyboard : MonoBehaviour
{
    static CDebugKeyboard s_Instance;

    void Awake()
    {
        s_Instance = this;
    }

    public static void ResetInstance()
    {
        s_Instance = null;
    }
}
