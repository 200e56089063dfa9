using UnityEngine;

/// <summary>
/// Gameplay layers of a collider's object, as bits of m_Layers (body parts always have
/// PL_BODY_PART): what grenades bounce off, what buildings turn transparent, what is a body part.
/// </summary>
public class CPhysicalLayers : MonoBehaviour
{
	public enum EPhysicalLayers
	{
		PL_BODY_PART,
		PL_GRENADE_OBSTACLE,
		PL_TRANSPARENT_BUILDING,
	}

	public uint m_Layers = 0;
	public bool m_BodyPart = false;

	public static uint LayerToUInt(EPhysicalLayers layer)
	{
		return 1u << (int)layer;
	}

	/// <summary>
	/// Whether the object has any of the layers in mask.
	/// </summary>
	public bool TestLayers(uint mask)
	{
		uint layers = m_Layers;
		if (m_BodyPart)
			layers |= LayerToUInt(EPhysicalLayers.PL_BODY_PART);
		return (layers & mask) != 0;
	}
}
