using UnityEngine;

/// <summary>
/// The operator equip screen (in _GUIEquip); it counts as active while its object is shown.
/// </summary>
public class CGUIEquipScreen : MonoBehaviour
{
	private static CGUIEquipScreen s_Instance;

	private void Awake()
	{
		s_Instance = this;
	}

	public static void ResetStaticVars()
	{
		s_Instance = null;
	}

	public static bool IsEquipScreenActive()
	{
		// Levels hold no equip screen, so a missing instance answers false.
		return s_Instance && s_Instance.gameObject.activeInHierarchy;
	}
}
