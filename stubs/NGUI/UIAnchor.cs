// Stand-in for the NGUI plug-in: UIAnchor (the offset, relative to the screen, a scene gives it). Not NGUI's code.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
	public Vector2 relativeOffset = Vector2.zero;

	public override string Describe()
	{
		return "relativeOffset=(" + UIWidget.Number(relativeOffset.x) + ", " + UIWidget.Number(relativeOffset.y) + ")";
	}
}
