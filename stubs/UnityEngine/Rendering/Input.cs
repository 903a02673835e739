// Stand-in for the Unity engine: input with no device but a simulated mouse. A test moves and presses it with
// SimulateMouse; the change is seen from the next frame on, and a press or release lasts one frame. No finger
// or key is ever pressed.
using System;

namespace UnityEngine
{
	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32 }

	public struct Touch
	{
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		const int None = int.MaxValue;
		static readonly int[] s_PressFrame = { None, None, None }, s_ReleaseFrame = { None, None, None };

		static int Frame { get { return Time.frameCount; } }
		static int NextFrame { get { return Time.frameCount + 1; } }

		public static Vector3 mousePosition { get; private set; }
		public static bool GetMouseButton(int button) { return Frame >= s_PressFrame[button] && Frame < s_ReleaseFrame[button]; }
		public static bool GetMouseButtonDown(int button) { return Frame == s_PressFrame[button]; }
		public static bool GetMouseButtonUp(int button) { return Frame == s_ReleaseFrame[button]; }

		public static bool GetKeyDown(KeyCode key) { return false; }

		public static int touchCount { get { return 0; } }
		public static Touch GetTouch(int index) { throw new ArgumentException("Index out of bounds."); }

		/// <summary>Moves the mouse to position and holds (or releases) a button, from the next frame.</summary>
		public static void SimulateMouse(Vector2 position, bool pressed, int button = 0)
		{
			mousePosition = position;
			bool held = s_PressFrame[button] != None && s_ReleaseFrame[button] == None;
			if (pressed && !held) { s_PressFrame[button] = NextFrame; s_ReleaseFrame[button] = None; }
			else if (!pressed && held) s_ReleaseFrame[button] = NextFrame;
		}
	}
}
