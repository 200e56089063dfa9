/*
 * Opens a box by marking it looted, playing its lid animation, hiding its particle and paying
 * credits, while a static pass keeps one random box per numbered group active. Awake finds the lid
 * and particle children by name, and each of them is optional.
 */
using UnityEngine;
using System.Collections.Generic;

public class CLootBox : MonoBehaviour 
{
	private bool m_Looted;	

	/// <summary>
	/// Group index from 0 to 9 for InitLevelLootBoxes; the default -1, or any value outside that
	/// range, keeps the box out of the random pick.
	/// </summary>
	public int m_BelongsToAltGroup = -1;	
	
    private GameObject m_Lid;	
	private GameObject m_Particle;

	#region MonoBehaviour implementation
	void Awake()
	{
         
        Transform lid = transform.Find("ammoboxCover");
        if (lid)
        {
            m_Lid = lid.gameObject;
        }		
		
		Transform particle = transform.Find("AmmoBox_Particle");
        if (particle)
        {
			m_Particle = particle.gameObject;
        }	
		
		if (!gameObject.GetComponent<CCharInteractionIcons>())
		{
			return;
		}

    }

    #endregion
	
    public int LootBox()
    {
        if (m_Lid)
        {
            m_Lid.animation.Play("BoxOpen");
        }
        if (m_Particle)
        {
            m_Particle.SetActive(false);
        }
		
		m_Looted = true;

		// Opening a box completes the objective and advances a step only in the tutorial scene
		// while the tutorial is running.
		if (Application.loadedLevelName.Contains("Scene_0_0") && CTutorial.IsActive())
		{
			CGameEvents.ProcessGameEvents(EGameEvent.OBJECTIVE_COMPLETED, "Obj_OpenBox");
			CTutorial.NextTutorialStep();
		}
		
		CCredits.Add(CCredits.GetLootBoxCreditsVal());
		return CCredits.GetLootBoxCreditsVal();
    }
	
    public bool GetLooted()
    {
        return m_Looted;
    }
	
	public void SetLooted(bool isLooted)
	{
		m_Looted = isLooted;
	}
	
	#region statics
	public static void InitLevelLootBoxes()
	{
		for (int a = 0; a < 10; ++a)
		{
			InitOneLootBoxFromGroup(a);
		}
	}
	
    private static void InitOneLootBoxFromGroup(int groupIdx)
    {
		List<CLootBox> lootBoxesOfGroup = new List<CLootBox>();
		CLootBox[] lootBoxes = (CLootBox[]) FindObjectsOfType(typeof(CLootBox));
		foreach (CLootBox lootbox in lootBoxes)
		{
			if (lootbox.m_BelongsToAltGroup == groupIdx)
			{
				lootBoxesOfGroup.Add(lootbox);
				// Every box of the group is hidden first, then exactly one is shown again, chosen
				// with equal odds, e.g. one of three boxes.
				lootbox.gameObject.SetActive(false);
			}
		}
		
		if (lootBoxesOfGroup.Count > 0)
		{
			CLootBox allowedLootbox = lootBoxesOfGroup[Random.Range(0, lootBoxesOfGroup.Count)];
			allowedLootbox.gameObject.SetActive(true);
		}
    }

  	#endregion
}
