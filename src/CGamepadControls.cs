using UnityEngine;

/// <summary>
/// Gamepad state: whether the player allows a gamepad (kept in the settings), whether a MOGA
/// controller is connected (the MOGA plugin is asked through the MogaInput component CControls
/// adds), and the lock on gamepad controls: a caller disables them with its own code (962 the
/// datapad, 79 an in-game dialog) and enabling clears the lock.
/// </summary>
public class CGamepadControls
{
	public static bool s_GamepadAllowed = true;
	public static bool s_MogaActive = false;
	public static bool s_MogaIsPocketVersion = false;

	static bool s_ControlsEnabled = true;
	static uint s_LockCode = 0;

	public static void ResetVars()
	{
		s_MogaActive = false;
		s_MogaIsPocketVersion = false;
		s_ControlsEnabled = true;
		s_LockCode = 0;
	}

	/// <summary>
	/// Asks the scene's MOGA plugin component whether a controller is connected and which model.
	/// </summary>
	public static void InitMOGAInputs()
	{
		MogaInput[] mogas = Object.FindObjectsOfType(typeof(MogaInput)) as MogaInput[];
		s_MogaActive = mogas != null && mogas.Length > 0 && mogas[0].IsControllerConnected();
		s_MogaIsPocketVersion = s_MogaActive && mogas[0].IsPocketVersion();
	}

	public static bool IsGamepadConnected()
	{
		return s_GamepadAllowed && s_MogaActive;
	}

	public static void SetGamepadAllowed(bool allowed)
	{
		s_GamepadAllowed = allowed;
		CTools.StoreBool(allowed, "Prefs_GamepadAllowed", CPlayerID.GetPlayerName());
	}

	public static void EnableControls(bool enable, uint lock_code)
	{
		s_ControlsEnabled = enable;
		s_LockCode = enable ? 0u : lock_code;
	}
}
