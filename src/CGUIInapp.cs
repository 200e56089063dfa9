/*
 * Keeps the awakened component in a static field that ResetStaticVars empties.
 */
using UnityEngine;

public class CGUIInapp : MonoBehaviour
{
	private static CGUIInapp s_Instance;

	private void Awake()
	{
		s_Instance = this;
	}

	public static void ResetStaticVars()
	{
		s_Instance = null;
	}
}
