/*
 * Plays the flash particle system for a given number of seconds and then stops it. Show cancels
 * any running timer first, so a new shot restarts the full duration instead of being cut short.
 */
using UnityEngine;
using System.Collections;

// this stuff fades out the weapon flash quickly.
public class CWeaponFlash : MonoBehaviour
{
    private ParticleSystem m_ParticleSystem;

	// Use this for initialization
	void Start ()
    {
        m_ParticleSystem = GetComponent<ParticleSystem>();
	}

    public void Show(float time)
    {
        StopAllCoroutines();
        StartCoroutine(ShowCor(time));
    }

    IEnumerator ShowCor(float time)
    {
        m_ParticleSystem.Play();
        m_ParticleSystem.enableEmission = true;
        yield return new WaitForSeconds(time);
        m_ParticleSystem.enableEmission = false;
        m_ParticleSystem.Stop();
    }
    
    string GetParentName()
    {
        GameObject par_go = gameObject;

        while (true)
        {
            // Walks upward until an ancestor has a CCharacter; the loop has no other exit, so such
            // an ancestor must exist.
            par_go = par_go.transform.parent.gameObject;
            if (par_go.GetComponent<CCharacter>() != null)
            {
                return par_go.name;
            }
        }
    }
}
