using UnityEngine;

/// <summary>
/// Plays a character's animation clips (Idle, Walk, Cover, Incapacitated, Death, ShootJerk) and
/// the muzzle flash of a shot, taken in turn from the level's "_WeaponFlashes" pool.
/// </summary>
public class CCharAnimation : MonoBehaviour
{
	private const float c_FlashTime = 0.1f;

	private static CWeaponFlash[] s_Flashes = null;
	private static int s_NextFlash = 0;

	public static void ResetStaticVars()
	{
		s_Flashes = null;
		s_NextFlash = 0;
	}

	public void PlayAnim(string clip)
	{
		if (animation)
			animation.Play(clip);
	}

	/// <summary>
	/// The recoil of one shot, with a muzzle flash at the nozzle.
	/// </summary>
	public void ShowShootJerk()
	{
		if (animation)
			animation.Play("ShootJerk");

		if (s_Flashes == null)
		{
			GameObject pool = GameObject.Find("_WeaponFlashes");
			s_Flashes = pool ? pool.GetComponentsInChildren<CWeaponFlash>() : new CWeaponFlash[0];
		}
		if (s_Flashes.Length == 0)
			return;

		CWeaponFlash flash = s_Flashes[s_NextFlash++ % s_Flashes.Length];
		flash.transform.position = GetComponent<CCharWeaponManager>().GetWeaponNozzlePos();
		flash.transform.rotation = transform.rotation;
		flash.Show(c_FlashTime);
	}
}
