using UnityEngine;

/// <summary>
/// Picking a grenade's target in the level: activated with the grenade type as parameter, the spot
/// follows the finger (the ground or roof under it) and is valid between the grenade's minimum throw
/// distance and the active character's maximum one. A rotating marker shows the spot, green when
/// valid and red when not.
/// </summary>
public class CLevelSpotSelection : MonoBehaviour
{
	const string c_MarkerPrefab = "Prefabs/VisualEffects/SpotSelectGizmo";

	static bool s_Active = false;
	static int s_Parameter = 0;
	static Vector3 s_CurrPos = Vector3.zero;
	static bool s_CurrPosValid = false;
	static GameObject s_Marker = null;

	public static void ResetStaticVars()
	{
		s_Active = false;
		s_CurrPosValid = false;
		s_Marker = null;
	}

	public static void Activate(int parameter)
	{
		if (s_Active)
			Deactivate(false);

		s_Active = true;
		s_Parameter = parameter;
		s_CurrPosValid = false;
		s_CurrPos = CCharacterManager.GetActiveCharGO().transform.position;

		Object prefab = Resources.Load(c_MarkerPrefab);
		s_Marker = prefab ? Instantiate(prefab) as GameObject : new GameObject("SpotSelectGizmo");
		if (!s_Marker.GetComponent<CSpotSelectGizmo>())
			s_Marker.AddComponent<CSpotSelectGizmo>();
		s_Marker.SetActive(false);

		CGUICtrlHints.ShowCtrlHint(string.Empty, "CTRL_HINT_SELECT_GRENADE_SPOT");
	}

	/// <summary>
	/// After a throw the marker stays a second on the target; a cancel removes it at once.
	/// </summary>
	public static void Deactivate(bool thrown)
	{
		if (!s_Active)
			return;

		s_Active = false;
		s_CurrPosValid = false;
		if (s_Marker)
		{
			if (thrown)
				s_Marker.AddComponent<CDelayedDestroy>().Init(1f);
			else
				Destroy(s_Marker);
		}
		s_Marker = null;

		CGUICtrlHints.HideCtrlHint();
		if (CLevelTapSolver.GettingSpotActive())
			CLevelTapSolver.ToggleGetSpotMode(false, ESelectSpotMode.GRENADE);
	}

	public static bool IsActive()
	{
		return s_Active;
	}

	public static int GetParameter()
	{
		return s_Parameter;
	}

	public static Vector3 GetCurrPos()
	{
		return s_CurrPos;
	}

	public static bool IsCurrPosValid()
	{
		return s_CurrPosValid;
	}

	public static void UpdatePos(Vector2 screen_pos)
	{
		if (!s_Active)
			return;

		RaycastHit hit;
		bool isRoof;
		if (!CCharDestGhost.GetClosestValidGOToCamera(out hit, screen_pos, out isRoof))
		{
			s_CurrPosValid = false;
			if (s_Marker)
				s_Marker.SetActive(false);
			return;
		}

		CCharacter thrower = CCharacterManager.GetActiveChar();
		s_CurrPos = hit.point;
		float dist = Vector3.Distance(thrower.transform.position, s_CurrPos);
		s_CurrPosValid = dist >= CGrenade.GetBasicMinThrowDistance(thrower) && dist <= CGrenade.GetBasicMaxThrowDistance(thrower);

		if (s_Marker)
		{
			s_Marker.SetActive(true);
			s_Marker.transform.position = s_CurrPos + Vector3.up * 0.07f;
			if (s_Marker.renderer)
				s_Marker.renderer.material.color = s_CurrPosValid ? Color.green : Color.red;
		}
	}
}
