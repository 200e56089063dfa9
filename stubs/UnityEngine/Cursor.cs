// Stand-in for the Unity engine's Cursor: there is no cursor to show, so SetCursor changes nothing.
namespace UnityEngine
{
	public enum CursorMode
	{
		Auto = 0
	}

	public static class Cursor
	{
		public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { }
	}
}
