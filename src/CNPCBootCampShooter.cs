/*
 * Plays a soldier's firing and reload sounds in the boot camp by adding animation events to the
 * firing clip. Start waits three seconds, then adds events at fixed clip times. Each event calls
 * PlaySound with a code: 0 for a shot, 1 for reload-out and 2 for reload-in. PlaySound plays the
 * matching clip at one fixed world position. It does so only while sounds are enabled and the
 * tutorial is active at stage 1 or lower.
 */
using UnityEngine;
using System.Collections;

public class CNPCBootCampShooter : MonoBehaviour {
	
	public AudioClip m_ShootSound;
	public AudioClip m_ReloadInSound;
	public AudioClip m_ReloadOutSound;

	private IEnumerator Start()
	{
		// The animation must hold a state named F_firing_soldier1 once this wait ends.
		yield return new WaitForSeconds(3.0f);
		
		// One event object is reused for every AddEvent call, with only its time and code changed
		// between calls.
		AnimationEvent shootSoundEvent = new AnimationEvent();
		shootSoundEvent.functionName = "PlaySound";
		shootSoundEvent.intParameter = 0;
		shootSoundEvent.time = 0.08f;
		animation["F_firing_soldier1"].clip.AddEvent(shootSoundEvent);
		
		shootSoundEvent.intParameter = 0;
		shootSoundEvent.time = 0.18f;
		animation["F_firing_soldier1"].clip.AddEvent(shootSoundEvent);
	
		shootSoundEvent.intParameter = 0;
		shootSoundEvent.time = 1.09f;
		animation["F_firing_soldier1"].clip.AddEvent(shootSoundEvent);
		
		shootSoundEvent.intParameter = 0;
		shootSoundEvent.time = 1.8f;
		animation["F_firing_soldier1"].clip.AddEvent(shootSoundEvent);
		
		shootSoundEvent.intParameter = 0;
		shootSoundEvent.time = 2.15f;
		animation["F_firing_soldier1"].clip.AddEvent(shootSoundEvent);
		
		shootSoundEvent.intParameter = 0;
		shootSoundEvent.time = 3.01f;
		animation["F_firing_soldier1"].clip.AddEvent(shootSoundEvent);
		
		shootSoundEvent.intParameter = 0;
		shootSoundEvent.time = 8.22f;
		animation["F_firing_soldier1"].clip.AddEvent(shootSoundEvent);
		
		shootSoundEvent.intParameter = 0;
		shootSoundEvent.time = 9.1f;
		animation["F_firing_soldier1"].clip.AddEvent(shootSoundEvent);
		
		shootSoundEvent.intParameter = 0;
		shootSoundEvent.time = 9.28f;
		animation["F_firing_soldier1"].clip.AddEvent(shootSoundEvent);
	
		shootSoundEvent.intParameter = 0;
		shootSoundEvent.time = 10.13f;
		animation["F_firing_soldier1"].clip.AddEvent(shootSoundEvent);
		
		shootSoundEvent.intParameter = 0;
		shootSoundEvent.time = 10.32f;
		animation["F_firing_soldier1"].clip.AddEvent(shootSoundEvent);
		
		// The reload codes sit at 5 s and 7 s, in the gap between the shots at 3.01 s and 8.22 s,
		// so reload-out plays before reload-in.
		shootSoundEvent.intParameter = 1;
		shootSoundEvent.time = 5.0f;
		animation["F_firing_soldier1"].clip.AddEvent(shootSoundEvent);
		
		shootSoundEvent.intParameter = 2;
		shootSoundEvent.time = 7.0f;
		animation["F_firing_soldier1"].clip.AddEvent(shootSoundEvent);
	}
	  
	void PlaySound(AnimationEvent animEvent) 
	{
		if( !CGameSounds.AreSoundsEnabled() )
		{
			return;
		}
		// Plays nothing outside the tutorial or from stage 2 onward.
		if (!CTutorial.IsActive() || CTutorial.GetCurrTutorialStage() > 1)
		{
			return;	
		}
		
		
		// Any code other than 0, 1 or 2 plays nothing.
		if (animEvent.intParameter == 0)
		{
			CSingleShotAudio.Play(new Vector3(9.7f,-0.89f,10.98f), m_ShootSound, 0.1f);
		}
		else if (animEvent.intParameter == 1)
		{
			CSingleShotAudio.Play(new Vector3(9.7f,-0.89f,10.98f), m_ReloadOutSound, 0.5f);
		}
		else if (animEvent.intParameter == 2)
		{
			CSingleShotAudio.Play(new Vector3(9.7f,-0.89f,10.98f), m_ReloadInSound, 0.5f);
		}
	}
}
