// Stand-in for the Unity engine: input as a simulated state. The host or a test presses a pointer or key with
// the Simulate methods; the change is seen from the next frame on, and a press or release lasts one frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32 }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		const int None = int.MaxValue;
		static readonly int[] s_PressFrame = { None, None, None }, s_ReleaseFrame = { None, None, None };
		/// <summary>Each finger's last touch and the frame it is for; it stays down (stationary) until it ends.</summary>
		static readonly List<KeyValuePair<Touch, int>> s_Touches = new List<KeyValuePair<Touch, int>>();
		static readonly Dictionary<KeyCode, int> s_KeyFrame = new Dictionary<KeyCode, int>();

		static int Frame { get { return Time.frameCount; } }
		static int NextFrame { get { return Time.frameCount + 1; } }

		public static Vector3 mousePosition { get; private set; }
		public static bool GetMouseButton(int button) { return Frame >= s_PressFrame[button] && Frame < s_ReleaseFrame[button]; }
		public static bool GetMouseButtonDown(int button) { return Frame == s_PressFrame[button]; }
		public static bool GetMouseButtonUp(int button) { return Frame == s_ReleaseFrame[button]; }

		public static bool GetKeyDown(KeyCode key) { return s_KeyFrame.TryGetValue(key, out int f) && f == Frame; }

		static List<Touch> Touches()
		{
			var list = new List<Touch>();
			foreach (var p in s_Touches)
			{
				if (p.Value == Frame) list.Add(p.Key);
				else if (p.Value < Frame && p.Key.phase != TouchPhase.Ended && p.Key.phase != TouchPhase.Canceled)
				{
					Touch t = p.Key;
					t.phase = TouchPhase.Stationary; t.deltaPosition = Vector2.zero;
					list.Add(t);
				}
			}
			return list;
		}
		public static int touchCount { get { return Touches().Count; } }
		public static Touch GetTouch(int index)
		{
			List<Touch> touches = Touches();
			if (index < 0 || index >= touches.Count) throw new ArgumentException("Index out of bounds.");
			return touches[index];
		}

		/// <summary>Moves the mouse to position and holds (or releases) a button, from the next frame.</summary>
		public static void SimulateMouse(Vector2 position, bool pressed, int button = 0)
		{
			mousePosition = position;
			bool held = s_PressFrame[button] != None && s_ReleaseFrame[button] == None;
			if (pressed && !held) { s_PressFrame[button] = NextFrame; s_ReleaseFrame[button] = None; }
			else if (!pressed && held) s_ReleaseFrame[button] = NextFrame;
		}

		/// <summary>A finger's touch for the next frame; as on a phone, finger 0 also drives the mouse's left button.</summary>
		public static void SimulateTouch(int fingerId, Vector2 position, TouchPhase phase)
		{
			int i = s_Touches.FindIndex(p => p.Key.fingerId == fingerId);
			Vector2 delta = i >= 0 && phase != TouchPhase.Began ? position - s_Touches[i].Key.position : Vector2.zero;
			var touch = new Touch { fingerId = fingerId, position = position, deltaPosition = delta, deltaTime = Time.unscaledDeltaTime, tapCount = 1, phase = phase };
			if (i >= 0) s_Touches[i] = new KeyValuePair<Touch, int>(touch, NextFrame);
			else s_Touches.Add(new KeyValuePair<Touch, int>(touch, NextFrame));
			if (fingerId == 0) SimulateMouse(position, phase != TouchPhase.Ended && phase != TouchPhase.Canceled);
		}

		/// <summary>A key pressed and released in the next frame.</summary>
		public static void SimulateKey(KeyCode key) { s_KeyFrame[key] = NextFrame; }

		/// <summary>Forgets every simulated button, touch and key.</summary>
		public static void ResetInputAxes()
		{
			for (int b = 0; b < 3; b++) s_PressFrame[b] = s_ReleaseFrame[b] = None;
			s_Touches.Clear(); s_KeyFrame.Clear();
			mousePosition = Vector3.zero;
		}
	}
}
