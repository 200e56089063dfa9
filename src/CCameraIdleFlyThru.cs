using UnityEngine;

/// <summary>
/// Sits on the strategy camera. When the player has given no input for m_IdleTimeToStart seconds
/// while the game waits for a player action with no panel open, the camera slowly circles its pivot
/// until the next input (CControls.ResetLastUserInputTime stops it).
/// </summary>
public class CCameraIdleFlyThru : MonoBehaviour
{
	public float m_IdleTimeToStart = 60f;
	public float m_RotationSpeed = 6f;		// degrees per second

	static bool s_Active = false;

	public static void ResetStaticVars()
	{
		s_Active = false;
	}

	public static bool IsActive()
	{
		return s_Active;
	}

	public static void EnableCam(bool enable)
	{
		s_Active = enable;
	}

	void Update()
	{
		if (!s_Active)
		{
			if (CControls.GetTimeSinceLastuserInput() > m_IdleTimeToStart && CanStart())
				EnableCam(true);
			return;
		}
		GetComponent<CCameraStrategy>().Rotate(m_RotationSpeed * Time.deltaTime);
	}

	static bool CanStart()
	{
		return CLevelInit.IsPlayableLvl() && CLevelInit.IsLevelReadyToRun()
			&& CTurnManager.GetCurrState() == ETurnState.WAITING_FOR_PLR_ACTION
			&& !CGUIHUD.IsMissionTextVisible() && !CGUIHUD.IsMissionEndTextVisible()
			&& !CGUIDatapad.IsDatapadActive() && !CGUIIngameMenu.IsInGameMenuActive()
			&& !CGUICharIngameTalk.IsActive() && !CHeadCam.IsHeadCamActive()
			&& !CCharDestGhost.GhostActive() && !CLevelSpotSelection.IsActive();
	}
}
