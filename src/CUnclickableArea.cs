using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A box in the level (m_Size around this object's position, axis aligned) where a character
/// cannot be sent: the destination ghost marks a spot inside any enabled area as inaccessible.
/// </summary>
public class CUnclickableArea : MonoBehaviour
{
	public Vector3 m_Size = Vector3.one;

	static List<CUnclickableArea> s_Areas = new List<CUnclickableArea>();

	public static void ResetStaticVars()
	{
		s_Areas.Clear();
	}

	void OnEnable()
	{
		s_Areas.Add(this);
	}

	void OnDisable()
	{
		s_Areas.Remove(this);
	}

	public static bool IsInArea(Vector3 pos)
	{
		foreach (CUnclickableArea area in s_Areas)
		{
			Vector3 d = pos - area.transform.position;
			if (Mathf.Abs(d.x) <= area.m_Size.x * 0.5f && Mathf.Abs(d.y) <= area.m_Size.y * 0.5f && Mathf.Abs(d.z) <= area.m_Size.z * 0.5f)
				return true;
		}
		return false;
	}
}
