/*
 * Holds the most recently awakened instance statically until ResetStaticVars nulls it.
 */
using UnityEngine;

public class CGUIEquip : MonoBehaviour
{
	private static CGUIEquip s_Instance;

	private void Awake()
	{
		s_Instance = this;
	}

	public static void ResetStaticVars()
	{
		s_Instance = null;
	}
}
