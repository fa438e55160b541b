// Stand-in for the NGUI plug-in: UIScrollView (and the game's moveOnButtonClick, which shifts the view). Not NGUI's code.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public void moveOnButtonClick(Vector3 offset)
	{
		transform.localPosition = transform.localPosition + offset;
	}
}
