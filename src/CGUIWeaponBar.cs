/*
 * Stores itself statically on Awake, and ResetStaticVars resets that reference to null.
 */
using UnityEngine;

public class CGUIWeaponBar : MonoBehaviour
{
	private static CGUIWeaponBar s_Instance;

	private void Awake()
	{
		s_Instance = this;
	}

	public static void ResetStaticVars()
	{
		s_Instance = null;
	}
}
