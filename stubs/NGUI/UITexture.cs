// Stand-in for the NGUI plug-in: UITexture, a widget drawing one texture. Not NGUI's code.
using UnityEngine;

public class UITexture : UIWidget
{
	public Texture mainTexture;

	public override string Describe()
	{
		string tex = mainTexture == null ? "none"
			: (string.IsNullOrEmpty(mainTexture.name) ? "" : Quote(mainTexture.name) + " ") + mainTexture.width + "x" + mainTexture.height;
		return "texture=" + tex + " " + ColorState();
	}
}
