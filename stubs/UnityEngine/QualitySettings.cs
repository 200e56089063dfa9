// Stand-in for the Unity engine's QualitySettings and RenderSettings: the chosen level and scene settings are kept.
namespace UnityEngine
{
	public static class QualitySettings
	{
		static int s_Level;

		public static float shadowDistance { get; set; }

		public static int GetQualityLevel() { return s_Level; }
		public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) { s_Level = index; }
	}

	public static class RenderSettings
	{
		public static bool fog { get; set; }
		public static Material skybox { get; set; }
	}
}
