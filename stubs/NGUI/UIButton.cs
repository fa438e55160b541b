// Stand-in for the NGUI plug-in: UIButton (isEnabled switches the button's collider, so it takes no clicks;
// onClick's listeners are called on a click while it is enabled). Not NGUI's code.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	// Every button the game switches has a collider; a switched-off collider takes no click from the host.
	public bool isEnabled
	{
		get
		{
			Collider col = GetComponent<Collider>();
			return col == null || col.enabled;
		}
		set { GetComponent<Collider>().enabled = value; }
	}

	void OnClick()
	{
		foreach (EventDelegate d in onClick) d.Execute();
	}

	public override string Describe()
	{
		return "isEnabled=" + (isEnabled ? "true" : "false");
	}
}
