// Stand-in for the Unity engine's LayerMask: the project's layer names.
namespace UnityEngine
{
	public struct LayerMask
	{
		// The engine's built-in layers; a user layer (8..31) is named the first time the code asks for it.
		static readonly string[] s_Names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null,
			null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null,
			null, null, null, null, null, null, null, null };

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
