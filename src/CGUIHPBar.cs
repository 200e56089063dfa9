/*
 * The static instance is set on Awake and cleared by ResetStaticVars.
 */
using UnityEngine;

public class CGUIHPBar : MonoBehaviour
{
	private static CGUIHPBar s_Instance;

	private void Awake()
	{
		s_Instance = this;
	}

	public static void ResetStaticVars()
	{
		s_Instance = null;
	}
}
