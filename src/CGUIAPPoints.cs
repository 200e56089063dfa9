/*
 * Awake records the instance statically, and ResetStaticVars clears that reference again.
 */
using UnityEngine;

public class CGUIAPPoints : MonoBehaviour
{
	private static CGUIAPPoints s_Instance;

	private void Awake()
	{
		s_Instance = this;
	}

	public static void ResetStaticVars()
	{
		s_Instance = null;
	}
}
