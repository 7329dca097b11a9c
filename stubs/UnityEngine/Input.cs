// Stands in for the Unity engine's Input: keys, mouse, touches and virtual buttons read from EngineHost.Device.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
		public int tapCount { get; set; }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
		A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
		N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
		Delete = 127, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
		Mouse0 = 323, Mouse1 = 324, Mouse2 = 325, JoystickButton0 = 330, JoystickButton1 = 331
	}

	public static class Input
	{
		static Device cur = new Device(), prev = new Device();
		static Touch[] touchArray = new Touch[0];

		internal static void reset() { cur = new Device(); prev = new Device(); touchArray = new Touch[0]; }
		internal static void newFrame(Device d)
		{
			prev = cur;
			cur = d.snapshot();
			touchArray = cur.multiTouchEnabled || cur.touches.Count < 2 ? cur.touches.ToArray() : new[] { cur.touches[0] };
		}

		public static bool GetKey(KeyCode k) => cur.keys.Contains(k);
		public static bool GetKeyDown(KeyCode k) => cur.keys.Contains(k) && !prev.keys.Contains(k);

		static bool mb(Device d, int b) => b >= 0 && b < d.mouseButtons.Length && d.mouseButtons[b];
		public static bool GetMouseButton(int b) => mb(cur, b);
		public static bool GetMouseButtonDown(int b) => mb(cur, b) && !mb(prev, b);
		public static bool GetMouseButtonUp(int b) => !mb(cur, b) && mb(prev, b);
		public static Vector3 mousePosition => cur.mousePosition;

		public static Touch[] touches => (Touch[])touchArray.Clone();
		public static int touchCount => touchArray.Length;
		/// <summary>
		/// Read-only here, taken from the latest device snapshot; Unity's multiTouchEnabled can
		/// also be set by the game.
		/// </summary>
		public static bool multiTouchEnabled { get => cur.multiTouchEnabled; }

		static bool button(Device d, string n)
		{
			if (n == "Jump") return d.jump;
			if (n == "Cancel") return d.cancel;
			throw new ArgumentException("Input Button " + n + " is not setup.");
		}
		public static bool GetButton(string n) => button(cur, n);
		public static bool GetButtonDown(string n) => button(cur, n) && !button(prev, n);
		public static bool GetButtonUp(string n) => !button(cur, n) && button(prev, n);
		public static float GetAxis(string n)
		{
			if (n == "Horizontal") return cur.horizontal;
			throw new ArgumentException("Input Axis " + n + " is not setup.");
		}
	}
}
