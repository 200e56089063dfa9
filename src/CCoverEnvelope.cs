using UnityEngine;

/// <summary>
/// A place in cover by a wall or crate. Its children named "Pos..." are the positions characters
/// occupy (the envelope's own position when it has none); it faces from its occupants towards the
/// cover. Full cover hides a crouching occupant, otherwise the cover is half.
/// </summary>
public class CCoverEnvelope : MonoBehaviour
{
	public bool m_FullCover = true;

	private Transform[] m_Positions;
	private CCharacter[] m_Occupants;

	void Awake()
	{
		System.Collections.Generic.List<Transform> positions = new System.Collections.Generic.List<Transform>();
		foreach (Transform child in transform)
			if (child.name.StartsWith("Pos"))
				positions.Add(child);
		if (positions.Count == 0)
			positions.Add(transform);
		m_Positions = positions.ToArray();
		m_Occupants = new CCharacter[m_Positions.Length];
	}

	public Vector3 GetPositionByOccupyIndex(int idx)
	{
		return m_Positions[idx].position;
	}

	public void OccupyByCharacter(CCharacter ch, int idx)
	{
		Release(ch);
		m_Occupants[idx] = ch;
	}

	public void Release(CCharacter ch)
	{
		for (int i = 0; i < m_Occupants.Length; i++)
			if (m_Occupants[i] == ch)
				m_Occupants[i] = null;
	}

	public bool IsOccupied()
	{
		foreach (CCharacter ch in m_Occupants)
			if (ch)
				return true;
		return false;
	}

	/// <summary>
	/// The free position nearest to pos, -1 when all are taken.
	/// </summary>
	public int GetFreeIdxNearestTo(Vector3 pos)
	{
		int best = -1;
		for (int i = 0; i < m_Positions.Length; i++)
		{
			if (m_Occupants[i])
				continue;
			if (best == -1 || Vector3.Distance(pos, m_Positions[i].position) < Vector3.Distance(pos, m_Positions[best].position))
				best = i;
		}
		return best;
	}
}
