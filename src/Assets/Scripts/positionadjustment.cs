using UnityEngine;

public class positionadjustment : MonoBehaviour
{
	private void Awake()
	{
		bool flag = base.gameObject.name == "chaseUI";
		if (flag)
		{
			base.transform.localPosition = new Vector3(-80f, -170f, base.transform.localPosition.z);
		}
		bool flag2 = base.gameObject.name == "Sprite_empty";
		if (flag2)
		{
			base.transform.localPosition = new Vector3(500f, -250f, base.transform.localPosition.z);
		}
		bool flag3 = base.gameObject.name == "storyUiElements";
		if (flag3)
		{
			base.transform.localPosition = new Vector3(-130f, -170f, base.transform.localPosition.z);
		}
	}
}
