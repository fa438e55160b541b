// Stand-in for the NGUI plug-in: UIRoot, the UI's scale root (one UI pixel is one screen pixel here). Not NGUI's code.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public static float GetPixelSizeAdjustment(GameObject go)
	{
		return 1f;
	}
}
