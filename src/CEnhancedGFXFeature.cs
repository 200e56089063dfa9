/*
 * Switches scene objects between a simple and an enhanced graphics version. Each instance records
 * whether it started active, then stays active only if flagged simple, and joins a static list.
 * RefreshObjects reads the enhanced-mode setting and affects only objects that started active:
 * simple ones are shown when the mode is off, enhanced ones when it is on.
 */
using UnityEngine;
using System.Collections.Generic;

public class CEnhancedGFXFeature : MonoBehaviour
{
	public bool m_IsSimpleGFXFeature = false;
	
	private static List<CEnhancedGFXFeature> s_Objects = new List<CEnhancedGFXFeature>();
	private bool m_InitialState;
	
	void Awake()
	{
		// Read before the SetActive call below, because that call changes activeInHierarchy.
		m_InitialState = gameObject.activeInHierarchy;
		gameObject.SetActive(m_IsSimpleGFXFeature);
		s_Objects.Add(this);
		
		if (Application.isEditor)
		{
			CEnhancedGFXFeature[] list = gameObject.GetComponents<CEnhancedGFXFeature>();
			if (list.Length > 1)
			{
				Debug.LogError("More than one component of type : CEnhancedGFXFeature " + gameObject.name);
			}
		}
	}
	
	void OnDestroy()
	{
		s_Objects.Remove(this);
	}
	
	public static void ClearList()
	{
		s_Objects.Clear();
	}
	
	public static void RefreshObjects()
	{
		bool val = CLevelInit.IsEnhGFXModeEnabled();
		
		foreach (CEnhancedGFXFeature item in s_Objects)
		{
			if (item.m_InitialState == true)
			{
				if (item.m_IsSimpleGFXFeature)
				{
					item.gameObject.SetActive(!val);
				}
				else
				{
					item.gameObject.SetActive(val);
					
					// A deactivated enhanced object is also dropped from the map camera's hidden
					// list.
					if (!val && CCameraManager.s_ObjectsHiddenFromMapCam.Contains(item.gameObject))
					{
						CCameraManager.s_ObjectsHiddenFromMapCam.Remove(item.gameObject);
					}
					
				}
			}
		}
	}
}
