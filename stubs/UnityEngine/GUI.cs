// Stand-in for Unity's engine (UnityEngine): immediate-mode GUI that records what is drawn (GUI, TextAnchor, ScaleMode). Not Unity's code.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft }

	public enum ScaleMode { StretchToFill }

	public static class GUI
	{
		// What OnGUI drew in the current frame, one line per call (cleared at each frame start).
		public static readonly List<string> Drawn = new List<string>();

		public static Color color = Color.white;

		internal static void BeginFrame()
		{
			Drawn.Clear();
			color = Color.white;
		}

		public static void Label(Rect position, string text)
		{
			Drawn.Add("Label " + Format(position) + " " + Format(color) + " \"" + text + "\"");
		}

		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect)
		{
			Drawn.Add("Texture " + Format(position) + " " + Format(color) + " " + image.width + "x" + image.height);
		}

		// True when the host's click point for this frame (Input.QueueGuiClick) lies inside the rect.
		public static bool Button(Rect position, string text)
		{
			Drawn.Add("Button " + Format(position) + " \"" + text + "\"");
			Vector2? click = Input.GuiClick;
			if (click == null)
				return false;
			Vector2 p = click.Value;
			return p.x >= position.x && p.x < position.x + position.width
				&& p.y >= position.y && p.y < position.y + position.height;
		}

		static string Format(Rect r)
		{
			return "(" + Format(r.x) + ", " + Format(r.y) + ", " + Format(r.width) + ", " + Format(r.height) + ")";
		}

		static string Format(Color c)
		{
			return "RGBA(" + F2(c.r) + ", " + F2(c.g) + ", " + F2(c.b) + ", " + F2(c.a) + ")";
		}

		internal static string Format(float f) { return f.ToString("0.##", CultureInfo.InvariantCulture); }
		static string F2(float f) { return f.ToString("0.00", CultureInfo.InvariantCulture); }
	}
}
