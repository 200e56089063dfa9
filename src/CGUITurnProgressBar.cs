/*
 * Awake puts this component in the static field, and ResetStaticVars nulls it again.
 */
using UnityEngine;

public class CGUITurnProgressBar : MonoBehaviour
{
	private static CGUITurnProgressBar s_Instance;

	private void Awake()
	{
		s_Instance = this;
	}

	public static void ResetStaticVars()
	{
		s_Instance = null;
	}
}
