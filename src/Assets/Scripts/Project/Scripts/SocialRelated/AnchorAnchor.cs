/*
 * Sets the attached UIAnchor's horizontal relative offset to -0.39 when Awake runs.
 */
using UnityEngine;

public class AnchorAnchor : MonoBehaviour
{
	private void Awake()
	{
		base.gameObject.GetComponent<UIAnchor>().relativeOffset.x = -0.39f;
	}
}
