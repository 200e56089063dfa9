using UnityEngine;

/// <summary>
/// Rebuilds an existing character: its look, its weapon and, when asked, its body hit zones.
/// </summary>
public class CCharacterCreator
{
	public static GameObject RefreshExistingChar(GameObject charGO, bool createBodyParts)
	{
		CCharVisAdjust visAdjust = charGO.GetComponent<CCharVisAdjust>();
		if (visAdjust)
			charGO = visAdjust.RefreshCharacterVisual();
		if (createBodyParts)
			CBodyPartsCreator.Create(charGO);
		charGO.GetComponent<CCharWeaponManager>().EquipStoredWeapon();
		return charGO;
	}
}
