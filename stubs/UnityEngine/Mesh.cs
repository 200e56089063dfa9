// Stand-in for the Unity engine's Mesh and MeshFilter: normals kept as given, nothing is drawn.
namespace UnityEngine
{
	public class Mesh : Object
	{
		Vector3[] m_Normals = new Vector3[0];

		public Vector3[] normals { get { return (Vector3[])m_Normals.Clone(); } set { m_Normals = (Vector3[])value.Clone(); } }
	}

	public class MeshFilter : Component
	{
		Mesh m_Mesh;

		public Mesh mesh { get { return m_Mesh ?? (m_Mesh = new Mesh()); } }
	}
}
