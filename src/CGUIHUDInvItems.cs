/*
 * Shows the active operator's inventory as up to four item icons on the HUD, as a scene singleton
 * reached through static methods. ShowOperatorInv hides everything and moves the panel under that
 * operator's slot. It then fills icons from the character's inventory and finally reactivates the
 * panel.
 */
using UnityEngine;

public class CGUIHUDInvItems : MonoBehaviour
{
    static CGUIHUDInvItems s_Instance;

    public UISprite[] m_ItemImages;
    public UILabel[] m_ItemCounts;

    // ---------------------------------
    // ---------------------------------

    void Awake()
    {
        s_Instance = this;

        HideAll();
    }

    // ---------------------------------

    public static void ResetStaticVars()
    {
        s_Instance = null;
    }

    // ---------------------------------

    public static void RefreshOperatorInv()
    {
        ShowOperatorInv(CCharacterManager.GetActiveCharIdx());
    }

    // ---------------------------------

    public static void Show(bool enable)
    {
        // Only toggles the panel; it does not refill the icons.
        if (s_Instance.gameObject)
            s_Instance.gameObject.SetActive(enable);
    }

    // ---------------------------------

    public static void ShowOperatorInv(int operatorIdx)
    {
        if (!s_Instance)
            return;

		// If the character is missing, the panel stays inactive, because the early return below
		// comes before reactivation.
		s_Instance.gameObject.SetActive(false);
        s_Instance.HideAll();

        // Set active char
        SetPosition(operatorIdx);

        // ---

        CCharacter ch = CCharacterManager.GetCharForIdx(operatorIdx);

		if (!ch)
			return;

        // Item ids start at 1 and only ids 1 to 4 are checked. The counter i counts filled slots
        // and advances only when an item is shown, so empty ids leave no gap. For example, counts
        // 0, 3, 1 for ids 1 to 3 with two items in total fill slot 0 with id 2 and slot 1 with id
        // 3, then stop.
        int itemIdx = 1;
        
		CCharInventory charInv = ch.GetInventoryComponent();
		int totalItems = charInv.GetTotalItemsInInv();

		// Display items
		for (int i = 0; itemIdx < 5 && i < totalItems; itemIdx++)
		{
			int itemCount = charInv.GetItemCount(itemIdx);

			if (itemCount <= 0)
				continue;

			// Images
			string spriteName = charInv.GetItemActionBitmapName(itemIdx);

			s_Instance.m_ItemImages[i].enabled = true;
			s_Instance.m_ItemImages[i].spriteName = spriteName;
			s_Instance.m_ItemImages[i].MakePixelPerfect();

			if (CGUIHUD.LargeGUINeeded())
				s_Instance.m_ItemImages[i].transform.localScale *= 2.2f;
			else
				s_Instance.m_ItemImages[i].transform.localScale *= 2f;

			TweenColor.Begin(s_Instance.m_ItemImages[i].gameObject, 0.3f, new Color(1, 1, 1, 0.5f));

			i++;
		}

        s_Instance.gameObject.SetActive(true);
    }

    // ---

    static void SetPosition(int operatorIdx)
    {
        // The parent is the slot named Char1 New for index 0, Char2 New for 1, and so on; if it
        // isn't found, the panel keeps its current parent and position. The y offset is 50, or 53
        // on large GUIs.
        int offset = 50;

        GameObject anchor = GameObject.Find(
              "_GUIHUD/GUICamera/Anchor/Panel HUD/Anchor BL/ActiveCharHUD/Char" + (operatorIdx + 1) + " New");

        if (!anchor)
        {
            return;
        }

        s_Instance.gameObject.transform.parent = anchor.transform;
        if (CGUIHUD.LargeGUINeeded())
            offset = 53;

        s_Instance.gameObject.transform.localPosition = new Vector3(0, offset, 0);
    }

    // ---

    void HideAll()
    {
        // Assumes both arrays hold at least four entries; counts are cleared here as well as
        // images.
        for (int i = 0; i < 4; i++)
        {
            m_ItemImages[i].enabled = false;
            m_ItemImages[i].color = Color.clear;
            m_ItemCounts[i].enabled = false;
            m_ItemCounts[i].color = Color.clear;
        }
    }

    // ---------------------------------
}
