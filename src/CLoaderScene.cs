/*
 * Runs the loading screen. Its object survives scene changes and shows a loading label, a random
 * hint and a background picture. After a short delay it loads the next scene, chosen from the
 * campaign and level indices in CTransLevelData. Other code shows, hides, queries and finally
 * destroys it through the static instance.
 */
using UnityEngine;
using System.Collections;

public class CLoaderScene : MonoBehaviour {
	
	/// <summary>
	/// Set in Awake. The static helpers below use it directly, so they need a live loader object.
	/// </summary>
	public static CLoaderScene s_Instance;

	public GameObject m_Panel;
	public GameObject m_LoadingText;
	public GameObject m_TriviaText;
	public GameObject m_Camera;

	public UITexture m_BcgTexture;

	public string[] m_LoadingHints;

	public CGUILoadingScreen m_LoadingScr;
	public UISprite m_ProgressBarForeground;
	public GameObject m_ProgressBar;

	bool m_IsVisible = false;

	void Awake()
	{
		s_Instance = this;

		ComputeCameraSize();
	}


	IEnumerator Start()
	{
		CText.RefreshLabelTexts();

		// Each scene name first tries this suffix and falls back to the bare name when that
		// variant cannot be loaded.
		string t_Suffix = CTools.DefaultSceneSuffix();
		
		// ! We never want to destory the loading scene
		DontDestroyOnLoad(gameObject);
		
		m_IsVisible = true;

		// timeScale is forced to 1 first, so the scaled 0.7 s wait below really passes even if the
		// previous scene paused time.
		Time.timeScale = 1;
		
		yield return new WaitForSeconds(0.7f);
		
		// ! Screen cursor
		if( CTools.PlayedOnComputer() )
		{
			Screen.showCursor = false;
		}

		// ! START - Application started without transition data
		if(CTransLevelData.s_Instance == null)
		{
			ShowTexts();

			if(!Application.CanStreamedLevelBeLoaded("Scene_Starter"+t_Suffix) )
				t_Suffix = string.Empty;

			Application.LoadLevel( "Scene_Starter" + t_Suffix );
		}else
		{
   			// we want to start level loading - find out whicch one
			int t_LevelIdx = CTransLevelData.GetLevelToLoadIdx();
			int t_CampIdx = CTransLevelData.GetCampToLoadIdx();
			
			// A missing index in either field leads to the starter scene with the menu background,
			// just as when there is no transition data at all.
			if(t_LevelIdx == -1 || t_CampIdx == -1)
			{
				// START - Got transdata but is not complete - in starter
				ShowBackground(true, -1, -1);
				ShowTexts();

				if(!Application.CanStreamedLevelBeLoaded("Scene_Starter"+t_Suffix) )
					t_Suffix = string.Empty;

				Application.LoadLevel( "Scene_Starter" + t_Suffix );

			}else if(t_CampIdx == 101 ) // ! OPENING CUTSCENE
			{
				// Campaign ids 101 and 201 are checked before the general path and load fixed
				// scenes with fixed background indices. Any other pair builds the scene name from
				// both indices, for example camp 2, level 3 gives Scene_2_3 plus the suffix.
				ShowBackground(true, 1, 5);
				ShowTexts();

				// ! LOAD INTRO
				if(!Application.CanStreamedLevelBeLoaded("Scene_Intro"+t_Suffix) )
					t_Suffix = string.Empty;

				Application.LoadLevel("Scene_Intro" + t_Suffix );
				
			}else if(t_CampIdx == 201 ) // ! MINI CUTSCENE
			{
				ShowBackground(true, 2, 1);
				ShowTexts();
			
				// ! LOAD CUTSCENE
				if(!Application.CanStreamedLevelBeLoaded("Scene_2_1_Cutscene"+t_Suffix) )
					t_Suffix = string.Empty;

				Application.LoadLevel("Scene_2_1_Cutscene" + t_Suffix );
			}			
			else // level
			{
				// ! LEVEL
				ShowBackground(true, t_CampIdx, t_LevelIdx);
				ShowTexts();

				if(!Application.CanStreamedLevelBeLoaded("Scene_"+t_CampIdx+"_"+t_LevelIdx+t_Suffix) )
					t_Suffix = string.Empty;

				Application.LoadLevel( "Scene_" + t_CampIdx + "_" + t_LevelIdx + t_Suffix );
			}
		}
	}

	void ShowTexts()
	{
		m_LoadingText.GetComponent<UILabel>().text = CText.GetText("LOADING_LABEL");
		// Random.Range with int bounds excludes the upper bound, so any hint key can be picked.
		// The array needs at least one entry.
		m_TriviaText.GetComponent<UILabel>().text = CText.GetText("LOADING_HINT_PREFIX") + CText.GetText( m_LoadingHints[Random.Range(0, m_LoadingHints.Length)] ) + CText.GetText("LOADING_HINT_POSTFIX");
	}

	// static funcs
	static public void Toggle(bool state, float time)
	{
		// Hiding turns the texts and background off at once, while the visibility flag changes
		// only after the delay. Showing does not turn those objects back on.
		if(!state)
		{
			s_Instance.m_LoadingText .SetActive(false);
			s_Instance.m_TriviaText .SetActive(false);
			s_Instance.m_BcgTexture .gameObject.SetActive(false);
		}

		s_Instance.SetIsVis(time, state);
	}


	void SetIsVis(float dur, bool state)
	{
		StartCoroutine( SetIsVisCor( dur, state ) );
	}

	IEnumerator SetIsVisCor(float dur, bool state)
	{
		yield return new WaitForSeconds(dur);


		m_IsVisible = state;
	}

	static public void DestroyLoader()
	{
		Destroy( s_Instance.gameObject );
		// After this, IsVisible reports false.
		s_Instance = null;
	}

	static public bool IsVisible()
	{
		if(!s_Instance)
			return false;

		return s_Instance.m_IsVisible;
	}

	
	
	// fits the loader camera to the screen aspect ratio
    void ComputeCameraSize()
	{
		
		float refWidth = 1.7777778f;
		
        float currRatio = (float)Screen.width / (float)Screen.height;

		// Scales the orthographic size against a 16:9 reference. At 1920x1080 the ratio is 1.778
		// and the size 1.0; at 1024x768 the ratio is 1.333 and the size about 1.333.
		m_Camera.camera.orthographicSize = refWidth / currRatio;

	}
	
	void ShowBackground(bool show, int campIdx, int lvlIdx)
	{
		if(show)
		{
			m_BcgTexture.enabled = true;

			// -1 in either index picks the menu picture. Otherwise the texture path is built from
			// both indices, and a path with no texture behind it leaves mainTexture null.
			if(campIdx == -1 || lvlIdx == -1)
			{
				m_BcgTexture .mainTexture = Resources.Load("Textures/LoadingScreenMenu") as Texture2D;
			}else
			{
				m_BcgTexture.mainTexture  = Resources.Load("Textures/LoadingScreenLevel_" + campIdx + "_" + lvlIdx) as Texture2D;
			}
		}else
		{
			m_BcgTexture.enabled = false;
		}
	}
	
}
