/*
 * Awake stores the latest instance statically, and ResetStaticVars sets it back to null.
 */
using UnityEngine;

public class CExperiencePoints : MonoBehaviour
{
    static CExperiencePoints s_Instance;

    void Awake()
    {
        s_Instance = this;
    }

    public static void ResetStaticVars()
    {
        s_Instance = null;
    }
}
