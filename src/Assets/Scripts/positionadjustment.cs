/*
 * Moves its object in Awake to fixed local x and y coordinates chosen by its name, keeping its z.
 */
using UnityEngine;

public class positionadjustment : MonoBehaviour
{
	private void Awake()
	{
		// Each name sets its own hard-coded position; any object with another name stays where it
		// is.
		if (base.gameObject.name == "chaseUI")
		{
			base.transform.localPosition = new Vector3(-80f, -170f, base.transform.localPosition.z);
		}
		if (base.gameObject.name == "Sprite_empty")
		{
			base.transform.localPosition = new Vector3(500f, -250f, base.transform.localPosition.z);
		}
		if (base.gameObject.name == "storyUiElements")
		{
			base.transform.localPosition = new Vector3(-130f, -170f, base.transform.localPosition.z);
		}
	}
}
