// Stand-in for the Unity engine's Input: the mouse button 0 (also seen as one touch) and keys that the host sets before each frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4
	}

	public struct Touch
	{
		public Vector2 position { get; internal set; }
		public TouchPhase phase { get; internal set; }
	}

	public static class Input
	{
		static Vector2 s_MousePos;
		static bool s_Down, s_WasDown;
		static List<KeyCode> s_Keys = new List<KeyCode>();
		static List<KeyCode> s_PrevKeys = new List<KeyCode>();
		static Touch[] s_Touches = new Touch[0];

		// the frame's input from the host's state; Down and Up compare with the frame before
		internal static void NextFrame(Vector2 mousePos, bool down, List<KeyCode> keys)
		{
			Vector2 prevPos = s_MousePos;
			s_WasDown = s_Down;
			s_Down = down;
			s_MousePos = mousePos;
			s_PrevKeys = s_Keys;
			s_Keys = new List<KeyCode>(keys);
			// The held mouse button also counts as one touch here, unlike Unity on a desktop,
			// where the mouse gives no touches.
			if (!s_Down && !s_WasDown)
				s_Touches = new Touch[0];
			else
			{
				Touch t = new Touch();
				t.position = mousePos;
				t.phase = !s_Down ? TouchPhase.Ended : !s_WasDown ? TouchPhase.Began : mousePos != prevPos ? TouchPhase.Moved : TouchPhase.Stationary;
				s_Touches = new Touch[] { t };
			}
		}

		internal static void Reset() { NextFrame(Vector2.zero, false, new List<KeyCode>()); NextFrame(Vector2.zero, false, new List<KeyCode>()); }

		public static Vector3 mousePosition { get { return new Vector3(s_MousePos.x, s_MousePos.y, 0f); } }

		/// <summary>
		/// Only button 0 is modelled here, so any other button reads as never pressed, unlike
		/// Unity, which reports every mouse button.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && s_Down; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_Down && !s_WasDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !s_Down && s_WasDown; }

		public static int touchCount { get { return s_Touches.Length; } }
		public static Touch[] touches { get { return (Touch[])s_Touches.Clone(); } }

		public static bool GetKey(KeyCode key) { return s_Keys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_Keys.Contains(key) && !s_PrevKeys.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return !s_Keys.Contains(key) && s_PrevKeys.Contains(key); }
	}
}
