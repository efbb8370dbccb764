// Stand-in for the Unity engine: input. The host sets the mouse, a released key and named axes
// between frames; the presses and releases of a frame are worked out when it begins.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { None = 0, Escape = 27 }

	public enum TouchPhase { Began }

	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		/// <summary>Set by the host: origin at the bottom left of the screen.</summary>
		public static Vector3 mousePosition { get; set; }
		/// <summary>Set by the host: the left button is held.</summary>
		public static bool mouseHeld;
		/// <summary>Set by the host: a key released in the next frame.</summary>
		public static KeyCode keyReleased;
		/// <summary>Set by the host: an axis keeps its value until it is set to 0.</summary>
		public static Dictionary<string, float> axes = new Dictionary<string, float>();

		static bool held, wasHeld;
		static KeyCode released;
		static Dictionary<string, float> now = new Dictionary<string, float>(), before = new Dictionary<string, float>();
		internal static Vector2 pressedAt;

		internal static void BeginFrame()
		{
			wasHeld = held;
			held = mouseHeld;
			released = keyReleased;
			before = now;
			now = new Dictionary<string, float>(axes);
			if (GetMouseButtonDown(0)) pressedAt = guiMouse;
		}
		internal static void EndFrame() { keyReleased = KeyCode.None; }

		/// <summary>The mouse in GUI coordinates, origin at the top left.</summary>
		internal static Vector2 guiMouse { get { return new Vector2(mousePosition.x, Screen.height - mousePosition.y); } }
		internal static bool mouseReleased { get { return wasHeld && !held; } }

		public static int touchCount { get { return 0; } }
		public static Touch GetTouch(int index) { return new Touch(); }
		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && held && !wasHeld; }
		public static bool GetKeyUp(KeyCode key) { return key != KeyCode.None && released == key; }

		static float Axis(Dictionary<string, float> frame, string name) { float v; return frame.TryGetValue(name, out v) ? v : 0; }
		public static float GetAxis(string axisName) { return Axis(now, axisName); }
		public static bool GetButton(string buttonName) { return Axis(now, buttonName) != 0; }
		public static bool GetButtonDown(string buttonName) { return Axis(now, buttonName) != 0 && Axis(before, buttonName) == 0; }
		public static bool GetButtonUp(string buttonName) { return Axis(now, buttonName) == 0 && Axis(before, buttonName) != 0; }
	}
}
