/*
 * Shows a floating cover indicator at a world position on the strategy view. ShowCoverInfo tints
 * the background by cover quality. On the first call after being hidden, it also activates the
 * panel and registers this instance with CCameraManager for on-demand updates, and HideCoverInfo
 * undoes both. While registered, UpdateOnDemand projects the stored world position through the
 * strategy camera, then places and scales the panel. All static entry points go through
 * s_Instance, which Awake sets and ResetStaticVars clears.
 */
using UnityEngine;
using ExitGames.Client.Photon;

public class CGUICoverInfo : MonoBehaviour, IOnDemandUpdate
{
	public UILabel                 m_CoverInfoText;
	public UISprite                m_Bcg;
	public Camera                  m_Camera;

	// Private runtime vars
	private CCharacter             m_LastCharacter;
	private Vector3                m_Pos;
	private Color                  m_ColorShieldBad	= new Color(1.0f, 0.5f, 0.5f, 0.85f);
	private Color                  m_ColorShieldOK		= new Color(1.0f, 1.0f, 0.5f, 0.85f);
	private Color                  m_ColorShieldGood	= new Color(0.5f, 1.0f, 0.5f, 0.85f);
	private Color                  m_ColorTextActive	= new Color(1.0f, 1.0f, 1.0f, 0.8f);
	private Color                  m_ColorTextNonactive = new Color(1.0f, 1.0f, 1.0f, 0.3f);
	private Transform              m_Transform;
	/// <summary>
	/// Every static method dereferences this, so they need Awake to have run and no reset since.
	/// </summary>
	private static CGUICoverInfo   s_Instance;
	private GameObject			   m_Panel;
	private bool				   m_CoverInforActive;


	private void Awake()
	{
		m_Panel = gameObject;
		m_Panel.SetActive(false);
		s_Instance = this;
		m_Transform = transform;
	}


    public static void ResetStaticVars()
    {
        s_Instance = null;
    }
	// -------------------------------------------------------------------------------------
	// SPublic interface
	// -------------------------------------------------------------------------------------
	public static void ShowCoverInfo(
		float				cover_quality,
		int					threat_count,
		Vector3				pos)
	{
		// The flag limits registration to once per visible period, and repeated calls while the
		// panel is shown only update the position and colours.
		if (!s_Instance.m_CoverInforActive)
		{
			s_Instance.m_CoverInforActive = true;
			CCameraManager.AddUpdateAfter(s_Instance);
			s_Instance.m_Camera.enabled = false;
			s_Instance.m_Camera.enabled = true;
			s_Instance.m_Panel.SetActive(true);
		}

		s_Instance.m_Pos            = pos;

		s_Instance.m_CoverInfoText.color = s_Instance.m_ColorTextActive;

		// Cover quality
		if (cover_quality == 1.0f)
		{
			s_Instance.m_Bcg.color = s_Instance.m_ColorShieldGood;
			s_Instance.m_CoverInfoText.color = s_Instance.m_ColorTextNonactive;
		}
		else if (cover_quality == 0.5f)
		{
			s_Instance.m_Bcg.color = s_Instance.m_ColorShieldOK;
		}
		else
		{
			s_Instance.m_Bcg.color = s_Instance.m_ColorShieldBad;
		}
		s_Instance.m_CoverInfoText.enabled = false;
	}

	// -------------------------------------------------------------------------------------

	public static void HideCoverInfo()
	{
		if (!s_Instance.m_CoverInforActive)
			return;

		s_Instance.m_CoverInforActive = false;
		s_Instance.m_Panel.SetActive(false);
		CCameraManager.RemoveUpdateAfter(s_Instance);

	}

	// -------------------------------------------------------------------------------------
	// IOnDemandUpdate implementation
	// -------------------------------------------------------------------------------------
	public void                     UpdateOnDemand()
	{
		CCameraStrategy             strategyCam = CCameraManager.GetStrategyCamera();
		Vector3                     vScreenPos = Vector3.zero;
		Vector3                     vSymbolPos = m_Pos;



        vScreenPos     = strategyCam.GetCameraComponent().WorldToScreenPoint(vSymbolPos);

        // Shifts y so the top of the screen is zero and points below it are negative. With a
        // 1080-pixel screen, a projected y of 900 becomes -180.
        vScreenPos.y             = -Screen.height + vScreenPos.y;

        // Combines the distance-based HUD scale with the button size factor, then shrinks by 0.7.
        // Factors of 1.2 and 1.0 give a uniform scale of 0.84.
        float                       scaleFactor = CGUIHUD.GetFloatingHUDScaleFactor(m_Pos) * CTools.GetPopButtonSizeFactor() * 0.7f;
        m_Transform.localScale   = new Vector3(scaleFactor, scaleFactor, scaleFactor);

		m_Transform.localPosition = new Vector3(vScreenPos.x,  vScreenPos.y , vScreenPos.z);
	}

}
