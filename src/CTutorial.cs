using UnityEngine;

/// <summary>
/// Scripted tutorial. Each NextTutorialStep call advances one stage and runs that stage's scene
/// changes. All state is static.
/// </summary>
public class CTutorial : MonoBehaviour
{
	//arrows that guide the player as part of the tutorial
	private static ParticleSystem[] s_Arrows = new ParticleSystem[6];
	//current stage of the tutorial
	private static int s_CurrTutorialStage = 0;
	//tutorial is active;
	private static bool s_TutorialActive = false;
	private static GameObject s_LootBox;
	
	// resets static vars on game start
	public static void ResetStaticVars()
	{
		s_TutorialActive = false;
		s_CurrTutorialStage = 0;
		s_LootBox = null;
	}

	/// <summary>
	/// EnableTutorial must have run first, because the arrows and the loot box are looked up there
	/// and used here without null checks.
	/// </summary>
	public static void NextTutorialStep()
	{
		s_CurrTutorialStage++;
		
		
		//switching off the particle systems for the arrows that indicate reaching an exit zone, no need for this the player reached the zone
		if(s_CurrTutorialStage > 1)
		{
			s_Arrows[0].Stop();
			s_Arrows[1].Stop();
			
		}
		
		
		// Stage 3 gives the active character the tutorial ammo.
		if(s_CurrTutorialStage == 3)
		{
			CCharacterManager.GetActiveChar().GetWeaponManagerComponent().SetTutorialLvlAmmo();
		}
		
		
		//end of stage 4
		if(s_CurrTutorialStage == 5)
		{
			//restore the ap of operator one, don't need it anymore
			CCharacterManager.GetCharForIdx(0).GetCharDataComponent().ResetAP();
			//select Marc, don't end turn until the player selects marc himself
			if(CCharacterManager.GetActiveCharIdx() != 0)
			{
				CCharacterManager.SetActiveChar(0);
			}

			//shoot the dude, play sound, add damage and lower his ap to 0
			CSingleShotAudio.Play(CCharacterManager.GetCharForIdx(1));
			// Scripted hit for 200 damage on character 1, followed by setting its AP to 0.
			CCharacterManager.GetCharForIdx(1).Hit(200, null, Vector3.zero, false, EHitDamageType.SHOT);
			CCharacterManager.GetCharForIdx(1).GetCharDataComponent().SetAP(0);
			
			//update the active objectives
			CGameEvents.ProcessGameEvents(EGameEvent.OBJECTIVE_COMPLETED, "Obj_TerminateEnemies", null);
			CGameEvents.ProcessGameEvents(EGameEvent.OBJECTIVE_ACTIVATE, "Obj_HealMarco", null);
		}
		else if(s_CurrTutorialStage == 6)
		{	
			
			CGameEvents.ProcessGameEvents(EGameEvent.OBJECTIVE_ACTIVATE, "Obj_ThirdTerr", null);
			//wake up the third guy on beds
			CGameEvents.ProcessGameEvents(EGameEvent.WAKE_UP_CHAR, string.Empty, GameObject.Find("_Characters/Terrorist3"));
			//new arrows now point him out
			s_Arrows[2].Play();
			s_Arrows[3].Play();
		}
		//end of stage 6
		else if(s_CurrTutorialStage == 7)
		{
			if (CTools.IsDemo())
			{
				// unlock murtau
				CLevelUnlocking.SetCampaignUnlockState(2, true);
				CLevelUnlocking.SetLevelUnlockState(2, 4, true);
			}
			else
			{
				// unlock show
				CLevelUnlocking.SetCampaignUnlockState(1, true);
				CLevelUnlocking.SetLevelUnlockState(1, 1, true);
			}
			s_LootBox.SetActive(true);
			//removed the toggle attribute in the box script so that after the player has opened the box, its active property is set to 0
			
			//same as above...
			CGameEvents.ProcessGameEvents(EGameEvent.OBJECTIVE_COMPLETED, "Obj_ThirdTerr", null);
			CGameEvents.ProcessGameEvents(EGameEvent.SHOW_DIALOG, "Dlg_Tut7", null);
			CGameEvents.ProcessGameEvents(EGameEvent.OBJECTIVE_ACTIVATE, "Obj_OpenBox", null);
			//turn the other arrow set off, it will now point to the box
			s_Arrows[2].Stop();
			s_Arrows[3].Stop();
			s_Arrows[4].Play();
			s_Arrows[5].Play();
		}
		//end of stage 7
		else if(s_CurrTutorialStage == 8)
		{
			// The tutorial is switched off before the mission ends, so later turns use normal
			// enemy turns.
			s_TutorialActive = false;
			
			//show the endscreen
			CMissionState.MissionDone(EMissionDoneResult.WON_OPERATORS_REACHED_EXIT_ZONE);
			CGUIHUD.ShowEndMissionText(true);
		}
		
		//give the player exactly the ap he needs
		CCharacterManager.GetCharForIdx(0).GetCharDataComponent().SetAP(2);
	}
	
	/// <summary>
	/// Starts at stage 1 whatever the value of enable. The LootBox and all six arrow objects must
	/// exist in the scene, or this throws.
	/// </summary>
	public static void EnableTutorial(bool enable)
	{
		//enable stuff
		s_TutorialActive = enable;
		s_CurrTutorialStage = 1;
		
		s_LootBox = GameObject.Find("LootBox");
		s_LootBox.SetActive(false);

		
		s_Arrows[0] = GameObject.Find("Arrows/Arrow1_ToZone").GetComponent<ParticleSystem>();
		s_Arrows[1] = GameObject.Find("Arrows/Arrow2_ToZone").GetComponent<ParticleSystem>();
		s_Arrows[2] = GameObject.Find("Arrows/Arrow3_ToTerrorist").GetComponent<ParticleSystem>();
		s_Arrows[3] = GameObject.Find("Arrows/Arrow4_ToTerrorist").GetComponent<ParticleSystem>();
		s_Arrows[4] = GameObject.Find("Arrows/Arrow5_ToBox").GetComponent<ParticleSystem>();
		s_Arrows[5] = GameObject.Find("Arrows/Arrow6_ToBox").GetComponent<ParticleSystem>();
		
		s_Arrows[0].Play();
		s_Arrows[1].Play();
		s_Arrows[2].Stop();
		s_Arrows[3].Stop();
		s_Arrows[4].Stop();
		s_Arrows[5].Stop();

	}
	//get current stage
	public static int GetCurrTutorialStage()
	{
		return s_CurrTutorialStage;
	}

	public static void SetCurrTutorialStage(int stage)
	{
		s_CurrTutorialStage = stage;
	}
	
	// check if tutorial is active
	public static bool IsActive()
	{
		return s_TutorialActive;
	}
}
