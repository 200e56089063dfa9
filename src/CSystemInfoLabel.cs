/*
 * Holds the latest awakened instance statically; ResetStaticVars clears that reference.
 */
using UnityEngine;

public class CSystemInfoLabel : MonoBehaviour
{
    static CSystemInfoLabel s_Instance;

    void Awake()
    {
        s_Instance = this;
    }

    public static void ResetStaticVars()
    {
        s_Instance = null;
    }
}
