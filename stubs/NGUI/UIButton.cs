// Stand-in for the NGUI plug-in: UIButton (isEnabled switches the button's collider, so it takes no clicks;
// onClick's listeners are called on a click while it is enabled). Not NGUI's code.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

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

	void OnClick()
	{
		if (!isEnabled) return;
		foreach (EventDelegate d in new List<EventDelegate>(onClick)) d.Execute();
	}

	public override string Describe()
	{
		return "isEnabled=" + (isEnabled ? "true" : "false");
	}
}
