/*
 * Scales its object once, in Awake, by a fixed factor picked from the object's name, so each
 * listed UI panel gets its own size adjustment.
 */
using UnityEngine;

public class BannerSize : MonoBehaviour
{
	private float sizeFactor = 1f;

	private void Awake()
	{
		if (base.gameObject.name == "pushdown_friends")
		{
			this.sizeFactor = 1.4f;
		}
		if (base.gameObject.name == "pushdown")
		{
			this.sizeFactor = 1.4f;
		}
		if (base.gameObject.name == "MainScreenPanel")
		{
			this.sizeFactor = 0.86f;
		}
		if (base.gameObject.name == "Anchor")
		{
			this.sizeFactor = 1.18f;
		}
		if (base.gameObject.name == "PanelGameOverAwesome(Clone)")
		{
			this.sizeFactor = 1.18f;
		}
		if (base.gameObject.name == "PanelGameOverSorry(Clone)")
		{
			this.sizeFactor = 1.18f;
		}
		if (base.gameObject.name == "LoadingAnim")
		{
			this.sizeFactor = 1.13f;
		}
		// The factor multiplies the existing scale instead of replacing it, so a "pushdown" object
		// at (1,1,1) becomes (1.4,1.4,1.4); any other name keeps factor 1 and stays unchanged.
		base.transform.localScale = new Vector3(base.transform.localScale.x * this.sizeFactor, base.transform.localScale.y * this.sizeFactor, base.transform.localScale.z * this.sizeFactor);
	}
}
