// Stand-in for the NGUI plug-in: UIWidget, the base of labels, sprites and textures (colour, alpha). Not NGUI's code.
using System.Globalization;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	Color mColor = Color.white;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public float alpha
	{
		get { return mColor.a; }
		set { Color c = mColor; c.a = value; mColor = c; }
	}

	// The colour and alpha part of Describe(), plus a mark when the widget is switched off.
	protected string ColorState()
	{
		CultureInfo inv = CultureInfo.InvariantCulture;
		string s = string.Format(inv, "color=RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3}) alpha={4}",
			mColor.r, mColor.g, mColor.b, mColor.a, Number(mColor.a));
		return enabled ? s : s + " disabled";
	}

	internal static string Number(float f)
	{
		return f.ToString("0.###", CultureInfo.InvariantCulture);
	}

	internal static string Quote(string s)
	{
		return "\"" + (s ?? "").Replace("\n", "\\n") + "\"";
	}
}
