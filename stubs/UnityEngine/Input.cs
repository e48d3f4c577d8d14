// Stand-in for UnityEngine.Input and KeyCode: the host sets which keys and mouse buttons are held,
// where the mouse is and how far the wheel turns; GetKeyDown/GetKeyUp answer true only in the frame of
// the change. The mouse axes answer the mouse's move in the frame, the wheel axis the host's turn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127, KeypadEnter = 271, UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> wasHeld = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
		static readonly List<KeyCode> pressedThisFrame = new List<KeyCode>();
		static readonly List<KeyCode> releaseNext = new List<KeyCode>();

		public static Vector3 mousePosition { get; set; }
		static Vector3 lastMousePosition, mouseMove;
		static float wheel, wheelNext;
		internal static string inputString = "";
		static string typedNext = "";

		// ---- the host's side ----

		/// <summary>Holds or releases a key (or mouse button as Mouse0..) from the next frame on.</summary>
		public static void SetKey(KeyCode key, bool isHeld) { if (isHeld) held.Add(key); else held.Remove(key); }

		/// <summary>A press and release that the next frame sees as a press.</summary>
		public static void Press(KeyCode key) { pressedThisFrame.Add(key); }

		/// <summary>Text typed in the next frame.</summary>
		public static void Type(string text) { typedNext += text; }

		/// <summary>Turns the wheel by that amount in the next frame (0.1 a notch, as the engine's axis gives).</summary>
		public static void Scroll(float amount) { wheelNext += amount; }

		/// <summary>The keys pressed in the current frame.</summary>
		public static IEnumerable<KeyCode> KeysDown { get { return down; } }

		internal static void Reset()
		{
			held.Clear(); wasHeld.Clear(); down.Clear(); up.Clear(); pressedThisFrame.Clear(); releaseNext.Clear();
			inputString = typedNext = ""; mousePosition = lastMousePosition = mouseMove = Vector3.zero;
			wheel = wheelNext = 0f;
		}

		internal static void BeginFrame()
		{
			down.Clear(); up.Clear();
			foreach (KeyCode k in held) if (!wasHeld.Contains(k)) down.Add(k);
			foreach (KeyCode k in wasHeld) if (!held.Contains(k)) up.Add(k);
			foreach (KeyCode k in pressedThisFrame) down.Add(k);
			up.UnionWith(releaseNext); releaseNext.Clear();
			wasHeld.Clear(); wasHeld.UnionWith(held);
			inputString = typedNext; typedNext = "";
			mouseMove = mousePosition - lastMousePosition; lastMousePosition = mousePosition;
			wheel = wheelNext; wheelNext = 0f;
		}

		internal static void EndFrame()
		{
			foreach (KeyCode k in pressedThisFrame) if (!held.Contains(k)) releaseNext.Add(k);
			pressedThisFrame.Clear();
		}

		// ---- the game's side ----

		public static bool GetKey(KeyCode key) { return held.Contains(key) || pressedThisFrame.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

		/// <summary>"Mouse X"/"Mouse Y": the mouse's move in the frame in pixels times the axes' sensitivity 0.1;
		/// "Mouse ScrollWheel": the wheel's turn in the frame. No other axis is set up: they stay at rest.</summary>
		public static float GetAxis(string axisName)
		{
			switch (axisName)
			{
				case "Mouse X": return mouseMove.x * 0.1f;
				case "Mouse Y": return mouseMove.y * 0.1f;
				case "Mouse ScrollWheel": return wheel;
				default: return 0f;
			}
		}
	}
}
