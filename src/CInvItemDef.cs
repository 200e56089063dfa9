using UnityEngine;

/// <summary>
/// An inventory item kind: the name inventories store it under (grenades and mines use their
/// type's name, e.g. FRAG_GRENADE) and the sprite of the action that uses it.
/// </summary>
public class CInvItemDef : MonoBehaviour
{
	public string m_ItemName = string.Empty;
	public string m_ActionBitmapName = string.Empty;

	/// <summary>
	/// The action sprite of an item by name: its definition's in the scene, else "Action_" + name.
	/// </summary>
	public static string GetActionBitmapName(string itemName)
	{
		CInvItemDef[] defs = FindObjectsOfType(typeof(CInvItemDef)) as CInvItemDef[];
		foreach (CInvItemDef def in defs)
		{
			if (def.m_ItemName == itemName && !string.IsNullOrEmpty(def.m_ActionBitmapName))
				return def.m_ActionBitmapName;
		}
		return "Action_" + itemName;
	}
}
