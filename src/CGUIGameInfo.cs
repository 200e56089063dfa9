/*
 * Awake saves this component as the static instance, and ResetStaticVars drops it.
 */
using UnityEngine;

public class CGUIGameInfo : MonoBehaviour
{
	private static CGUIGameInfo s_Instance;

	private void Awake()
	{
		s_Instance = this;
	}

	public static void ResetStaticVars()
	{
		s_Instance = null;
	}
}
