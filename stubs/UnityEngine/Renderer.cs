// Stand-in for the Unity engine's Renderer, MeshRenderer and SkinnedMeshRenderer: nothing is drawn; enabled and the materials are kept.
namespace UnityEngine
{
	public class Renderer : Component
	{
		bool m_Enabled = true;
		Material[] m_Materials = new Material[0];
		bool m_OwnMaterials;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

		public Material sharedMaterial
		{
			get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
			set { sharedMaterials = new Material[] { value }; }
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])m_Materials.Clone(); }
			set { m_Materials = (Material[])value.Clone(); m_OwnMaterials = false; }
		}

		// the first access makes this renderer its own copies of the shared materials
		public Material[] materials
		{
			get
			{
				if (!m_OwnMaterials)
				{
					if (m_Materials.Length == 0)
						m_Materials = new Material[] { new Material(Shader.Find("Diffuse")) };
					for (int i = 0; i < m_Materials.Length; i++)
						if (m_Materials[i] != null)
						{
							Material copy = new Material(m_Materials[i]);
							copy.name = m_Materials[i].name + " (Instance)";
							m_Materials[i] = copy;
						}
					m_OwnMaterials = true;
				}
				return (Material[])m_Materials.Clone();
			}
			set { m_Materials = (Material[])value.Clone(); m_OwnMaterials = true; }
		}

		public Material material
		{
			get { return materials[0]; }
			set { materials = new Material[] { value }; }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
	}
}
