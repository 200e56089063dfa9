using UnityEngine;

/// <summary>
/// Five inventory slots, each an item name and a count. Slot 0 holds the character's own kit;
/// the HUD shows slots 1 to 4.
/// </summary>
public class CCharInventory : MonoBehaviour
{
	public const int c_SlotsCount = 5;

	public string[] m_ItemNames = new string[c_SlotsCount];
	public int[] m_ItemCounts = new int[c_SlotsCount];

	public void ForceStoreItem(int slot, string itemName, int count)
	{
		m_ItemNames[slot] = itemName;
		m_ItemCounts[slot] = count;
	}

	public string GetItemName(int slot)
	{
		return m_ItemCounts[slot] > 0 ? m_ItemNames[slot] : string.Empty;
	}

	public int GetItemCount(int slot)
	{
		return m_ItemCounts[slot];
	}

	public int GetItemCount(CInvItemDef def)
	{
		return GetItemCount(def.m_ItemName);
	}

	public int GetItemCount(string itemName)
	{
		int count = 0;
		for (int i = 0; i < c_SlotsCount; i++)
			if (m_ItemNames[i] == itemName)
				count += m_ItemCounts[i];
		return count;
	}

	/// <summary>
	/// The number of slots holding something.
	/// </summary>
	public int GetTotalItemsInInv()
	{
		int count = 0;
		for (int i = 0; i < c_SlotsCount; i++)
			if (m_ItemCounts[i] > 0)
				count++;
		return count;
	}

	public string GetItemActionBitmapName(int slot)
	{
		return CInvItemDef.GetActionBitmapName(m_ItemNames[slot]);
	}

	/// <summary>
	/// Takes one item of that name; false when there is none.
	/// </summary>
	public bool TakeItem(string itemName)
	{
		for (int i = 0; i < c_SlotsCount; i++)
		{
			if (m_ItemNames[i] == itemName && m_ItemCounts[i] > 0)
			{
				m_ItemCounts[i]--;
				return true;
			}
		}
		return false;
	}
}
