// Stand-in for UnityEngine.Input and Touch: the state is set by the player's commands (or tests); nothing is read from a device.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode { None = 0, Escape = 27 }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static readonly List<Touch> s_touches = new List<Touch>();
		static readonly bool[] s_held = new bool[3], s_down = new bool[3], s_up = new bool[3];
		static readonly HashSet<KeyCode> s_keysDown = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get; set; }
		public static bool multiTouchEnabled { get; set; } = true;

		public static int touchCount { get { return s_touches.Count; } }
		public static Touch GetTouch(int index) { return s_touches[index]; }

		public static bool GetMouseButton(int button) { return s_held[button]; }
		public static bool GetMouseButtonDown(int button) { return s_down[button]; }
		public static bool GetMouseButtonUp(int button) { return s_up[button]; }
		public static bool GetKeyDown(KeyCode key) { return s_keysDown.Contains(key); }

		/// <summary>Host side: the touches seen during the next frame.</summary>
		public static void SetTouches(params Touch[] touches) { s_touches.Clear(); s_touches.AddRange(touches); }

		/// <summary>Host side: press (true) or release (false) a mouse button; Down/Up last one frame.</summary>
		public static void SetMouseButton(int button, bool pressed)
		{
			if (s_held[button] == pressed) return;
			s_held[button] = pressed;
			if (pressed) s_down[button] = true; else s_up[button] = true;
		}

		/// <summary>Host side: a key pressed during the next frame.</summary>
		public static void PressKey(KeyCode key) { s_keysDown.Add(key); }

		internal static void EndFrame()
		{
			for (int i = 0; i < 3; i++) s_down[i] = s_up[i] = false;
			s_keysDown.Clear();
			s_touches.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
		}

		internal static void Reset()
		{
			EndFrame();
			s_touches.Clear();
			for (int i = 0; i < 3; i++) s_held[i] = false;
			mousePosition = Vector3.zero;
		}
	}
}
