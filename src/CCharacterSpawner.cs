using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Spawns the characters of a named spawn group (CCharacter.m_SpawnGroupName) after a number of
/// turns; each group is ordered once.
/// </summary>
public class CCharacterSpawner
{
	private static List<string> s_OrderedGroups = new List<string>();

	public static void ClearList()
	{
		s_OrderedGroups.Clear();
	}

	/// <summary>
	/// 0 turns spawns the group at once; otherwise its characters count down at each turn start.
	/// </summary>
	public static void SpawnCharGroup(string groupName, int turns)
	{
		if (s_OrderedGroups.Contains(groupName))
			return;
		s_OrderedGroups.Add(groupName);

		foreach (CCharacter ch in CCharacterManager.AllChars())
		{
			if (ch.m_SpawnGroupName == groupName && ch.IsWaitingToSpawn())
				ch.SetTurnsToSpawn(turns);
		}
	}
}
