/*
 * Each Awake overwrites the static instance, and ResetStaticVars returns it to null.
 */
using UnityEngine;

public class CGUIDebugMenu : MonoBehaviour
{
	private static CGUIDebugMenu s_Instance;

	private void Awake()
	{
		s_Instance = this;
	}

	public static void ResetStaticVars()
	{
		s_Instance = null;
	}
}
