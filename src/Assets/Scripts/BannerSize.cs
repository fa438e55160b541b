using UnityEngine;

public class BannerSize : MonoBehaviour
{
	private float sizeFactor = 1f;

	private void Awake()
	{
		bool flag = base.gameObject.name == "pushdown_friends";
		if (flag)
		{
			this.sizeFactor = 1.4f;
		}
		bool flag2 = base.gameObject.name == "pushdown";
		if (flag2)
		{
			this.sizeFactor = 1.4f;
		}
		bool flag3 = base.gameObject.name == "MainScreenPanel";
		if (flag3)
		{
			this.sizeFactor = 0.86f;
		}
		bool flag4 = base.gameObject.name == "Anchor";
		if (flag4)
		{
			this.sizeFactor = 1.18f;
		}
		bool flag5 = base.gameObject.name == "PanelGameOverAwesome(Clone)";
		if (flag5)
		{
			this.sizeFactor = 1.18f;
		}
		bool flag6 = base.gameObject.name == "PanelGameOverSorry(Clone)";
		if (flag6)
		{
			this.sizeFactor = 1.18f;
		}
		bool flag7 = base.gameObject.name == "LoadingAnim";
		if (flag7)
		{
			this.sizeFactor = 1.13f;
		}
		base.transform.localScale = new Vector3(base.transform.localScale.x * this.sizeFactor, base.transform.localScale.y * this.sizeFactor, base.transform.localScale.z * this.sizeFactor);
	}
}
