// Stand-in for the fog-of-war package's FOWSystem: keeps the options flag and the surface-shader switch.
using UnityEngine;

public class FOWSystem : MonoBehaviour
{
	public static FOWSystem instance;

	static bool s_EnabledByOptions = false;
	static bool s_SurfaceShadersOn = false;

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if (instance == this) instance = null;
	}

	public static void SetEnabledByOptions(bool enabled)
	{
		s_EnabledByOptions = enabled;
	}

	public static bool GetEnabledByOptions()
	{
		return s_EnabledByOptions;
	}

	// switches the level's surface shaders to the fogged ones (or back)
	public static void SwitchSurfaceShaders(bool fogged)
	{
		s_SurfaceShadersOn = fogged;
	}

	public static bool AreSurfaceShadersSwitched()
	{
		return s_SurfaceShadersOn;
	}
}
