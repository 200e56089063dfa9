using UnityEngine;

/// <summary>
/// A spectator camera a scene may carry (e.g. watching a scripted scene): while its behaviour is
/// enabled it is the view, the strategy camera is off and screen touches are ignored.
/// </summary>
public class CCameraSpectate : MonoBehaviour
{
	static bool s_Active = false;

	public static void ResetStaticVars()
	{
		s_Active = false;
	}

	public static bool IsActive()
	{
		return s_Active;
	}

	void OnEnable()
	{
		s_Active = true;
		CCameraManager.EnableStrategyCamera(false);
	}

	void OnDisable()
	{
		s_Active = false;
		CCameraManager.EnableStrategyCamera(true);
	}
}
