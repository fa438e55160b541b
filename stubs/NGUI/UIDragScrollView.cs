// Stand-in for the NGUI plug-in: UIDragScrollView, the link from a list entry to the scroll view it drags. Not NGUI's code.
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;
}
