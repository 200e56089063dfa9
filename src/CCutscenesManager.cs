using UnityEngine;
using System.Collections;

/// <summary>
/// Plays a cutscene: for its duration the cutscene mode is on (no turn ends, no scene touches);
/// then, when a level is set, that level is loaded.
/// </summary>
public class CCutscenesManager : MonoBehaviour
{
	public float m_Duration = 10.0f;
	public int m_NextCampIdx = -1;
	public int m_NextLvlIdx = -1;

	private static bool s_CutsceneModeActive = false;

	public static void ResetStaticVars()
	{
		s_CutsceneModeActive = false;
	}

	public static bool IsCutsceneModeActive()
	{
		return s_CutsceneModeActive;
	}

	IEnumerator Start()
	{
		s_CutsceneModeActive = true;
		yield return new WaitForSeconds(m_Duration);
		s_CutsceneModeActive = false;

		if (m_NextCampIdx != -1)
		{
			CLevelInit.LoadScene(m_NextCampIdx, m_NextLvlIdx);
		}
	}
}
