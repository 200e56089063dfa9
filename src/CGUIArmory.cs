using UnityEngine;

/// <summary>
/// The armory panel of the equip screen (_GUIEquip/.../PanelArmory); active while its object is shown.
/// </summary>
public class CGUIArmory : MonoBehaviour
{
	private static CGUIArmory s_Instance;

	private void Awake()
	{
		s_Instance = this;
	}

	public static void ResetStaticVars()
	{
		s_Instance = null;
	}

	public static bool armoryActive
	{
		// Levels hold no armory, so a missing instance answers false.
		get { return s_Instance && s_Instance.gameObject.activeInHierarchy; }
	}
}
