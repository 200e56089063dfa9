/*
 * Each frame casts a ray from the weapon nozzle of the character at a fixed scene path toward this
 * object, and logs a miss with the frame number and both endpoints if no hit within 50 units is
 * this object.
 */
using UnityEngine;

public class AttachmentRaycast : MonoBehaviour
{
	void Update ()
	{		
		Vector3 targetPoint = gameObject.transform.position;

		Vector3 shotPoint = GameObject.Find("_Characters/Terrorist1").gameObject.GetComponent<CCharWeaponManager>().GetWeaponNozzlePos();

		bool hitTarget = false;

		Vector3 dir_t = (targetPoint - shotPoint);		

		Debug.Log("AAAA 65456");
		Debug.DrawRay (shotPoint, dir_t*10f);		


		RaycastHit[] hits = Physics.RaycastAll (shotPoint, dir_t, 50);

		for (int a = 0; a < hits.Length; a++)
		{
			if (hits[a].collider.gameObject == this.gameObject)
			{
				hitTarget = true;
			}
		}

		if (hitTarget)
		{

		}
		else
{
	    	Debug.Log("miss "+Time.frameCount+" from "+shotPoint+" to "+targetPoint);
}

	}
}
