/*
 * Creates map point-of-interest entries for trigger zones and removes them again. CreatPOIs scans
 * every CTriggerZone in the scene and places an entry for each active one that asks for a POI and
 * whose conditions hold. It also shows or hides that trigger's map object to match. Created
 * entries are kept in a static list so that RemovePOIs can unregister and destroy them, and a
 * camera child stays disabled from Awake until EnableCamera turns it on.
 */
using UnityEngine;
using System.Collections.Generic;


public class CGUIPOITree : MonoBehaviour
{
	#region PUBLIC

	private static CGUIPOITree s_Instance;

	public GameObject m_ParentAnchor;

	private UnityEngine.Camera m_Camera;

	#endregion

	#region UNITY

	private static List<GameObject> s_EntriesCreated = new List<GameObject>();

	private void Awake()
	{
		s_Instance = this;
		m_Camera = transform.Find("Camera").gameObject.GetComponent<UnityEngine.Camera>();

		EnableCamera(false);
	}

	public static void ResetStaticVars()
	{
		s_Instance = null;
		s_EntriesCreated.Clear();
	}
	#endregion

	#region PUBLIC  

	public static void CreatPOIs()
	{
		CTriggerZone[] triggers = FindObjectsOfType(typeof(CTriggerZone)) as CTriggerZone[];

		foreach(CTriggerZone currTrigger in triggers)
		{
			bool conditionsTrue = true;
			if(currTrigger.m_CreatePOI && currTrigger.IsActive())
			{
				// Null or empty condition strings are skipped, so an empty list, or one holding
				// only blanks, counts as true.
				if(currTrigger.m_ActiveOnConditions.Length > 0)
				{
					foreach(string conStr in currTrigger.m_ActiveOnConditions)
					{
						if( !string.IsNullOrEmpty(conStr) && !CConditions.IsTrue(conStr))
						{
							conditionsTrue = false;
							break;
						}
					}
				}

				if(conditionsTrue)
				{
					Vector3 position;
					if(currTrigger.m_ParentObject != null)
					{
						position = currTrigger.m_ParentObject.transform.position;
					}
					else
					{
						position = currTrigger.transform.position;
					}

					// The text refreshed through CText is written back onto the trigger before the
					// entry is created.
					currTrigger.m_POIText = CText.RefreshString(currTrigger.m_POIText);
					CreatePOIEntry(currTrigger.m_POIText, position);

					currTrigger.EnableMapGO(true);
				}
				else
				{
					currTrigger.EnableMapGO(false);
				}
			}
		}
	}

	private static void CreatePOIEntry(string text, Vector3 world_pos)
	{
		GameObject newPOIEntry = Instantiate(Resources.Load("Prefabs/GUI/GUIPOIEntry")) as GameObject;
		// Names count up from the current list size, so the first entry is "POI Entry #0"; new
		// entries are appended to any already in the list.
		newPOIEntry.name = "POI Entry #" + s_EntriesCreated.Count;

		CGUIIntelPOI poiEntry = newPOIEntry.GetComponent<CGUIIntelPOI>();
		poiEntry.Set(text, world_pos);

		newPOIEntry.transform.parent = GameObject.Find("_GUIPOIs/Camera/AnchorTopLeft").transform;

		s_EntriesCreated.Add(newPOIEntry);
	}

	public static void EnableCamera(bool enable)
	{
		s_Instance.m_Camera.enabled = enable;
	}

	public static void RemovePOIs()
	{
		foreach(GameObject currEntry in s_EntriesCreated)
		{
			CCameraManager.RemoveUpdateAfter(currEntry.GetComponent<CGUIIntelPOI>());
			Destroy(currEntry);
		}

		s_EntriesCreated.Clear();
	}

	#endregion
}
