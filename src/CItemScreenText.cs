using UnityEngine;

// Creates a label at an item's position in screen space
public class CItemScreenText : MonoBehaviour, IOnDemandUpdate 
{
    // Text color
    public Color m_LabelColor;

    // Cached values
    private Transform m_Transform = null;
    private UILabel m_Label = null;
    private GameObject m_LabelGO = null;
    private Transform m_LabelGOTransform = null;
	
	// Adjust size of the text label
	public float m_LabelScaleAdjust = 1.0f;

    #region Unity methods

    private void Awake()
    {
        // Cached once so each update skips the property lookup.
        m_Transform = gameObject.transform;
    }

    // Use this for initialization
    private void Start()
    {
        Init();
    }

    private void OnDisable()
    {
        Remove();
    }

    private void OnDestroy()
    {
        Remove();
    }

    #endregion

    #region Private methods

    private void Init()
    {
        // Create the label from the prefab
        m_LabelGO = Instantiate(Resources.Load("Prefabs/GUI/GUIItemScreenText")) as GameObject;
        m_LabelGO.name = "ItemScreenText_" + gameObject.name;
        m_LabelGOTransform = m_LabelGO.transform;
        m_Label = m_LabelGO.GetComponent<UILabel>();
        this.SetText(string.Empty);

        // Show and set the color
        m_Label.enabled = true;
        m_Label.color = m_LabelColor;
        // The label lives under the GUI anchor, not the item, so it must be destroyed separately.
        m_LabelGOTransform.parent = GameObject.Find("_GUIFloatNames/GUIFNamesCamera/Anchor").transform;


        // Register for updates
        CCameraManager.AddUpdateAfter(this);
    }

    // Sets the text
    public void SetText(string text)
    {
        m_Label.text = text;
    }

    public void UpdateOnDemand()
    {
        // Hide outside the expansion zones
        if ((!Application.loadedLevelName.Contains("Scene_0_0")) ||
            (CTransLevelData.GetLevelMode() != CTransLevelData.ELevelMode.EXP_ZONES))
        {
            m_Label.enabled = false;            
            // Disabling this component fires OnDisable, which calls Remove and destroys both the
            // label and this item.
            this.enabled = false;
            return;
        }

        // Reposition it based on the item
        Vector3 pos = m_Transform.position;
        Vector3 screenPos = CCameraManager.GetStrategyCamera().GetCameraComponent().WorldToScreenPoint(pos);
        // Moves the label to the negative Y range below its parent anchor, so a point at the
        // screen's bottom edge lands at minus the screen height.
        screenPos.y = -Screen.height + screenPos.y; 
        m_LabelGOTransform.localPosition = new Vector3(screenPos.x, screenPos.y, screenPos.z);
    }

    #endregion
	
	// Adjusts the scale of the label
	public void AddjustScaleAndPos(float scale)
	{
		// Returns early before Init has run or after Remove has cleared the transform.
		if(m_LabelGOTransform == null)
		{
			return;	
		}
		
        // At this point cam positions should be good
		scale *= (CTools.GetPopButtonSizeFactor() * 20.0f) * m_LabelScaleAdjust;
        m_LabelGOTransform.localScale = new Vector3(scale, scale, scale);	
	}
	
    // Removes the label and this object
    public void Remove()
    {
        // Deregister updates
        CCameraManager.RemoveUpdateAfter(this);
        
        // Remove runs from both OnDisable and OnDestroy, so it must tolerate a second call after
        // the label is already gone.
        if (m_LabelGO)
        {
            Destroy(m_LabelGO);
        }

        m_LabelGO = null;
        m_LabelGOTransform = null;

        // Also destroys the item itself, so disabling the component takes the whole object with
        // it.
        if (gameObject)
        {
            Destroy(gameObject);
        }
    }
}
