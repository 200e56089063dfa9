// Stand-in for the Unity engine's Renderer, MeshRenderer and SkinnedMeshRenderer: nothing is drawn; enabled and the material are kept.
namespace UnityEngine
{
	public class Renderer : Component
	{
		bool m_Enabled = true;
		Material m_Material;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

		// the first access makes this renderer its own copy of the default material, named as the engine names copies
		public Material material
		{
			get
			{
				if (ReferenceEquals(m_Material, null))
				{
					m_Material = new Material(Shader.Find("Diffuse"));
					m_Material.name = " (Instance)";
				}
				return m_Material;
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
	}
}
