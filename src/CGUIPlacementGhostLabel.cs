/*
 * Keeps one ghost label as a static instance, hidden at start, that other code shows, hides and
 * rescales.
 */
using UnityEngine;

public class CGUIPlacementGhostLabel : MonoBehaviour
{
	#region PUBLIC

	private static CGUIPlacementGhostLabel s_Instance;

	private UILabel m_Label;
	private Transform m_Transform;

	private float m_InitScale;

	/// <summary>
	/// s_Instance is set in Start rather than Awake, so static calls made before this Start runs
	/// find it null.
	/// </summary>
	private void Start()
	{
		s_Instance = this;

		m_InitScale = transform.localScale.x;

		m_Transform = transform;
		m_Label =gameObject.GetComponent<UILabel>();

		m_Label.enabled = false;
	}

	public static void ResetStaticVars()
	{
		s_Instance = null;
	}

	public static Transform GetPlacementGhostLblTransform()
	{
		return s_Instance.m_Transform;
	}

	public static UILabel GetPlacementGHostLbl()
	{
		return s_Instance.m_Label;
	}

	public static void EnablePlacementGhostLabel(bool enable)
	{
		s_Instance.m_Label.enabled = enable;
	}

	/// <summary>
	/// Scales uniformly from the initial x scale: an initial scale of 1, a scale of 2 and a size
	/// factor of 1.5 give 3; the position is left unchanged.
	/// </summary>
	public static void AddjustScaleAndPos(float scale)
	{
		scale = s_Instance.m_InitScale * scale * CTools.GetPopButtonSizeFactor();

		s_Instance.gameObject.transform.localScale = new Vector3(scale, scale, scale);
	}
	#endregion
}
