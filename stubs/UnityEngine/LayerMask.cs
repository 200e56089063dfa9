// Stand-in for the Unity engine's LayerMask: a bit mask of layers, and the project's layer names.
namespace UnityEngine
{
	public struct LayerMask
	{
		// The engine's built-in layers; a user layer (8..31) is named the first time the code asks for it.
		static readonly string[] s_Names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null,
			null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null,
			null, null, null, null, null, null, null, null };

		int m_Mask;

		public int value { get { return m_Mask; } set { m_Mask = value; } }

		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
		public static implicit operator LayerMask(int intVal) { LayerMask m = new LayerMask(); m.m_Mask = intVal; return m; }

		public static string LayerToName(int layer) { return layer >= 0 && layer < 32 ? (s_Names[layer] ?? "") : ""; }

		public static int NameToLayer(string layerName)
		{
			int free = -1;
			for (int i = 0; i < 32; i++)
			{
				if (s_Names[i] == layerName)
					return i;
				if (free < 0 && i >= 8 && s_Names[i] == null)
					free = i;
			}
			if (free >= 0 && !string.IsNullOrEmpty(layerName))
				s_Names[free] = layerName;
			return free;
		}
	}
}
