using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The weapons the armory offers the operators: those of the operators' side whose prefab the
/// game holds.
/// </summary>
public class CArmory
{
    static readonly EWeaponList[] s_OperatorWeapons =
    {
        EWeaponList.WEAP_COLT1911_PISTOL,
        EWeaponList.WEAP_M4A1_CARBINE,
        EWeaponList.WEAP_M1014_SHOTGUN,
        EWeaponList.WEAP_M110_SNIPER,
        EWeaponList.WEAP_M249_LIGHT_MACHGUN,
    };

    static List<EWeaponList> s_ArmoryItems = new List<EWeaponList>();

    public static void ClearList()
    {
        s_ArmoryItems.Clear();
    }

    public static void InitArmoryItemList()
    {
        s_ArmoryItems.Clear();
        foreach (EWeaponList weapon in s_OperatorWeapons)
        {
            if (Resources.Load(CWeaponList.GetWeaponResPath(weapon)) != null)
                s_ArmoryItems.Add(weapon);
        }
    }
}
