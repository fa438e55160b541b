// Stand-in for the NGUI plug-in: UILabel, a text widget. Not NGUI's code.
using UnityEngine;

public class UILabel : UIWidget
{
	public enum Effect { None, Outline }

	public string text = "";
	public Effect effectStyle = Effect.None;
	public Vector2 effectDistance = new Vector2(1f, 1f);
	public int fontSize = 16;

	public override string Describe()
	{
		return "text=" + Quote(text) + " " + ColorState() + " effect=" + effectStyle + " fontSize=" + fontSize;
	}
}
