// Stand-in for the Unity engine's Input and KeyCode: key presses and the mouse/touch pointer fed by the host
// through Engine.PressKey / PointerDown / PointerUp for the next frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Tab = 9,
		Return = 13,
		Escape = 27,
		Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		Menu = 319,
		Mouse0 = 323,
		Mouse1 = 324,
		Mouse2 = 325
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		static readonly List<KeyValuePair<bool, Vector3>> pendingPointer = new List<KeyValuePair<bool, Vector3>>();
		static bool mouseDown;
		static bool mouseUp;
		static bool mouseHeld;

		public static Vector3 mousePosition { get; private set; }

		public static bool GetKeyDown(KeyCode key)
		{
			return keysDown.Contains(key);
		}

		public static bool GetMouseButtonDown(int button)
		{
			// Only button 0 is tracked, so buttons 1 and 2 always give false here, while Unity
			// reports the right and middle buttons.
			return button == 0 && mouseDown;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && mouseUp;
		}

		internal static void PressKey(KeyCode key)
		{
			pendingKeys.Add(key);
		}

		internal static void Pointer(bool down, Vector3 position)
		{
			pendingPointer.Add(new KeyValuePair<bool, Vector3>(down, position));
		}

		internal static void BeginFrame()
		{
			keysDown.Clear();
			keysDown.UnionWith(pendingKeys);
			pendingKeys.Clear();
			mouseDown = false;
			mouseUp = false;
			foreach (KeyValuePair<bool, Vector3> e in pendingPointer)
			{
				if (e.Key)
					mouseDown = true;
				else
					mouseUp = true;
				mouseHeld = e.Key;
				mousePosition = e.Value;
			}
			pendingPointer.Clear();
		}

		internal static void Reset()
		{
			pendingKeys.Clear();
			keysDown.Clear();
			pendingPointer.Clear();
			mouseDown = false;
			mouseUp = false;
			mouseHeld = false;
			mousePosition = Vector3.zero;
		}
	}
}
