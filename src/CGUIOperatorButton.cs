/*
 * Shows one character's status button, with name, HP and ammo bars and labels, weapon icon and two
 * action point boxes, filled from the character manager for m_CharIdx. Awake caches the child
 * widgets by path, so those children must exist before RefreshButton runs. RefreshButton hides
 * sleeping characters, raises and brightens the active character's button while dimming the rest,
 * and then copies current values into the widgets. All buttons share a static record of the
 * previously active index, and a coroutine started by name blinks the ammo label while ammo is
 * zero.
 */
using UnityEngine;
using System.Collections;

public class CGUIOperatorButton : MonoBehaviour
{
	#region VARS

	/// <summary>
	/// Index into the character manager that every lookup in RefreshButton uses; it is public so it
	/// can be assigned in the scene or through SetCharIdx.
	/// </summary>
	public int m_CharIdx;

	private GameObject m_APBox1;
	private GameObject m_APBox2;

	private UISprite m_Bcg;
    private UILabel m_Name;

	private UISlider m_HPBar;
	private UILabel m_HPBarLabel;
	private UISlider m_WeaponBar;
	private UILabel m_WeaponBarLabel;
	private UISprite m_WeaponImage;

	private float m_InactiveAlpha = 0.6f;
	private float m_ChangeTime = 0.2f;
	private Color m_IncapacitatedColor = new Color(0.7f, 0.0f, 0.0f, 1.0f);

	private bool m_WasIncapacitated;
	private bool m_AmmoBlinkActive;

	/// <summary>
	/// Local Y positions for the active and inactive states; the active button sits 5 units higher,
	/// and RefreshButton overwrites both with -56 and -61 on large GUI layouts.
	/// </summary>
	private float m_SelectedY = -66;
	private float m_DefaultY = -71;

	#endregion

	#region CACHED VARS

	/// <summary>
	/// Shared by every button and starting at -1, meaning no character is recorded yet; only
	/// SetPrevActCharIdx writes it.
	/// </summary>
	private static int s_PrevSelCharIdx = -1;

	private void Awake()
	{
		m_APBox1 = transform.Find("APBox1").gameObject;
		m_APBox2 = transform.Find("APBox2").gameObject;
		m_WeaponImage = transform.Find("WeaponIcon").GetComponent<UISprite>();
		m_Name = transform.Find("Name").GetComponent<UILabel>();

		m_HPBar = transform.Find("HPBar").GetComponent<UISlider>();
		m_HPBarLabel = transform.Find("HPBar/HPLabel").GetComponent<UILabel>();
		m_WeaponBar = transform.Find("WeaponBar").GetComponent<UISlider>();
		m_WeaponBarLabel = transform.Find("WeaponBar/Label").GetComponent<UILabel>();
		m_Bcg = transform.Find("Bcg").GetComponent<UISprite>();
	}

