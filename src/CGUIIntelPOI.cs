using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One point-of-interest label on the datapad map (the GUIPOIEntry prefab), kept over its world
/// position through the map camera while it is inited.
/// </summary>
public class CGUIIntelPOI : MonoBehaviour, IOnDemandUpdate
{
	public UILabel m_Label;

	private static List<CGUIIntelPOI> s_POIs = new List<CGUIIntelPOI>();

	private string m_Text = string.Empty;
	private Vector3 m_WorldPos;

	private void Awake()
	{
		s_POIs.Add(this);
	}

	private void OnDestroy()
	{
		s_POIs.Remove(this);
	}

	public static void ResetStaticVars()
	{
		s_POIs.Clear();
	}

	public void Set(string text, Vector3 world_pos)
	{
		m_Text = text;
		m_WorldPos = world_pos;
		m_Label.text = text;
	}

	public void Init()
	{
		m_Label.enabled = true;
		CCameraManager.AddUpdateAfter(this);
		UpdateOnDemand();
	}

	public void Disable()
	{
		m_Label.enabled = false;
		CCameraManager.RemoveUpdateAfter(this);
	}

	public void UpdateOnDemand()
	{
		// The parent anchor is the map GUI's top-left corner, so screen y is taken below it.
		transform.localPosition = CTools.WorldToAnchorPos(CCameraMap.GetCamera(), m_WorldPos);
	}

	/// <summary>
	/// Relabels every entry in the current language, e.g. after the language was changed.
	/// </summary>
	public static void RefreshAllLabels()
	{
		foreach (CGUIIntelPOI poi in s_POIs)
		{
			poi.m_Text = CText.RefreshString(poi.m_Text);
			poi.m_Label.text = poi.m_Text;
		}
	}
}
