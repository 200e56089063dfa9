/*
 * Handles the options content: switching between the basic and audio sub-panels, opening external
 * links after logging an analytics event, toggling gamepad use and changing the three volumes.
 * Each slider change is saved under a preference key tied to the player before it is applied, and
 * the plus and minus handlers move the named sliders by a fixed step.
 */
using UnityEngine;

public class CGUIOptionsContent : MonoBehaviour
{
	public GameObject m_AudioPanel;
	public GameObject m_BasicPanel;

	/// <summary>
	/// Step used by the plus and minus handlers; starting from 0, seven presses reach 1.0, because
	/// the seventh sum, 1.05, is clamped.
	/// </summary>
	private float m_SliderStep = 0.15f;

	private void Start()
	{
	}

	private void PressedBack()
	{
	}

	private void OpenFB()
	{
		GA.API.Design.NewEvent("Misc:FacebookLinkClicked");

		Application.OpenURL("http://www.facebook.com/ExampleGamePage");
	}

	private void OpenBIS()
	{
		GA.API.Design.NewEvent("Misc:BISLinkClicked");

		Application.OpenURL("http://forums.example/forumdisplay.php?176-Example-Game");
	}

	/// <summary>
	/// Outside playable levels the audio panel is offset and the outer back and credits buttons are
	/// hidden. The panel and its direct children, but not deeper ones, are moved to the GUI Cam
	/// layer.
	/// </summary>
	private void OpenAudioControls()
	{
		m_AudioPanel.SetActive(true);

		if(!CLevelInit.IsPlayableLvl())
		{
			m_AudioPanel.transform.localPosition = new Vector3(50, 0, 0);

			CGUIOptions.EnableBottomOptionsButtons(false);

			m_AudioPanel.layer = LayerMask.NameToLayer("GUI Cam");

			foreach(Transform childTrans in m_AudioPanel.transform)
			{
				childTrans.gameObject.layer = LayerMask.NameToLayer("GUI Cam");
			}
		}

		m_BasicPanel.SetActive(false);

		CText.RefreshLabelTexts();

		UICamera.selectedObject = transform.Find("AudioOptions/ButtonBack").gameObject;
		CGUIOptions.audioControlsShown = true;

		// The sliders are loaded from the live volumes, so they open at the current settings.
		transform.Find("AudioOptions/SliderMaster").GetComponent<UISlider>().sliderValue = AudioListener.volume;
		transform.Find("AudioOptions/SliderMusic").GetComponent<UISlider>().sliderValue = CMusic.volume;
		transform.Find("AudioOptions/SliderSFX").GetComponent<UISlider>().sliderValue = CGameSounds.volume;
	}

	private void CloseAudioOptions()
	{
		CGUIOptions.audioControlsShown = false;

		m_AudioPanel.SetActive(false);

		m_BasicPanel.SetActive(true);

		// In menus, focus returns to the outer panel's back button, matching the buttons
		// re-enabled there; in levels it returns to the content's own back button.
		if(!CLevelInit.IsPlayableLvl())
		{
			CGUIOptions.EnableBottomOptionsButtons(true);

			UICamera.selectedObject = GameObject.Find("UI Root (2D)/Camera/Anchor/PanelOptions/ButtonBack").gameObject;
		}
		else
		{
			UICamera.selectedObject = transform.Find("BasicOptions/ButtonBack").gameObject;
		}
	}

	public void OnMasterSliderChange(float val)
	{
		// The value is stored under a key tied to the current player name and then applied to the
		// listener.
		CTools.StoreFloat(val, "Prefs_MasterVolume", CPlayerID.GetPlayerName());
		AudioListener.volume = val;
	}

	public void OnSliderMusicChange(float val)
	{
		CTools.StoreFloat(val, "Prefs_MusicVolume", CPlayerID.GetPlayerName());
		CMusic.volume = val;

		// Outside playable levels, the main menu is also told to adjust its music volume.
		if(!CLevelInit.IsPlayableLvl())
		{
			CGUIMainMenu.AdjustMusicVolume();
		}
	}

	public void OnSliderSFXChange(float val)
	{
		CTools.StoreFloat(val, "Prefs_SFXVolume", CPlayerID.GetPlayerName());
		CGameSounds.volume = val;

		if(!CLevelInit.IsPlayableLvl())
		{
			CGUIMainMenu.AdjustSFXVolume();
		}
	}

	private void ToggleGamepad()
	{
		CGamepadControls.SetGamepadAllowed(!CGamepadControls.s_GamepadAllowed);
	}

	private void MusicPlus()
	{
		SliderPlus(transform.Find("AudioOptions/SliderMusic").GetComponent<UISlider>());	
	}

	private void MusicMinus()
	{
		SliderMinus(transform.Find("AudioOptions/SliderMusic").GetComponent<UISlider>());
	}

	private void MasterPlus()
	{
		SliderPlus(transform.Find("AudioOptions/SliderMaster").GetComponent<UISlider>());	
	}

	private void MasterMinus()
	{
		SliderMinus(transform.Find("AudioOptions/SliderMaster").GetComponent<UISlider>());
	}

	private void SFXPlus()
	{
		SliderPlus(transform.Find("AudioOptions/SliderSFX").GetComponent<UISlider>());	
	}

	private void SFXMinus()
	{
		SliderMinus(transform.Find("AudioOptions/SliderSFX").GetComponent<UISlider>());
	}

	private void SliderPlus(UISlider slider)
	{
		
		slider.sliderValue = Mathf.Clamp(slider.sliderValue + m_SliderStep, 0.0f, 1.0f);
	}

	private void SliderMinus(UISlider slider)
	{
		slider.sliderValue = Mathf.Clamp(slider.sliderValue - m_SliderStep, 0.0f, 1.0f);
	}
}
