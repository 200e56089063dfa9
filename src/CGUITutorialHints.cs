/*
 * The latest instance to awaken is kept statically until ResetStaticVars clears it.
 */
using UnityEngine;

public class CGUITutorialHints : MonoBehaviour
{
	private static CGUITutorialHints s_Instance;

	private void Awake()
	{
		s_Instance = this;
	}

	public static void ResetStaticVars()
	{
		s_Instance = null;
	}
}
