using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CGUIButton : MonoBehaviour
{	
	public bool			m_Disabled = false;									// is button disabled
	public bool			m_LogMyEvents = false;								// does this button log its events?
	public string		m_ValidCondition = null;							// button valid depending on previous conditions?
	public bool			m_OnlyInDebug = false;								// is button only available in editor for testing?
	public string		m_ClickEvent = string.Empty;						// event to fire on click
	public string		m_PressEvent = string.Empty;						// event to fire on press
	public string		m_HeldEvent = string.Empty;							// event to fire on held, in addition to onPress
	public string		m_HeldReleaseEvent = string.Empty;					// event to fire on release, if onHeld was fired
	public string		m_HintText = string.Empty;							// hint text to show on press/hold
	public int			m_HintTextTypeIdx = 0;								// type of hint to show on press/hold
	private bool		m_HintShown = false;								// used for 1st press -> show hint generation
	private bool		m_IsHoverOver = false;
	public int			m_EventIdx = -1;									// event idx to pass on click
	public	string		m_InitBasedOnRegistry = null;						// set checkbox based on choice from registry
	public bool			m_InitBasedOnRegistryDefault = true;				// checkbox default value if not found in registry
	private UILabel		m_Label = null;										// the label text
	private bool		m_IsPressed = false;								// is button currently pressed
	private bool		m_IsHeld = false;									// is button currently held
	/// <summary>
	/// Cleared at the end of Start, so checkbox state changes made during Start fire no events.
	/// </summary>
	private	bool		m_IsInitFrame = true;								// prevents events from firing on init calls to e.g. checkbox
	private float		m_TimeToConsiderHold = 0.3f;						// the time after which a press starts to be considered a hold
	private float		m_TimeToConsiderHover = 1f;							// the time after which a hover is considered to be a true hover
	private float		m_MinClickDelay = 0.25f;							// minimum delay in seconds between 2 clicks/press registrations
	public int			m_APCost = 0;										// this is an operator button, which costs AP when its ability is used
	public int			m_ButtonGroupIdx = 0;								// the id of the button's permanent group
	private UILabel		m_InfoText = null;									// a label for ability button success % or item count display
	public EAbilities	m_InitAbility;										// abilityIdx this button may use, init probability display
	public string		m_TiedToInvItemName = null;							// button tied to an inventory item, show item count in info text
	public CInvItemDef	m_TiedToInvItem = null;								// item def for m_TiedToInvItemName
	private float		m_LastTimeEventFired = 0f;							// limit the click firing rate to 4 clicks/second
	private UISprite	m_APCost1 = null;									// the AP cost sprite.
	private UISprite	m_APCost2 = null;									// the AP cost sprite.
	public int			m_ButtonSortIndex = 0;								// sort order of the button

	private void Awake()
	{
		if (m_OnlyInDebug && !Debug.isDebugBuild)
		{
			this.gameObject.SetActive(false);
			return;
		}

		Transform	labelTrans = transform.Find("Label");
		if (labelTrans!=null)
		{
			m_Label = labelTrans.gameObject.GetComponent<UILabel>();
		}

		// Needs APCost2 and InfoText children whenever APCost1 exists; a missing one throws here.
		if (transform.Find("APCost1"))
		{
			m_APCost1 = transform.Find("APCost1").gameObject.GetComponent<UISprite>();
			m_APCost1.enabled = false;
			m_APCost2 = transform.Find("APCost2").gameObject.GetComponent<UISprite>();
			m_APCost2.enabled = false;
			m_APCost1.transform.localPosition = new Vector3(-10.7f, -20.8f, 0.0f);
			m_APCost2.transform.localPosition = new Vector3(10.7f, -20.8f, 0.0f);
			m_APCost1.transform.localScale = new Vector3(9.0f, 7.0f, 0.0f);
			m_APCost2.transform.localScale = new Vector3(9.0f, 7.0f, 0.0f);
			m_APCost1.depth = 14;
			m_APCost2.depth = 14;
			m_APCost1.color = new Color(1.0f, 1.0f, 1.0f, 0.6f);
			m_APCost2.color = new Color(1.0f, 1.0f, 1.0f, 0.6f);
			// Shows one pip for a cost of 1 and both for 2 or more; costs above 2 show no more
			// pips.
			if (m_APCost>0) m_APCost1.enabled = true;
			if (m_APCost>1) m_APCost2.enabled = true;

			m_InfoText = transform.Find("InfoText").gameObject.GetComponent<UILabel>();
			if (m_InfoText)
			{
				m_InfoText.transform.localPosition = new Vector3(1.0f, 40.0f, 1.0f);
				m_InfoText.transform.localScale = new Vector3(18.0f, 18.0f, 1.0f);
				m_InfoText.enabled = false;
				m_InfoText.color = Color.white;
			}
		}
	}

	// Use this for initialization
	private void Start ()
	{
		UICheckbox checkBox = this.gameObject.GetComponent<UICheckbox>();
		
		if (checkBox)
		{
			// Setting isChecked here can trigger checkbox callbacks; m_IsInitFrame is still true,
			// so they fire no events.
			checkBox.isChecked = CTools.RestoreBool(m_InitBasedOnRegistry, m_InitBasedOnRegistryDefault);
		}
		else
		{
			if (m_ClickEvent!=string.Empty)
			{
				UIEventListener.Get(this.gameObject).onClick += Clicked;
			}
			if (m_PressEvent!=string.Empty || m_HeldEvent!=string.Empty || m_HintText!=string.Empty)
			{
				UIEventListener.Get(this.gameObject).onPress += Pressed;
			}

			// Hover is only wired on desktop players and the Windows editor, since touch devices
			// have no hover.
			if (Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.LinuxPlayer || Application.platform == RuntimePlatform.WindowsEditor)
			{
				if (m_HeldEvent!=string.Empty || m_HintText!=string.Empty)
				{
					UIEventListener.Get(this.gameObject).onHover += Hover;
				}
			}
		}
		
		m_IsInitFrame = false;
	}

	/// <summary>
	/// Item buttons show the active character's count and hide it at zero; ability buttons show a
	/// rounded percent, e.g. 0.456 shows "46%".
	/// </summary>
	public void RefreshInfoText()
	{
		if (m_InfoText)
		{
			if (m_TiedToInvItem)
			{
				int itemCount = CCharacterManager.GetActiveChar().GetInventoryComponent().GetItemCount(m_TiedToInvItem);
				if (itemCount>0)
				{
					m_InfoText.color = new Color(1.0f, 1.0f, 1.0f, 0.6f);
					m_InfoText.effectStyle = UILabel.Effect.Shadow;
					m_InfoText.text = string.Empty + itemCount;
					m_InfoText.enabled = true;
					m_InfoText.transform.localPosition = new Vector3(0.0f, -45.0f, 1.0f);
					m_InfoText.transform.localScale = new Vector3(20.0f, 20.0f, 1.0f);
				}
				else
				{
					m_InfoText.enabled = false;
				}
			}
			else if (m_InitAbility!=EAbilities.NONE)
			{
				// Item-tied buttons take precedence; the ability percentage is shown only when no
				// item is tied.
				float	probability = CCombatMath.GetAbilityProb(m_InitAbility, CCharacterManager.GetActiveChar(), CCharacterManager.GetSelectedEnemy());
				m_InfoText.text = string.Empty + Mathf.RoundToInt(probability * 100.0f) + "%";
				m_InfoText.enabled = true;
			}
		}
	}

	void	Hover(GameObject sender, bool state)
	{
	}

	// button was pressed or released
	void	Pressed(GameObject sender, bool	state)
	{
		if (!CInput.NGUIButtonsEnabled()) return;
		if (m_Disabled) return;

		CControls.ResetLastUserInputTime();

		// A press within 0.5s of the last fired event is dropped, a wider window than the 0.25s
		// click delay; a release always ends the press.
		if (state && Time.realtimeSinceStartup-m_LastTimeEventFired<0.5f) return;

		if (!m_IsInitFrame)
		{
			if (state)
			{
				// Each new press clears the hint flag, so the following click can fire unless this
				// press turns into a hold.
				m_HintShown = false;
				m_IsPressed = true;
				
				if (m_PressEvent!=string.Empty)
				{
					m_LastTimeEventFired = Time.realtimeSinceStartup;
					CControlEvents.ProcessControlEvents(m_PressEvent, m_EventIdx, state, Vector3.zero, CCharacterManager.GetActiveCharIdx());				
				}

				if (m_HeldEvent!=string.Empty || m_HintText!=string.Empty)
				{
					// Restarts the hold timer so an earlier press cannot fire a held event for
					// this one.
					StopAllCoroutines();
					StartCoroutine(CheckHoldTime(m_TimeToConsiderHold, sender));
				}
			}
			else
			{
				m_IsPressed = false;

				// Hint hiding and the release event only happen if the press lasted long enough to
				// count as a hold.
				if (m_IsHeld)
				{
					m_IsHeld = false;

					if (m_HintText!=string.Empty)
					{
						CControlEvents.ProcessControlEvents("HideButtonHint", m_HintTextTypeIdx, true, Vector3.zero);				
					}
						
					if (m_HeldReleaseEvent!=string.Empty)
					{
						m_LastTimeEventFired = Time.realtimeSinceStartup;
						CControlEvents.ProcessControlEvents(m_HeldReleaseEvent, m_EventIdx, state, Vector3.zero, CCharacterManager.GetActiveCharIdx());				
					}
				}
			}
		}
	}

	// button was clicked
	void	Clicked(GameObject	sender)
	{
		if (!CInput.NGUIButtonsEnabled())
		{
			if (CGUIDatapad.IsDatapadActive())
				CInput.EnableNGUIButtons(true, true);
			else
				return;
		}
		if (m_Disabled) return;
		CControlEvents.ProcessControlEvents("HideButtonHintInst", 0, true, Vector3.zero);				
		CControlEvents.ProcessControlEvents("HideButtonHintInst", 1, true, Vector3.zero);				

		// NGUI reports touch id -2 for a right mouse click; it only shows the hint and never fires
		// the click event.
		if (UICamera.currentTouchID == -2)
		{
			if (m_HintText!=string.Empty)
			{
				CControlEvents.ProcessControlEvents("ShowButtonHint", m_HintTextTypeIdx, true, Vector3.zero, -1, CText.GetText(m_HintText));
				m_HintShown = true;
			}
			return;
		}
		
		CControls.ResetLastUserInputTime();

		// no rapid fire allowed
		if (Time.realtimeSinceStartup-m_LastTimeEventFired<m_MinClickDelay) return;

		// A click that ends a hold which already showed a hint is swallowed, so showing a hint
		// never also triggers the action.
		if (!m_IsInitFrame && !m_HintShown)
		{		
			// The AP check only runs with an active character; the AP message appears only when
			// the cost exceeds the character's AP.
			if (CCharacterManager.GetActiveChar() && m_APCost>CCharacterManager.GetActiveCharAP() && m_APCost>0)
			{
				CGUIFlyOutText.CreateFlyOutText(CCharacterManager.GetActiveChar(), CText.GetText("CHAR_NOT_ENOUGH_AP"), CGUIFlyOutText.EFlyOutTextType.WARNING, 1.0f);
				return;
			}

			if (m_APCost>0)
			{
				// An AP-cost button passes its cost as the event index, overwriting any configured
				// m_EventIdx for every later click too.
				m_EventIdx = m_APCost;
			}

			m_LastTimeEventFired = Time.realtimeSinceStartup;

			CControlEvents.ProcessControlEvents(m_ClickEvent, m_EventIdx, false, Vector3.zero, CCharacterManager.GetActiveCharIdx());				
		}	
	}

	/// <summary>
	/// Called after the hold delay while still pressed; sets m_HintShown so the trailing click is
	/// ignored.
	/// </summary>
	private void ButtonHeld(GameObject sender)
	{
		if (!CInput.NGUIButtonsEnabled()) return;
		if (m_Disabled) return;

		CControls.ResetLastUserInputTime();

		// no rapid fire
		if (Time.realtimeSinceStartup-m_LastTimeEventFired<m_MinClickDelay) return;

		m_IsHeld = true;
		
		if (m_HintText!=string.Empty)
		{
			CControlEvents.ProcessControlEvents("ShowButtonHint", m_HintTextTypeIdx, true, Vector3.zero, -1, CText.GetText(m_HintText));
			m_HintShown = true;
		}

		if (m_HeldEvent!=string.Empty)
		{
			m_LastTimeEventFired = Time.realtimeSinceStartup;
			CControlEvents.ProcessControlEvents(m_HeldEvent, m_EventIdx, true, Vector3.zero, CCharacterManager.GetActiveCharIdx());				
		}
	}

	private void	CheckBoxClicked(bool curr_state)
	{
		if (m_Disabled) return;
		if (!CInput.NGUIButtonsEnabled()) return;

		// no rapid fire
		if (Time.realtimeSinceStartup-m_LastTimeEventFired<m_MinClickDelay) return;

		if (!m_IsInitFrame)
		{
			if (m_LogMyEvents && Debug.isDebugBuild) Debug.Log("CheckBoxClicked, fires event: " + m_ClickEvent);
			m_LastTimeEventFired = Time.realtimeSinceStartup;
			CControlEvents.ProcessControlEvents(m_ClickEvent, m_EventIdx, curr_state, Vector3.zero, CCharacterManager.GetActiveCharIdx());				
		}
	}

	// checks after a delay if the button is still held
	private IEnumerator	CheckHoldTime(float time, GameObject sender)
	{
		yield return new WaitForSeconds(time);
		// Only fires if no release came during the wait.
		if (m_IsPressed)
		{
			ButtonHeld(sender);
		}		
	}

	// checks after a delay if the button is still hovered
	private IEnumerator	CheckHoverTime(float time, GameObject sender)
	{
		yield return new WaitForSeconds(time);
		if (m_IsHoverOver)
		{
			ButtonHeld(sender);
		}		
	}

	// enables/disables a button
	public void EnableButton(bool enabled, bool fade=false)
	{
		Color	col = Color.white;
		// The collider is always switched; fade only changes tint, and without it the colour stays
		// as it is.
		collider.enabled = enabled;
		
		if (fade)
		{
			// Disabled buttons fade to 20% alpha; enabled ones fade back to white.
			if (!enabled) col = new Color(1.0f, 1.0f, 1.0f, 0.2f);
			TweenColor.Begin(this.gameObject, 0.3f, col);
			if (m_Label!=null)		
			{
				TweenColor.Begin(m_Label.gameObject, 0.3f, col);
			}
		}		
	}

	public void EnableButtonColor(bool enabled, Color color, bool fade=false)
	{
		Color	col = color;
		collider.enabled = enabled;
		
		if (fade)
		{
			TweenColor.Begin(this.gameObject, 0.3f, col);
			if (m_Label!=null)		
			{
				TweenColor.Begin(m_Label.gameObject, 0.3f, col);
			}
		}		
	}
	
	public void SetLabelText(string text)
	{
		if (m_Label!=null) m_Label.text = text;
	}
	
	/// <summary>
	/// Fails on too little AP, no tied item left, a different group, or a false condition; callers
	/// pick the group, default 0.
	/// </summary>
	public bool IsButtonValid(int buttonGrpIdx = 0)
	{		
		// check req. AP 
		if (m_APCost>0 && m_APCost>CCharacterManager.GetActiveCharAP()) 
		{
			return false;
		}

		if (m_TiedToInvItem!=null)
		{
			if (CCharacterManager.GetActiveChar().GetInventoryComponent().GetItemCount(m_TiedToInvItem)<1)
			{
				return false;
			}
		}

		// Buttons belong to exactly one group; asking for another group always yields false.
		if (buttonGrpIdx!=m_ButtonGroupIdx)
		{
			return false;
		}

		// check condition
		if (!String.IsNullOrEmpty(m_ValidCondition))
		{
			if (!CConditions.IsTrue(m_ValidCondition))
			{
				return false;
			}
		}
		return true;	
	}
}
