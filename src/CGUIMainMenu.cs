using System.Collections;
using UnityEngine;

/// <summary>
/// The main menu of the starter scene: its music and sounds follow the volumes and switches set in the options.
/// </summary>
public class CGUIMainMenu : MonoBehaviour
{
	public AudioSource m_MenuMusic;
	public AudioSource m_MenuSFX;

	private static CGUIMainMenu s_Instance;

	private void Awake()
	{
		s_Instance = this;
	}

	private IEnumerator Start()
	{
		// In Start, after CLevelInit's Awake restored the volumes.
		AdjustMusicVolume();
		AdjustSFXVolume();

		// CLevelInit turns the buttons off at every scene start and back on in missions only.
		while (!CLevelInit.IsLevelReadyToRun())
			yield return null;
		CInput.EnableNGUIButtons(true);
	}

	public static void ResetStaticVars()
	{
		s_Instance = null;
	}

	public static EMainMenuState GetMenuState()
	{
		return CGUIOptions.IsActive() ? EMainMenuState.OPTIONS : EMainMenuState.MAIN;
	}

	public static void AdjustMusicVolume()
	{
		s_Instance.m_MenuMusic.volume = CMusic.volume;
		s_Instance.m_MenuMusic.enabled = CMusic.IsMusicEnabled();
	}

	public static void AdjustSFXVolume()
	{
		s_Instance.m_MenuSFX.volume = CGameSounds.volume;
		s_Instance.m_MenuSFX.enabled = CGameSounds.AreSoundsEnabled();
	}
}
