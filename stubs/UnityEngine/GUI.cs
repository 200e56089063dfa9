// Stand-in for the Unity engine's immediate-mode GUI and GUISkin: Label and Button texts are recorded for the host; a button is pressed by the host.
namespace UnityEngine
{
	public sealed class GUISkin : Object
	{
	}

	public static class GUI
	{
		public static Color color { get; set; }
		public static GUISkin skin { get; set; }
		public static int depth { get; set; }

		public static void Label(Rect position, string text) { Engine.GUILabels.Add(text); }

		// true when the host clicked a button with this text
		public static bool Button(Rect position, string text)
		{
			Engine.GUILabels.Add(text);
			return Engine.s_Clicks.Remove(text);
		}

		public static void DrawTexture(Rect position, Texture image) { }
	}
}
