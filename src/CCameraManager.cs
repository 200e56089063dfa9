using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Static access to the level's cameras: the strategy camera (the scene's CCameraStrategy), the
/// datapad map camera, the action camera and its probability setting, and the objects that are
/// updated right after the strategy camera has moved each frame.
/// </summary>
public class CCameraManager
{
	public static List<GameObject> s_ObjectsHiddenFromMapCam = new List<GameObject>();

	static CCameraStrategy s_StrategyCamera = null;
	static bool s_MapCameraActive = false;
	static EActionCamProb s_ActCamProb = EActionCamProb.LOW;
	static List<IOnDemandUpdate> s_UpdateAfter = new List<IOnDemandUpdate>();

	/// <summary>
	/// The action camera setting is not cleared; it comes from the options and is restored on level
	/// start.
	/// </summary>
	public static void ResetStaticVars()
	{
		s_StrategyCamera = null;
		s_MapCameraActive = false;
		s_UpdateAfter.Clear();
		s_ObjectsHiddenFromMapCam.Clear();
	}

	// ---------------------------------------------------------------------------------------------
	// Strategy camera

	public static CCameraStrategy GetStrategyCamera()
	{
		if (!s_StrategyCamera)
		{
			CCameraStrategy[] cams = Object.FindObjectsOfType(typeof(CCameraStrategy)) as CCameraStrategy[];
			s_StrategyCamera = (cams != null && cams.Length > 0) ? cams[0] : null;
		}
		return s_StrategyCamera;
	}

	public static void EnableStrategyCamera(bool enable)
	{
		if (GetStrategyCamera() && s_StrategyCamera.GetCameraComponent())
			s_StrategyCamera.GetCameraComponent().enabled = enable;
	}

	public static void MoveStrategyCamera(Vector2 drag_delta)
	{
		if (GetStrategyCamera())
			s_StrategyCamera.Move(drag_delta);
	}

	public static void ZoomStrategyCamera(float delta)
	{
		if (GetStrategyCamera())
			s_StrategyCamera.Zoom(delta);
	}

	public static void RotateStrategyCamera(float degrees)
	{
		if (GetStrategyCamera())
			s_StrategyCamera.Rotate(degrees);
	}

	public static void StrategyCameraPinchRelease()
	{
		if (GetStrategyCamera())
			s_StrategyCamera.PinchReleased();
	}

	public static void DragReleased()
	{
		if (GetStrategyCamera())
			s_StrategyCamera.DragReleased();
	}

	/// <summary>
	/// True while the strategy camera glides to a point it was sent to (CenterTo/Move).
	/// </summary>
	public static bool IsCameraFocusing()
	{
		return GetStrategyCamera() && s_StrategyCamera.IsMoving();
	}

	// ---------------------------------------------------------------------------------------------
	// Action camera

	/// <summary>
	/// Rolls the action camera for an attack by the probability setting (never, 25 %, 60 %); the
	/// camera then looks over the attacker's shoulder at the target until SwitchBackFromActionCamera.
	/// Returns whether it switched.
	/// </summary>
	public static bool SwitchToActionCamera(CCharacter attacker, CCharacter target)
	{
		if (!GetStrategyCamera() || !attacker || !target || CTurnManager.IsActionCameraLockedByInterrupt())
			return false;

		float prob = 0f;
		if (s_ActCamProb == EActionCamProb.LOW)
			prob = 0.25f;
		else if (s_ActCamProb == EActionCamProb.HIGH)
			prob = 0.6f;

		if (Random.value >= prob)
			return false;

		s_StrategyCamera.SetActionCamera(attacker.transform, target.transform);
		return true;
	}

	public static bool IsInActionCamera()
	{
		return GetStrategyCamera() && s_StrategyCamera.IsInActionCamera();
	}

	public static void SwitchBackFromActionCamera()
	{
		if (GetStrategyCamera())
			s_StrategyCamera.SetActionCamera(null, null);
	}

	public static EActionCamProb GetActionCamProb()
	{
		return s_ActCamProb;
	}

	/// <summary>
	/// Sets the setting by its name and stores it for the player; an unknown name gives LOW.
	/// </summary>
	public static void SetActCamProb(string prob_name)
	{
		switch (prob_name)
		{
			case "NEVER": s_ActCamProb = EActionCamProb.NEVER; break;
			case "HIGH": s_ActCamProb = EActionCamProb.HIGH; break;
			default: s_ActCamProb = EActionCamProb.LOW; break;
		}
		CTools.StoreString(s_ActCamProb.ToString(), "Prefs_ActCamProb", CPlayerID.GetPlayerName());
	}

	// ---------------------------------------------------------------------------------------------
	// Map camera

	/// <summary>
	/// Creates the datapad's overhead camera above the first operator, looking straight down, unless
	/// it exists already. It renders only while SetMapCameraActive(true).
	/// </summary>
	public static void CreateMapCamera()
	{
		if (CCameraMap.Exists())
			return;

		GameObject go = new GameObject("_MapCamera");
		go.transform.position = CLevelInit.GetInitMapCamPos();
		go.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
		go.AddComponent<Camera>().enabled = s_MapCameraActive;
		go.AddComponent<AudioListener>().enabled = false;
		go.AddComponent<CCameraMap>();
	}

	public static void SetMapCameraActive(bool active)
	{
		s_MapCameraActive = active;
		if (CCameraMap.Exists())
			CCameraMap.GetCamera().enabled = active;
	}

	public static bool IsMapCameraActive()
	{
		return s_MapCameraActive;
	}

	/// <summary>
	/// Roofs (objects named "roof") and objects tagged "MapCamIgnored" would cover the map view:
	/// hiding deactivates them and remembers them, unhiding brings back those remembered.
	/// </summary>
	public static void HideMapCamIgnoredObjects(bool hide)
	{
		if (hide)
		{
			Renderer[] renderers = Object.FindObjectsOfType(typeof(Renderer)) as Renderer[];
			foreach (Renderer r in renderers)
			{
				GameObject go = r.gameObject;
				if ((go.name.ToLower().Contains("roof") || go.tag == "MapCamIgnored") && !s_ObjectsHiddenFromMapCam.Contains(go))
				{
					go.SetActive(false);
					s_ObjectsHiddenFromMapCam.Add(go);
				}
			}
		}
		else
		{
			foreach (GameObject go in s_ObjectsHiddenFromMapCam)
			{
				if (go)
					go.SetActive(true);
			}
			s_ObjectsHiddenFromMapCam.Clear();
		}
	}

	// ---------------------------------------------------------------------------------------------
	// Objects updated after the camera

	public static void AddUpdateAfter(IOnDemandUpdate obj)
	{
		if (obj != null && !s_UpdateAfter.Contains(obj))
			s_UpdateAfter.Add(obj);
	}

	public static void RemoveUpdateAfter(IOnDemandUpdate obj)
	{
		s_UpdateAfter.Remove(obj);
	}

	/// <summary>
	/// Called by the strategy camera once it has been placed for the frame. Works on a copy, since an
	/// update may remove itself or others; destroyed objects are dropped.
	/// </summary>
	public static void UpdateAfterCamera()
	{
		IOnDemandUpdate[] objs = s_UpdateAfter.ToArray();
		foreach (IOnDemandUpdate obj in objs)
		{
			Object uo = obj as Object;
			if ((object)uo != null && !uo)
				s_UpdateAfter.Remove(obj);
			else if (s_UpdateAfter.Contains(obj))
				obj.UpdateOnDemand();
		}
	}
}
