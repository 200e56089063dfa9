using UnityEngine;

/// <summary>
/// A hit zone on a character's skeleton (see CBodyPartsCreator), named after the body part.
/// </summary>
public class CBodyPartCollider : MonoBehaviour
{
	public string m_BodyPartName;
}
