using UnityEngine;

/// <summary>
/// A character's look: the body variant and head cover (children named "Var_..." and "Head_...",
/// only the chosen one active) and the texture variant loaded from Textures/Characters/.
/// </summary>
public class CCharVisAdjust : MonoBehaviour
{
	public string m_CharVariant = string.Empty;
	public string m_HeadCover = string.Empty;
	public string m_TextureVariant = string.Empty;

	public void SetCharVariant(string variant)
	{
		m_CharVariant = variant;
	}

	public void SetHeadCover(string headCover)
	{
		m_HeadCover = headCover;
	}

	public void SetTextureVariant(string textureVariant)
	{
		m_TextureVariant = textureVariant;
	}

	/// <summary>
	/// Applies the look; returns the character's object.
	/// </summary>
	public GameObject RefreshCharacterVisual()
	{
		Texture texture = string.IsNullOrEmpty(m_TextureVariant) ? null : Resources.Load("Textures/Characters/" + m_TextureVariant) as Texture;

		foreach (Transform child in transform)
		{
			if (child.name.StartsWith("Var_") && !string.IsNullOrEmpty(m_CharVariant))
			{
				child.gameObject.SetActive(child.name == "Var_" + m_CharVariant);
				if (texture && child.gameObject.renderer)
					child.gameObject.renderer.material.mainTexture = texture;
			}
			else if (child.name.StartsWith("Head_") && !string.IsNullOrEmpty(m_HeadCover))
			{
				child.gameObject.SetActive(child.name == "Head_" + m_HeadCover);
			}
		}
		return gameObject;
	}
}
