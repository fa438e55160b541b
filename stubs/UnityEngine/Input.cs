// Stand-in for Unity's engine (UnityEngine): Input fed by the host (keys, axes, tilt, taps, GUI clicks), KeyCode, Touch, TouchPhase. Not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0,
		Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		Mouse0 = 323, Mouse1, Mouse2,
	}

	public enum TouchPhase { Began }

	public struct Touch
	{
		public TouchPhase phase;
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> upNow = new HashSet<KeyCode>();
		static readonly List<KeyValuePair<KeyCode, int>> queued = new List<KeyValuePair<KeyCode, int>>(); // 1 down, 0 up, 2 press
		static readonly List<KeyCode> releaseNext = new List<KeyCode>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static bool tapQueued, tapNow;
		static Vector2? clickQueued;

		// The host's click point for GUI.Button in this frame (GUI coordinates), if any.
		internal static Vector2? GuiClick { get; private set; }

		// ---- host side ----
		public static void SetKey(KeyCode key, bool down) { queued.Add(new KeyValuePair<KeyCode, int>(key, down ? 1 : 0)); }
		public static void PressKey(KeyCode key) { queued.Add(new KeyValuePair<KeyCode, int>(key, 2)); }

		public static void SetAxis(string name, float value) { axes[name] = value; }
		public static void SetAcceleration(Vector3 a) { acceleration = a; }
		public static void QueueTap() { tapQueued = true; }
		public static void QueueGuiClick(float x, float y) { clickQueued = new Vector2(x, y); }

		internal static void NextFrame()
		{
			var before = new HashSet<KeyCode>(held);
			foreach (KeyCode k in releaseNext) held.Remove(k);
			releaseNext.Clear();
			foreach (var q in queued)
			{
				if (q.Value == 0) held.Remove(q.Key);
				else held.Add(q.Key);
				if (q.Value == 2) releaseNext.Add(q.Key);
			}
			queued.Clear();
			upNow.Clear();
			foreach (KeyCode k in before) if (!held.Contains(k)) upNow.Add(k);

			tapNow = tapQueued;
			tapQueued = false;
			GuiClick = clickQueued;
			clickQueued = null;
			GUI.BeginFrame();
		}

		public static void Reset()
		{
			held.Clear(); upNow.Clear(); queued.Clear(); releaseNext.Clear(); axes.Clear();
			tapQueued = tapNow = false;
			clickQueued = null;
			GuiClick = null;
			acceleration = Vector3.zero;
			GUI.BeginFrame();
		}

		// ---- what the scripts read ----
		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return upNow.Contains(key); }

		public static float GetAxisRaw(string axisName) { return axes.GetValueOrDefault(axisName); }

		// A tap is a click of the left button (the only one the scripts ask about).
		public static bool GetMouseButtonUp(int button) { return tapNow; }

		public static int touchCount { get { return tapNow ? 1 : 0; } }

		// A tap is one touch that began this frame.
		public static Touch GetTouch(int index) { return new Touch { phase = TouchPhase.Began }; }

		public static Vector3 acceleration { get; private set; }
	}
}
