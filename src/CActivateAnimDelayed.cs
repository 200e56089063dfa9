using UnityEngine;
using System.Collections;

public class CActivateAnimDelayed : MonoBehaviour
{

    public float m_DelayTime;
    public string m_AnimName;

	IEnumerator Start ()
	{
		yield return new WaitForSeconds(m_DelayTime);
		// Plays the named clip once, after the set delay.
		animation.Play(m_AnimName);//just a script to anem the painting start anmating once
	}
}
