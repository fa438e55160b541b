// Stand-in for the NGUI plug-in: UIButton (isEnabled switches the button's collider, so it takes no clicks). Not NGUI's code.
using UnityEngine;

public class UIButton : MonoBehaviour
{
	bool mEnabled = true; // kept when there is no collider to switch

	public bool isEnabled
	{
		get
		{
			Collider col = GetComponent<Collider>();
			return enabled && (col != null ? col.enabled : mEnabled);
		}
		set
		{
			Collider col = GetComponent<Collider>();
			if (col != null) col.enabled = value;
			mEnabled = value;
		}
	}

	public override string Describe()
	{
		return "isEnabled=" + (isEnabled ? "true" : "false");
	}
}
