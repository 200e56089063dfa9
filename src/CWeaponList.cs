/*
 * Maps weapon list entries to prefab resource paths and to weapon types, and picks a weapon entry
 * for a weapon group, choosing at random for the regular group.
 */
using UnityEngine;

public class CWeaponList
{
	public static string GetWeaponResPath(EWeaponList weapon)
	{
		// An entry without a case gets back only this folder prefix.
		string weap_path = "Prefabs/Weapons/";
		
		switch (weapon)
		{
			case EWeaponList.WEAP_COLT1911_PISTOL:
				weap_path += "Colt1911a1";
				break;
			case EWeaponList.WEAP_M4A1_CARBINE:
				weap_path += "M4A1_Carabine";
				break;
			case EWeaponList.WEAP_M1014_SHOTGUN:
				weap_path += "M1014_Shotgun";
				break;
			case EWeaponList.WEAP_M110_SNIPER:
				weap_path += "M110_Sniper";
				break;
            case EWeaponList.WEAP_M249_LIGHT_MACHGUN:
                weap_path += "M249_L_MGun";
                break;
            case EWeaponList.WEAP_RPK:
                weap_path += "RPK";
                break;
            case EWeaponList.WEAP_SVD:
                weap_path += "SVD";
                break;
            case EWeaponList.WEAP_AK74:
                weap_path += "AK74";
                break;
            case EWeaponList.WEAP_AKS74U:
                weap_path += "AKS74u";
                break;
            case EWeaponList.WEAP_AK107:
                weap_path += "AK107";
                break;
		}
		
		return weap_path;
	}
	
	public static EWeaponType GetWeaponTypeForListEntry(EWeaponList weapon)
	{
		switch (weapon)
		{
			case EWeaponList.WEAP_COLT1911_PISTOL:
				return EWeaponType.PISTOL;
			case EWeaponList.WEAP_M4A1_CARBINE:
            // Several entries share one type, so the entry cannot be recovered from the type.
            case EWeaponList.WEAP_AK74:
            case EWeaponList.WEAP_AKS74U:
            case EWeaponList.WEAP_AK107:
				return EWeaponType.ASSAULT_RIFLE;
			case EWeaponList.WEAP_M1014_SHOTGUN:
				return EWeaponType.SHOTGUN;
			case EWeaponList.WEAP_M110_SNIPER:
            case EWeaponList.WEAP_SVD:
				return EWeaponType.SNIPER_RIFLE;
            case EWeaponList.WEAP_M249_LIGHT_MACHGUN:
            case EWeaponList.WEAP_RPK:
                return EWeaponType.LIGHT_MACHINE_GUN;
		}
		// Any entry not listed above maps to NONE.
		return EWeaponType.NONE;
	}

    public static EWeaponList GetRandWeaponFromWeaponGroup(EWeaponGroup grp)
    {
        // The long-range group always gets the same single entry.
        if (grp == EWeaponGroup.TERRORIST_LONG_RANGE)
        {
            return EWeaponList.WEAP_SVD;
        }
        else if (grp == EWeaponGroup.TERRORIST_REGULAR)
        {
            // Ints from 0 to 9: values 0 to 3 pick one entry each, and 4 to 9 fall through to the
            // final return. The final entry is also returned by case 1, so it comes back 7 times
            // in 10.
            int rnd = Random.Range(0, 10);
            switch (rnd)
            {
                case 0:
                    return EWeaponList.WEAP_RPK;
                case 1:
                    return EWeaponList.WEAP_AK74;
                case 2:
                    return EWeaponList.WEAP_AKS74U;
                case 3:
                    return EWeaponList.WEAP_AK107;
            }
        }
        {
            // Groups other than the two above also end here.
            return EWeaponList.WEAP_AK74;
        }
    }
}
