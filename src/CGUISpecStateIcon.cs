using UnityEngine;

/// <summary>
/// Floating icon over a character showing its special state (overwatch, extra cover); hidden while
/// it has none or is dead. Sprite names are "SpecState_" plus the state.
/// </summary>
public class CGUISpecStateIcon : MonoBehaviour
{
	private const float c_HeightAboveChar = 2.6f;

	public CCharacter m_Char;
	public UISprite m_Icon;

	private float m_InitScale;

	private void Awake()
	{
		// The authored x scale is the base every later scale multiplies.
		m_InitScale = transform.localScale.x;
	}

	private void LateUpdate()
	{
		ESpecialStates state = m_Char.GetStateManagerComponent().GetCurrentSpecialState();

		m_Icon.enabled = state != ESpecialStates.NONE && m_Char.GetCurrState() != ECharStates.DEAD;
		if (!m_Icon.enabled)
			return;

		m_Icon.spriteName = "SpecState_" + state;

		transform.localPosition = CTools.WorldToAnchorPos(CCameraManager.GetStrategyCamera().GetCameraComponent(),
			m_Char.transform.position + Vector3.up * c_HeightAboveChar);
	}

	public void AddjustScaleAndPos(float scale)
	{
		CTools.SetPopScale(transform, m_InitScale, scale);
	}
}
