/*
 * Runs the options panel through a single static instance. Awake loads the options content prefab
 * under the panel, caches its labels by path, lays the content out for the starter scene or for
 * other scenes, and then hides the panel. OpenOptions shows the panel, focuses the back button and
 * rewrites the language, action camera, difficulty and graphics labels from the current settings;
 * CloseOptions hides it again. The checkbox setters, IsActive and RefreshLabels tolerate a missing
 * instance, while the other static members need Awake to have run.
 */
using UnityEngine;
using System;

public class CGUIOptions : MonoBehaviour
{
	#region VARS

	private UILabel m_CurrGFXDesc;
	private UILabel m_CurrDiffDesc;
	private UILabel m_CurrLanguage;
	private UILabel m_CurrActCamSetting;

	private UILabel m_Gamepad;

	private GameObject m_OptionsPanel;

	public GameObject ContPanel;

	public GameObject m_OptionsBackButton;
	public GameObject m_OptionsCreditsButton;

	#endregion

	#region PUBLIC

	private static CGUIOptions s_Instance;

	private int m_RefreshedOnFrame = 0;

	private bool m_IsActive = false;
	private bool m_AudioOptionsShown = false;

	public static void SetInitButtonFocus()
	{
		// This path depends on the name "OptionsContent" that Awake gives to the prefab copy.
		UICamera.selectedObject = s_Instance.transform.Find("OptionsContent/BasicOptions/ButtonBack").gameObject;
	}

	#endregion

	#region UNITY

	public static void ResetStaticVars()
	{
		s_Instance = null;
	}