	public void RefreshButton(bool doFade = false, bool activate = false)
	{
		if(CGUIHUD.LargeGUINeeded())
		{
			m_SelectedY = -56;
			m_DefaultY = -61;
		}
		else
		{
			m_SelectedY = -66;
			m_DefaultY = -71;
		}

		// Because doFade is set here, the fade block below runs on each call whatever the caller
		// passed.
		doFade = true;
		if(s_PrevSelCharIdx != CCharacterManager.GetActiveCharIdx())
		{
			doFade = true;
		}

		float alpha = 1.0f;
		if(CCharacterManager.GetCharForIdx(m_CharIdx).GetCharState() == ECharStates.SLEEPING)
		{
			gameObject.SetActive(false);
			return;
		}

		CCharacter ch = CCharacterManager.GetCharForIdx(m_CharIdx);
		if(ch.GetCurrState() == ECharStates.SLEEPING)
		{
			gameObject.SetActive(false);
			return;
		}

		// A hidden button is refreshed only when the caller asks to activate it; otherwise the
		// call ends here and the widgets keep their old values.
		if(!gameObject.activeInHierarchy)
		{
			if(activate)
			{
				gameObject.SetActive(true);
			}
			else
			{
				return;
			}
		}

		// Remembering the last state means that any switch into or out of incapacitation forces a
		// fade, so the background colour follows the change.
		bool incapacitated = (ch.GetCurrState() == ECharStates.INCAPACITATED);
		if(incapacitated != m_WasIncapacitated)
		{
			doFade = true;
		}
		m_WasIncapacitated = incapacitated;

		Vector3 currPos = gameObject.transform.localPosition;
		CCharData charData = ch.GetCharDataComponent();
		CCharWeaponManager wepManager = ch.GetWeaponManagerComponent();
		int numTurnsBeforeDeath = charData.GetTurnsBeforeDies();

		if(doFade)
		{
			// Example on the normal layout: with character 1 active, button 1 gets alpha 1.0 and Y
			// -66, while button 0 gets alpha 0.6 and Y -71.
			if(CCharacterManager.GetActiveCharIdx() != m_CharIdx)
			{
				alpha = m_InactiveAlpha;
				gameObject.transform.localPosition = new Vector3(currPos.x, m_DefaultY, currPos.z);
			}
			else
			{
				alpha = 1.0f;
				gameObject.transform.localPosition = new Vector3(currPos.x, m_SelectedY, currPos.z);
			}

			if(incapacitated)
			{
				TweenColor.Begin(m_Bcg.gameObject, m_ChangeTime, new Color(m_IncapacitatedColor.r, m_IncapacitatedColor.g, m_IncapacitatedColor.b, alpha));
			}
			else
			{
				TweenColor.Begin(m_Bcg.gameObject, m_ChangeTime, new Color(1, 1, 1, alpha));
			}

			TweenColor.Begin(m_APBox1.gameObject, m_ChangeTime, new Color(1, 1, 1, alpha));
			TweenColor.Begin(m_APBox2.gameObject, m_ChangeTime, new Color(1, 1, 1, alpha));
			TweenColor.Begin(m_WeaponImage.gameObject, m_ChangeTime, new Color(1, 1, 1, alpha));
			TweenColor.Begin(m_HPBar.gameObject, m_ChangeTime, new Color(1, 1, 1, alpha));
			TweenColor.Begin(m_WeaponBar.gameObject, m_ChangeTime, new Color(1, 1, 1, alpha));
			if(CCharacterManager.GetActiveCharIdx() == m_CharIdx)
			{
				TweenColor.Begin(m_Name.gameObject, m_ChangeTime, new Color(0.0f, 0.5f, 0.1f, alpha));
			}
			else
			{
				TweenColor.Begin(m_Name.gameObject, m_ChangeTime, new Color(0, 0, 0, alpha));
			}
			if(numTurnsBeforeDeath == -1)
			{
				TweenColor.Begin(m_HPBarLabel.gameObject, m_ChangeTime, new Color(0.0f, 0.0f, 0.0f, alpha));
			}
			else
			{
				TweenColor.Begin(m_HPBarLabel.gameObject, m_ChangeTime, new Color(0.0f, 0.0f, 0.0f, alpha));
			}

			TweenColor.Begin(m_WeaponBarLabel.gameObject, m_ChangeTime, new Color(0.0f, 0.0f, 0.0f, alpha));
		}


		// Set values
		m_Name.text = CCharacterManager.GetNameForIdx(m_CharIdx);

		m_WeaponBarLabel.text = wepManager.GetAmmoCountFormatedString();

		// A value of -1 means there is no death countdown, so the label shows current over max HP;
		// any other value, such as 3, shows "< 3 >".
		if(numTurnsBeforeDeath == -1)
		{
			m_HPBarLabel.color = Color.black;
			m_HPBarLabel.text = charData.GetHP().ToString() + "/" + charData.GetMaxHP();
		}
		else
		{
			m_HPBarLabel.color = Color.black;
			m_HPBarLabel.text = "< " + numTurnsBeforeDeath.ToString() + " >";
		}

		// The ammo fill is the ratio of the two counts, so 3 rounds of 6 gives a half-filled bar.
		m_WeaponBar.sliderValue = (float)wepManager.GetAmmoCount() / (float)wepManager.GetAmmoMaxCount();
		m_HPBar.sliderValue = charData.GetHP() / charData.GetMaxHP();

		m_WeaponImage.spriteName = wepManager.GetWeaponIconName();

		// Two action points show both boxes, one shows only APBox2, and zero hides both.
		m_APBox1.SetActive(charData.GetCurrAP() >= 2);
		m_APBox2.SetActive(charData.GetCurrAP() >= 1);

		// Only buttons of characters that are not active, and that are visible, update the shared
		// index, and they do so one frame later.
		if((CCharacterManager.GetActiveCharIdx() != m_CharIdx) && gameObject.activeInHierarchy)
		{
			StartCoroutine(SetPrevActCharIdx());
		}

		// The blink is started once and tracked by m_AmmoBlinkActive; stopping it by name works
		// because InitBlinkAnim starts the coroutine under that same name.
		if(CCharacterManager.GetCharForIdx(m_CharIdx).GetWeaponManagerComponent().GetAmmoCount() == 0)
		{
			if(!m_AmmoBlinkActive)
			{
				InitBlinkAnim();
			}
		}
		else
		{
			if(m_AmmoBlinkActive)
			{
				StopCoroutine("BlinkAmmoLabel");
				m_AmmoBlinkActive = false;
			}
		}
	}

	private IEnumerator SetPrevActCharIdx()
	{
		yield return 0;
		s_PrevSelCharIdx = CCharacterManager.GetActiveCharIdx();
	}

	public void ShowHitEffect()
	{
		m_Bcg.color = new Color(0.5f, 0.0f, 0.0f, 1.0f);
		TweenColor.Begin(m_Bcg.gameObject, 1.0f, Color.white);
	}
	public void InitBlinkAnim()
	{
		StartCoroutine("BlinkAmmoLabel");
	}

	/// <summary>
	/// Sets the blink flag, then alternates the ammo label between red and black every 0.4 seconds,
	/// an 0.8 second cycle, until RefreshButton stops it by name.
	/// </summary>
	private IEnumerator BlinkAmmoLabel()
	{
		m_AmmoBlinkActive = true;
		while(true)
		{
			TweenColor.Begin(m_WeaponBarLabel.gameObject, 0.4f, Color.red);
			yield return new WaitForSeconds(0.4f);
			TweenColor.Begin(m_WeaponBarLabel.gameObject, 0.4f, Color.black);
			yield return new WaitForSeconds(0.4f);
		}
	}

	public int GetCharIdx()
	{
		return m_CharIdx;
	}
	public void SetCharIdx(int newIdx)
	{
		m_CharIdx = newIdx;
	}

	#endregion
}
