// Stand-in for the NGUI plug-in: UIWidget, the base of labels, sprites and textures (colour, alpha). Not NGUI's code.
using System.Globalization;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color { get; set; } = Color.white;

	public float alpha
	{
		get { return color.a; }
		set { Color c = color; c.a = value; color = c; }
	}

	// The colour and alpha part of Describe() (the host's show marks a switched-off widget itself).
	protected string ColorState() { return "color=" + color + " alpha=" + Number(color.a); }

	internal static string Number(float f)
	{
		return f.ToString("0.###", CultureInfo.InvariantCulture);
	}

	internal static string Quote(string s)
	{
		return "\"" + (s ?? "").Replace("\n", "\\n") + "\"";
	}
}
