// Stand-in for Unity's engine (UnityEngine): immediate-mode GUI that records what is drawn (GUI, GUIStyle, TextAnchor, ScaleMode). Not Unity's code.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

	public class GUIStyleState
	{
		public Color textColor = Color.black;
	}

	public class GUIStyle
	{
		public int fontSize;
		public TextAnchor alignment = TextAnchor.UpperLeft;
		public GUIStyleState normal = new GUIStyleState();
	}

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

		public static void Label(Rect position, string text, GUIStyle style)
		{
			Drawn.Add("Label " + Format(position) + " " + Format(style.normal.textColor) + " \"" + text + "\""
				+ (style.fontSize > 0 ? " size " + style.fontSize : "") + " " + style.alignment);
		}

		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode = ScaleMode.StretchToFill, bool alphaBlend = true, float imageAspect = 0f)
		{
			Drawn.Add("Texture " + Format(position) + " " + Format(color)
				+ (image == null ? "" : " " + image.width + "x" + image.height));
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

		internal static string Format(Rect r)
		{
			return "(" + F(r.x) + ", " + F(r.y) + ", " + F(r.width) + ", " + F(r.height) + ")";
		}

		internal static string Format(Color c)
		{
			return "RGBA(" + F2(c.r) + ", " + F2(c.g) + ", " + F2(c.b) + ", " + F2(c.a) + ")";
		}

		internal static string Format(Vector3 v)
		{
			return "(" + F(v.x) + ", " + F(v.y) + ", " + F(v.z) + ")";
		}

		static string F(float f) { return f.ToString("0.##", CultureInfo.InvariantCulture); }
		static string F2(float f) { return f.ToString("0.00", CultureInfo.InvariantCulture); }
	}
}
