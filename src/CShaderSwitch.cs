/*
 * Exposes a static SwitchShaders entry whose body is empty, so calling it does nothing.
 */
using UnityEngine;

public class CShaderSwitch : MonoBehaviour
{
    public static void SwitchShaders(bool useEnhanced)
    {
    }
}