	private void Awake()
	{
		m_OptionsPanel = gameObject;
		s_Instance = this;

		// The prefab copy is renamed "OptionsContent" because every path lookup below, and in the
		// static setters, begins with that name.
		GameObject optionsContent = Instantiate(Resources.Load("Prefabs/GUI/GUIOptionsPanelContent")) as GameObject;
		optionsContent.name = "OptionsContent";
		optionsContent.transform.parent = gameObject.transform;
		// In playable levels the whole panel, content included, is moved to the GUIDatapad layer.
		if(CLevelInit.IsPlayableLvl())
		{
			CTools.SetLayerRecursively(gameObject, LayerMask.NameToLayer("GUIDatapad"));
		}

		GameObject buttonBack = optionsContent.transform.Find("BasicOptions/ButtonBack").gameObject;
		m_CurrGFXDesc = transform.Find("OptionsContent/BasicOptions/GFXText").gameObject.GetComponent<UILabel>();
		m_CurrDiffDesc = transform.Find("OptionsContent/BasicOptions/DiffText").gameObject.GetComponent<UILabel>();
		m_CurrLanguage = transform.Find("OptionsContent/BasicOptions/ButtonLanguage/Label").gameObject.GetComponent<UILabel>();
		m_CurrActCamSetting = transform.Find("OptionsContent/BasicOptions/ButtonActionCam/Label").gameObject.GetComponent<UILabel>();
		m_Gamepad = transform.Find("OptionsContent/BasicOptions/ButtonGamepad/Label").gameObject.GetComponent<UILabel>();

		// s_Instance is already set at this point, so this call passes its instance check and
		// syncs the gamepad checkbox.
		SetGamepadEnabledCheckBox(CGamepadControls.s_GamepadAllowed);

		// The starter scene gets wider description lines, a smaller content scale and no back
		// button; other scenes use 290-wide lines and a 0.8 scale, and show the back button.
		if(Application.loadedLevelName.Contains("Scene_Starter"))
		{
			m_CurrGFXDesc.lineWidth = 390;
			m_CurrDiffDesc.lineWidth = 390;

			optionsContent.transform.localPosition = new Vector3(-444, 0.0f, 0.0f);
			optionsContent.transform.localScale = new Vector3(0.65f, 0.65f, 1.0f);
			buttonBack.SetActive(false);
		}
		else
		{
			m_CurrGFXDesc.lineWidth = 290;
			m_CurrDiffDesc.lineWidth = 290;

			optionsContent.transform.localPosition = new Vector3(-87, 0.0f, -3.2f);
			optionsContent.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
			buttonBack.SetActive(true);
		}

		// Deactivating last keeps the cached references, and the panel stays hidden until
		// OpenOptions.
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Awake deactivates the object, so Unity runs Start only when the panel is first enabled, and
	/// the gamepad checkbox is synced again at that point.
	/// </summary>
	private void Start()
	{
		SetGamepadEnabledCheckBox(CGamepadControls.s_GamepadAllowed);

		// Outside playable levels, only 4:3 and 3:2 screens get a shifted position and a smaller
		// scale; other aspect ratios keep the scene values.
		if(!CLevelInit.IsPlayableLvl())
		{
			if(CTools.GetScreenAspect() == CTools.EScreenAspect.ASPECT_4_3)
			{
				transform.localPosition = new Vector3(356, -4, transform.localPosition.z);
				transform.localScale = Vector3.one * 0.87f;
			}
			else if(CTools.GetScreenAspect() == CTools.EScreenAspect.ASPECT_3_2)
			{
				transform.localPosition = new Vector3(396, -4, transform.localPosition.z);
				transform.localScale = Vector3.one * 0.97f;
			}
		}
	}

	public static void SetIsActive(bool isActive)
	{
		s_Instance.m_IsActive = isActive;
	}
	public static bool IsActive()
	{
		// Unity's bool conversion is false for a null or destroyed instance, so this returns false
		// before Awake has run.
		if((bool)s_Instance == false)
		{
			return false;
		}

		return s_Instance.m_IsActive;
	}

	public static void RefreshLabels()
	{
		if((bool)s_Instance == false)
		{
			return;
		}


		// A language without a case here leaves the label text unchanged.
		switch(CLevelInit.GameCurrGameLanguage())
		{
			case EGameLanguage.ENGLISH:		{  s_Instance.m_CurrLanguage.text = CText.GetText("OPTMENU_LANG_ENG");  }	break;
			case EGameLanguage.GERMAN:		{  s_Instance.m_CurrLanguage.text = CText.GetText("OPTMENU_LANG_GER");  }	break;
			case EGameLanguage.CZECH:		{  s_Instance.m_CurrLanguage.text = CText.GetText("OPTMENU_LANG_CZE");  }	break;
			case EGameLanguage.FRENCH:		{  s_Instance.m_CurrLanguage.text = CText.GetText("OPTMENU_LANG_FR");   }	break;
			case EGameLanguage.ITALIAN:		{  s_Instance.m_CurrLanguage.text = CText.GetText("OPTMENU_LANG_ITA");  }	break;	
			case EGameLanguage.RUSSIAN:		{  s_Instance.m_CurrLanguage.text = CText.GetText("OPTMENU_LANG_RUS");  }	break;			
			case EGameLanguage.SPANISH:		{  s_Instance.m_CurrLanguage.text = CText.GetText("OPTMENU_LANG_SPA");  }	break;		
		}

		switch(CCameraManager.GetActionCamProb())
		{
			case EActionCamProb.HIGH:
			{
				s_Instance.m_CurrActCamSetting.text = CText.GetText("OPTMENU_ACT_CAM_HIGH");
			}
			break;

			case EActionCamProb.LOW:
			{  
				s_Instance.m_CurrActCamSetting.text = CText.GetText("OPTMENU_ACT_CAM_LOW");
			}
			break;

			case EActionCamProb.NEVER:
			{
				s_Instance.m_CurrActCamSetting.text = CText.GetText("OPTMENU_ACT_CAM_NEVER");
			}
			break;
		}

		if(CLevelInit.IsVeteranModeEnabled())
		{
			s_Instance.m_CurrDiffDesc.text = CText.GetText("OPTMENU_DIFF_DESC_HARD");
		}
		else
		{
			s_Instance.m_CurrDiffDesc.text = CText.GetText("OPTMENU_DIFF_DESC_EASY");
		}

		if(CLevelInit.IsEnhGFXModeEnabled())
		{
			s_Instance.m_CurrGFXDesc.text = CText.GetText("OPTMENU_GFX_DESC_HIGH");
		}
		else
		{
			s_Instance.m_CurrGFXDesc.text = CText.GetText("OPTMENU_GFX_DESC_LOW");
		}


		// Each label goes through FixTextOverflow only after its new text has been set.
		CText.FixTextOverflow(s_Instance.m_CurrGFXDesc);
		CText.FixTextOverflow(s_Instance.m_CurrActCamSetting);
		CText.FixTextOverflow(s_Instance.m_CurrDiffDesc);
		CText.FixTextOverflow(s_Instance.m_CurrLanguage);
	}

	/// <summary>
	/// Like the other checkbox setters, this does nothing when no instance exists, and it finds the
	/// checkbox by path on each call.
	/// </summary>
	public static void SetVeteranDiffCheckBox(bool isChecked)
	{
		if((bool)s_Instance == true)
		{
			s_Instance.transform.Find("OptionsContent/BasicOptions/ButtonDifficulty").gameObject.GetComponent<UICheckbox>().isChecked = isChecked;
		}
	}
	public static void SetHightGFXCheckBox(bool isChecked)
	{
		if((bool)s_Instance == true)
		{
			s_Instance.transform.Find("OptionsContent/BasicOptions/ButtonGfx").gameObject.GetComponent<UICheckbox>().isChecked = isChecked;
		}
	}
	public static void SetSFXEnabledCheckBox(bool isChecked)
	{
		if((bool)s_Instance == true)
		{
			s_Instance.transform.Find("OptionsContent/AudioOptions/ButtonSound").gameObject.GetComponent<UICheckbox>().isChecked = isChecked;
		}
	}
	public static void SetMusicEnabledCheckBox(bool isChecked)
	{
		if((bool)s_Instance == true)
		{
			s_Instance.transform.Find("OptionsContent/AudioOptions/ButtonMusic").gameObject.GetComponent<UICheckbox>().isChecked = isChecked;
		}
	}
	public static void SetGamepadEnabledCheckBox(bool isChecked)
	{
		if((bool)s_Instance == true)
		{
			s_Instance.transform.Find("OptionsContent/BasicOptions/ButtonGamepad").gameObject.GetComponent<UICheckbox>().isChecked = isChecked;
		}
	}

	/// <summary>
	/// Unlike the checkbox setters, this method and the static members below use s_Instance without
	/// checking it.
	/// </summary>
	public static void CloseOptions()
	{
		SetIsActive(false);

		s_Instance.gameObject.SetActive(false);

		// In playable levels, closing the options resets the datapad objectives text with argument
		// 0.
		if(CLevelInit.IsPlayableLvl())
		{
			CGUIDatapad.SetObjectivesText(0);
		}
	}
	public static void OpenOptions()
	{
		SetIsActive(true);

		// m_OptionsPanel is this component's own game object, so this re-enables the panel that
		// Awake hid.
		s_Instance.m_OptionsPanel.SetActive(true);

		SetInitButtonFocus();

		// Refreshes this panel's labels for the current language and settings first, then runs
		// CText's general label refresh.
		RefreshLabels();
		CText.RefreshLabelTexts();
	}

	public static GameObject GetOptionsPanel()
	{
		return s_Instance.m_OptionsPanel;
	}

	/// <summary>
	/// Records whether the audio sub-panel is open; CGUIOptionsContent writes it when that panel
	/// opens and closes.
	/// </summary>
	public static bool audioControlsShown
	{
		get { return s_Instance.m_AudioOptionsShown; }
		set { s_Instance.m_AudioOptionsShown = value; }
	}

	public static void EnableBottomOptionsButtons(bool enable)
	{
		s_Instance.m_OptionsBackButton.SetActive(enable);
		s_Instance.m_OptionsCreditsButton.SetActive(enable);
	}
	#endregion
}
