/*
 * Plays an in-game dialog as a sequence of subtitle nodes, each with portrait, speaker name,
 * optional voice-over and optional help image, through one scene-wide instance held in s_Instance.
 * ShowCharTalk resets the per-dialog state, disables buttons and gamepad controls, and starts the
 * ShowCurrentDialogNode coroutine. That coroutine walks the nodes in order and times each one by
 * its audio or text length, moving on early when ForceNextDialogNode sets a flag. After the last
 * node, EnableControls restores input after a short delay and deactivates the panel. PlayDialog
 * finds dialogs by internal name and defers them while the turn state is not waiting for player
 * action.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using System;

using UnityEngine;

public class CGUICharIngameTalk : MonoBehaviour
{
	/// <summary>
	/// Every static method dereferences this without a check, so each call needs a scene instance
	/// whose Awake has run.
	/// </summary>
	private	static CGUICharIngameTalk	s_Instance = null;
	public	UILabel		m_Text;
	public	UISprite	m_Face;
	public	UISprite	m_Bcg;
	public	UILabel		m_CharName;
	public	UITexture	m_TalkTexture;
	private	CIngameDialog		m_CurrentDialog;
	private	int					m_CurrentDialogNodeCount = 0;
	private	int					m_CurrentDialogNodeIdx = 0;
	/// <summary>
	/// Set from outside to end the current node's wait, and still read at the next node to skip its
	/// text fade-in.
	/// </summary>
	private	bool				m_ForceNextNode;
	private	bool				m_IngameTalkActive = false;
	/// <summary>
	/// Name and instigator of a dialog that PlayDialog deferred; callers poll them through the two
	/// getters at the end of the class.
	/// </summary>
	private	string				m_DialogToBePlayed = string.Empty;
	private	GameObject			m_DialogToBePlayedInstigGO = null;
	private string				m_LastSpeakerSpriteName = string.Empty;
	private GameObject			m_InstigatorGO = null;

	/// <summary>
	/// The panel starts hidden; ShowCharTalk reactivates it, which must happen before
	/// StartCoroutine because Unity cannot run coroutines on an inactive object.
	/// </summary>
	void	Awake()
	{
		s_Instance = this;
		this.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Clears the static reference; until another Awake runs, any other static call here will
	/// dereference null.
	/// </summary>
	public static void ResetStaticVars()
	{
		s_Instance = null;
	}
	
	public static void ShowCharTalk(CIngameDialog dialog, GameObject instigatorGO = null)
	{		
		s_Instance.gameObject.SetActive(true);		
		s_Instance.m_Text.enabled = false;
		s_Instance.m_Face.enabled = false;
		s_Instance.m_Bcg.enabled = false;
		s_Instance.m_CharName.enabled = false;
		// Cancels any running dialog coroutine and any pending EnableControls, so a dialog started
		// during that 0.5s delay is not hidden by the previous one finishing.
		s_Instance.StopAllCoroutines();
		s_Instance.m_IngameTalkActive = false;
		s_Instance.m_CurrentDialogNodeIdx = 0;
		s_Instance.m_CurrentDialog = dialog;
		s_Instance.m_ForceNextNode = false;
		s_Instance.m_DialogToBePlayed = string.Empty;
		s_Instance.m_LastSpeakerSpriteName = string.Empty;
		s_Instance.m_CurrentDialogNodeCount = dialog.GetDialogNodeCount();
		s_Instance.m_InstigatorGO = instigatorGO;
		// The widgets stay disabled until this coroutine has waited for the active character to
		// stop moving.
		s_Instance.StartCoroutine(s_Instance.ShowCurrentDialogNode());
		
		if (CCharDestGhost.GhostActive()) CCharDestGhost.ShowGhost(false, Vector2.zero);
		if (CGUIEnemyPanel.IsPanelVisible()) CGUIEnemyPanel.ToggleEnemyCharPanel(false);
		if (CGUIActCharPanel.IsPanelVisible()) CGUIActCharPanel.ToggleActiveCharPanel(false, 0);
		if (CLevelSpotSelection.IsActive()) 
		{
			CGUICtrlHints.HideCtrlHint();
			CLevelSpotSelection.Deactivate(false);
		}		
		CInput.EnableNGUIButtons(false);
		CInput.EnableSceneTouchControls(true, false);
		CGUIIngameMenu.ShowInGameMenuButton(false);

		CCameraFade.FadeToBlack(1.0f, false, 0.35f);

		CGamepadControls.EnableControls(false, 79u);
	}

	public IEnumerator ShowCurrentDialogNode()
	{
		s_Instance.m_IngameTalkActive = true;
		// Polls every 0.25s, so a dialog started mid-walk begins up to a quarter second after the
		// character stops.
		while (CCharacterManager.GetActiveCharMoveComp().IsMoving())
			yield return new WaitForSeconds(0.25f);

		s_Instance.m_Text.enabled = true;
		s_Instance.m_Face.enabled = true;
		s_Instance.m_Bcg.enabled = true;
		s_Instance.m_CharName.enabled = true;

		bool	fadeIn = false;
		float	hideTime = 0.0f;
		bool	isTutorialText = false;
		float	audioDuration = 0.0f;
		
		while (m_CurrentDialogNodeIdx < m_CurrentDialogNodeCount)
		{		
			fadeIn = false;
				
			m_TalkTexture.enabled = false;
			// With && binding tighter than ||, a node is tutorial text when it has no speaker and
			// the level is Scene_0_0 in basic tutorial mode, or when it has no speaker in
			// Scene_2_2.
			isTutorialText = string.IsNullOrEmpty(m_CurrentDialog.GetTextSpeakerName(m_CurrentDialogNodeIdx)) &&
							(Application.loadedLevelName.Contains("Scene_0_0") && CTransLevelData.GetLevelMode()==CTransLevelData.ELevelMode.BASIC_TUTORIAL || Application.loadedLevelName.Contains("Scene_2_2"));
			
			// do we have a fade in/out during this node
			if (m_CurrentDialog.m_FadeInOutBeforeNode==m_CurrentDialogNodeIdx)
			{
				// The screen goes black before this node is filled in and comes back in the fadeIn
				// block further down, hiding the text change.
				fadeIn = true;
				CCameraFade.FadeToBlack(1.0f, true, 1.0f, true);
				yield return new WaitForSeconds(2.5f);
			}

			// do we have a event during this node?
			if (m_CurrentDialog.m_GameEventToRun!=0 && m_CurrentDialog.m_RunEventBeforeNodeIdx==m_CurrentDialogNodeIdx)
			{
				// Runs only on the node whose index matches m_RunEventBeforeNodeIdx, and only when
				// an event is set.
				CGameEvents.ProcessGameEvents(m_CurrentDialog.m_GameEventToRun, m_CurrentDialog.m_GameEventStringPar, m_CurrentDialog.m_GameEventGOPar);
				if (m_CurrentDialog.m_DelayNextNodeOnEvent>0.0f)
				{
					yield return new WaitForSeconds(m_CurrentDialog.m_DelayNextNodeOnEvent);
				}
			}
			
			string speakerName = string.Empty;
			// set the text and face sprite
			if (m_CurrentDialog.m_SaidByEventInstigator)
			{
				// Text keys and voice-over file names both get "_" plus the upper-cased instigator
				// name appended, so one dialog serves several speakers.
				speakerName = CCharacterManager.GetNameForGO(m_InstigatorGO, false);
				m_Face.spriteName = CCharacterManager.GetPortraitBitmapNameForSpeakerName(speakerName);
				m_Text.text = m_CurrentDialog.GetTextString(m_CurrentDialogNodeIdx,"_"+speakerName.ToUpper());
				if (CGUIHUD.LargeGUINeeded())
					m_Text.transform.localScale = Vector3.one*22.0f;
			}
			else
			{
				m_Text.text = m_CurrentDialog.GetTextString(m_CurrentDialogNodeIdx,string.Empty);
				if (isTutorialText)
				{
					m_Face.enabled = false;
				}
				else
				{
					m_Face.enabled = true;
					m_Face.spriteName = CCharacterManager.GetPortraitBitmapNameForSpeakerName(m_CurrentDialog.GetTextSpeakerName(m_CurrentDialogNodeIdx));
				}
			}
			if (isTutorialText)
			{
				if (CGUIHUD.LargeGUINeeded())
				{
					// Tutorial text has no portrait, so it gets a wider background and text box
					// than speech nodes.
					m_Bcg.transform.localScale = new Vector3(850.0f, 90.0f, m_Bcg.transform.localScale.z);
					m_Text.transform.localScale = Vector3.one*22.0f;
					m_Text.transform.localPosition = new Vector3(m_Text.transform.localPosition.x, -95.0f, m_Text.transform.localPosition.z);
				}
				else
				{
					m_Bcg.transform.localScale = new Vector3(850.0f, m_Bcg.transform.localScale.y, m_Bcg.transform.localScale.z);
				}
				
				if (CTools.PlayedOnComputer())
				{
					if (CTools.GetScreenAspect()==CTools.EScreenAspect.ASPECT_4_3)
						m_Text.lineWidth = 770;
					else if (CTools.GetScreenAspect()==CTools.EScreenAspect.ASPECT_3_2)
						m_Text.lineWidth = 810;
					else
						m_Text.lineWidth = 830;
				}
				else
				{
					if (CTools.GetScreenAspect()==CTools.EScreenAspect.ASPECT_4_3)
						m_Text.lineWidth = 700;
					else if (CTools.GetScreenAspect()==CTools.EScreenAspect.ASPECT_3_2)
						m_Text.lineWidth = 760;
					else
						m_Text.lineWidth = 830;
				}
				m_Text.transform.localPosition = new Vector3(60.0f, m_Text.transform.localPosition.y, m_Text.transform.localPosition.z);
				
				m_CharName.text = string.Empty;
			}
			else
			{
				if (m_CurrentDialog.m_SaidByEventInstigator)
				{			
					// The returned duration is used below to time the node.
					audioDuration = CSpeech.PlaySpeech(m_CurrentDialog.GetTextVOFileName(m_CurrentDialogNodeIdx) + "_" + speakerName.ToUpper(), null, 1.0f);
				}
				else
				{
					audioDuration = CSpeech.PlaySpeech(m_CurrentDialog.GetTextVOFileName(m_CurrentDialogNodeIdx), null, 1.0f);
				}
				
				m_Text.transform.localPosition = new Vector3(124.0f, m_Text.transform.localPosition.y, m_Text.transform.localPosition.z);
				if (CGUIHUD.LargeGUINeeded())
				{
					m_Bcg.transform.localScale = new Vector3(700.0f, 80.0f, m_Bcg.transform.localScale.z);
					m_Text.transform.localPosition = new Vector3(m_Text.transform.localPosition.x, -94.0f, m_Text.transform.localPosition.z);
					m_Text.transform.localScale = Vector3.one*22.0f;
					m_Text.lineWidth = 614;
				}
				else
				{
					m_Bcg.transform.localScale = new Vector3(466.0f, m_Bcg.transform.localScale.y, m_Bcg.transform.localScale.z);
					m_Text.lineWidth = 380;
				}
				
				if (m_CurrentDialog.m_SaidByEventInstigator)
					m_CharName.text = CCharacterManager.GetOpSimpleNameForShortName(speakerName.ToUpper());
				else
					m_CharName.text = CCharacterManager.GetOpSimpleNameForShortName(m_CurrentDialog.GetTextSpeakerName(m_CurrentDialogNodeIdx));
				if (CGUIHUD.LargeGUINeeded())
				{	
					m_CharName.transform.localScale = Vector3.one*20.0f;
				}
				
			}
			// do we have a dialog talk texture?
			for (int texIdx=0; texIdx<m_CurrentDialog.m_TalkImagesDialogNodeIdx.Length; texIdx++)
			{
				// Each entry pairs a node index with a texture name; if several match the same
				// node, the last one loaded is shown.
				if (m_CurrentDialog.m_TalkImagesDialogNodeIdx[texIdx]==m_CurrentDialogNodeIdx)
				{
					// On a computer the "_PC" variant is loaded, except for "Help_shooting".
					if (CTools.PlayedOnComputer() && m_CurrentDialog.m_TalkImagesBitmapNames[texIdx]!="Help_shooting")
					{
						m_TalkTexture.mainTexture = Resources.Load("Textures/" + m_CurrentDialog.m_TalkImagesBitmapNames[texIdx] + "_PC") as Texture2D;
					}
					else	
					{
						m_TalkTexture.mainTexture = Resources.Load("Textures/" + m_CurrentDialog.m_TalkImagesBitmapNames[texIdx]) as Texture2D;
					}
						
					m_TalkTexture.enabled = true;
				}
			}
			
			// The first node fades in every part from clear. Later nodes fade only the text, and
			// the portrait only when the speaker sprite changed since the last node.
			if (m_CurrentDialogNodeIdx==0)
			{
				m_Bcg.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
				m_Face.color = Color.clear;
				m_Text.color = Color.clear;
				m_CharName.color = Color.clear;
				
				TweenColor.Begin(m_Face.gameObject, 0.05f, Color.white);
				TweenColor.Begin(m_Bcg.gameObject, 0.25f, new Color(1.0f, 1.0f, 1.0f, 0.25f));
				
				TweenColor.Begin(m_Text.gameObject, 0.35f, new Color(1.0f, 1.0f, 1.0f, 0.85f));
				TweenColor.Begin(m_CharName.gameObject, 0.35f, new Color(1.0f, 1.0f, 1.0f, 0.45f));
			}
			else
			{
				// If the previous node was skipped, the text keeps its colour and is not faded in
				// again.
				if (!m_ForceNextNode)
				{
					m_Text.color = Color.clear;
					if (m_LastSpeakerSpriteName!=m_Face.spriteName)
						TweenColor.Begin(m_Face.gameObject, 0.05f, Color.white);
					TweenColor.Begin(m_Text.gameObject, 0.35f, new Color(1.0f, 1.0f, 1.0f, 0.85f));
				}
			}
			
			if (fadeIn)
			{				
				CCameraFade.FadeFromBlack(1.5f, true);	
				yield return new WaitForSeconds(0.5f);
			}
			
			m_LastSpeakerSpriteName = m_Face.spriteName;
			if (!isTutorialText)
			{
				if (audioDuration>0.0f)
				{
					// For example, a 3s voice clip holds the node for 3.5s. Without audio, a
					// 90-character line holds it for 2 + 90/30 = 5s.
					hideTime = Time.time + audioDuration + 0.5f;
				}
				else
				{
					hideTime = Time.time + 2.0f + m_Text.text.Length/30.0f;
				}
			}
			else
			{
				// Tutorial text never times out, so only ForceNextDialogNode moves past it.
				hideTime = 9999999.0f;
			}
			// Reset after the fade check above, so a skip that ended the previous node still
			// counts for this one.
			m_ForceNextNode = false;
				
			// The flag is checked every 0.25s, so a forced skip takes effect within about a
			// quarter second.
			while (Time.time<hideTime)
			{
				if (m_ForceNextNode) break;
				yield return new WaitForSeconds(0.25f);
			}
			
			// Only the last node fades the whole panel out, so intermediate nodes swap text
			// without the panel disappearing.
			if (m_CurrentDialogNodeIdx==m_CurrentDialogNodeCount-1)
			{
				TweenColor.Begin(m_Bcg.gameObject, 0.25f, new Color(1.0f, 1.0f, 1.0f, 0.0f));
				TweenColor.Begin(m_Face.gameObject, 0.5f, Color.clear);
				TweenColor.Begin(m_Text.gameObject, 0.25f, Color.clear);
				TweenColor.Begin(m_CharName.gameObject, 0.25f, Color.clear);
				yield return new WaitForSeconds(0.5f);
			}			
			m_CurrentDialogNodeIdx++;
		}
		// IsActive turns false here, while buttons stay disabled for another 0.5s until
		// EnableControls runs.
		CSpeech.FadeCurrentAudio();
		s_Instance.m_IngameTalkActive = false;

		CCameraFade.FadeFromBlack(0.5f);
		StartCoroutine(EnableControls());

		// special handling for 1st level dialogs, start tutorial
		if (Application.loadedLevelName.Contains("Scene_0_0") && CTutorial.IsActive())
		{
			// special AP hack for tutorial, disallow player to move immediately, a little mouse info text pointing to the AP display
			// causes the tutorial to flow better
			CCharacterManager.GetCharForIdx(0).GetCharDataComponent().SetAP(2);
			CGUIHUD.RefreshOperatorButtons();
			CCharWalkRange.Hide(CCharacterManager.GetActiveChar());
			CCharWalkRange.Show(CCharacterManager.GetActiveChar());
		}
	}

	private IEnumerator EnableControls()
	{
		// Delays restoring input so the fade-out finishes before the player can click.
		yield return new WaitForSeconds(0.5f);
		CInput.EnableNGUIButtons(true, true);
		CGUIIngameMenu.ShowInGameMenuButton(true);
		CGamepadControls.EnableControls(true, 0);
		s_Instance.gameObject.SetActive(false);
	}

	public static void PlayDialog(string internalName, GameObject instigatorGO = null, bool forcePlay = false)
	{
		// Outside the player's action phase the dialog is only remembered; the stored name is
		// replaced by any later deferred request.
		if (CTurnManager.GetCurrState() != ETurnState.WAITING_FOR_PLR_ACTION && !forcePlay)
		{
			s_Instance.m_DialogToBePlayed = internalName;
			s_Instance.m_DialogToBePlayedInstigGO = instigatorGO;
			return;
		}
		
		// The pending name is cleared even when no dialog matches, so an unknown name silently
		// plays nothing.
		s_Instance.m_DialogToBePlayed = string.Empty;
		CIngameDialog[]	dialogs = FindObjectsOfType(typeof(CIngameDialog)) as CIngameDialog[];
		foreach(CIngameDialog dialog in dialogs)
		{
			if (dialog.m_InternalName==internalName)
			{
				ShowCharTalk(dialog, instigatorGO);
				return;
			}			
		}	
	}

	public static void PlayDialog(CIngameDialog dialog, GameObject instigatorGO = null)
	{
		ShowCharTalk(dialog, instigatorGO);
	}

	public static void	ForceNextDialogNode()
	{
		// Has effect only while ShowCurrentDialogNode is waiting in a node.
		s_Instance.m_ForceNextNode = true;	
	}
	
	public static bool IsActive()
	{
		// Stays true from the start of the coroutine, including while waiting for the character to
		// stop, until the last node ends.
		return(s_Instance.m_IngameTalkActive);
	}
	
	public static string GetDialogWaitingToBePlayed()
	{
		return(s_Instance.m_DialogToBePlayed);
	}
	
	public static GameObject GetDialogToBePlayedInstigGO()
	{
		return(s_Instance.m_DialogToBePlayedInstigGO);
	}
}
