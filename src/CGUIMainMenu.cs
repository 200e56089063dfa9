using System.Collections;
using UnityEngine;

/// <summary>
/// The main menu of the starter scene: its music and sounds follow the volumes and switches set in the options.
/// </summary>
public class CGUIMainMenu : MonoBehaviour
{
	public AudioSource m_MenuMusic;
	public AudioSource m_MenuSFX;
	public GameObject m_ContinueButton;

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
		m_ContinueButton.SetActive(CLoadGame.SavedGameExists());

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

	// The menu's entries. Each sets what the next level reads and loads it through the loader; the
	// mode and the generated flag outlive a level, so each entry sets both.
	static void LoadLevel(CTransLevelData.ELevelMode mode, bool generated, int campIdx, int lvlIdx)
	{
		CTransLevelData.SetLevelMode(mode);
		CTransLevelData.SetGeneratedMission(generated, EGeneratedMissionType.RANDOM);
		CLevelInit.LoadScene(campIdx, lvlIdx);
	}

	// The campaign starts where the training's mission end continues (CGUIHUD).
	public static void StartCampaign()
	{
		LoadLevel(CTransLevelData.ELevelMode.NOT_DEF, false, 101, 1);
	}

	public static void StartTraining()
	{
		LoadLevel(CTransLevelData.ELevelMode.BASIC_TUTORIAL, false, 0, 0);
	}

	public static void StartExpZones()
	{
		LoadLevel(CTransLevelData.ELevelMode.EXP_ZONES, false, 0, 0);
	}

	public static void StartGeneratedMission()
	{
		LoadLevel(CTransLevelData.ELevelMode.NOT_DEF, true, 1, 1);
	}

	public static void ContinueSavedGame()
	{
		int campIdx, lvlIdx;
		CLoadGame.GetSavedGameLvlInfo(out campIdx, out lvlIdx);
		CTransLevelData.SetLoadSavedGameOnInit(true);
		LoadLevel(CTransLevelData.ELevelMode.NOT_DEF, false, campIdx, lvlIdx);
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
