// Stand-in for the NGUI plug-in: UISprite, an atlas image widget (sprite name, fill). Not NGUI's code.
public class UISprite : UIWidget
{
	public string spriteName = "";
	public float fillAmount = 1f;

	public override string Describe()
	{
		return "sprite=" + Quote(spriteName) + " fill=" + Number(fillAmount) + " " + ColorState();
	}
}
