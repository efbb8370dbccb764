// Stand-in for the Unity engine: immediate-mode GUI. What each frame draws is kept in GUI.drawn for
// the host to print; a Button or Toggle is clicked when the mouse was pressed and is released inside
// its rectangle (GUI coordinates, origin at the top left).
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUISkin : Object { }

	public class GUIStyleState
	{
		public Color textColor { get; set; }
	}

	public class GUIStyle
	{
		public GUIStyleState normal { get; set; } = new GUIStyleState();
		public GUIStyle() { }
		public GUIStyle(GUIStyle other) { normal.textColor = other.normal.textColor; }
	}

	public static class GUI
	{
		public delegate void WindowFunction(int id);

		/// <summary>One thing drawn: its kind (window, label, button, toggle, texture), text and rectangle on screen.</summary>
		public class Drawn
		{
			public string kind, text;
			public Rect rect;
		}

		/// <summary>What the last frame drew, in order.</summary>
		public static List<Drawn> drawn = new List<Drawn>();
		static Vector2 origin;

		public static GUISkin skin { get; set; }

		internal static void BeginFrame()
		{
			drawn = new List<Drawn>();
			origin = new Vector2(0, 0);
		}

		static Rect Draw(string kind, string text, Rect r)
		{
			Rect screen = new Rect(r.x + origin.x, r.y + origin.y, r.width, r.height);
			drawn.Add(new Drawn { kind = kind, text = text, rect = screen });
			return screen;
		}

		static bool Clicked(Rect screen)
		{
			return Input.mouseReleased && screen.Contains(Input.pressedAt) && screen.Contains(Input.guiMouse);
		}

		/// <summary>Runs the window's function at once, inside the window's rectangle.</summary>
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
		{
			Rect screen = Draw("window", text, clientRect);
			Vector2 outer = origin;
			origin = new Vector2(screen.x, screen.y);
			func(id);
			origin = outer;
			return clientRect;
		}
		public static void Label(Rect position, string text, GUIStyle style) { Draw("label", text, position); }
		public static bool Button(Rect position, string text) { return Clicked(Draw("button", text, position)); }
		public static bool Toggle(Rect position, bool value, string text) { return Clicked(Draw("toggle", text, position)) ? !value : value; }
		public static void DrawTexture(Rect position, Texture image) { Draw("texture", image == null ? "" : image.name, position); }
		public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords) { DrawTexture(position, image); }
	}
}
