/*
 * Image effect, also run in edit mode, that passes the ramp texture to the base class material as
 * _RampTex and blits each camera frame through it.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("Image Effects/Color Adjustments/Color Correction (Ramp)")]
public class PostColorsExt : ImageEffectBase
{
    public Texture textureRamp;

    // Called by camera to apply image effect
    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        material.SetTexture("_RampTex", textureRamp);
        Graphics.Blit(source, destination, material);
    }
}
