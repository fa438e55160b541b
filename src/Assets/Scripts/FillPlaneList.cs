using System;
using UnityEngine;

[RequireComponent(typeof(UIGrid))]
public class FillPlaneList : MonoBehaviour
{
	[SerializeField]
	private UIScrollView scrollView;

	[SerializeField]
	private PlaneDisplay display;

	[SerializeField]
	private PlaneInfo[] planes;

	[SerializeField]
	private GameObject listEntry;

	private void Start()
	{
		UIGrid component = base.GetComponent<UIGrid>();
		PlaneInfo planeInfo = null;
		for (int i = 0; i < planes.Length; i++)
		{
			PlaneInfo planeInfo2 = planes[i];
			GameObject gameObject = UnityEngine.Object.Instantiate(this.listEntry, Vector3.up * (float)i, Quaternion.identity) as GameObject;
			gameObject.name = PlaneIdentifier.GetName(planeInfo2.id);
			PlaneSelected component2 = gameObject.GetComponent<PlaneSelected>();
			component2.PlaneInfo = planeInfo2;
			component2.UpdateDisplay();
			UIDragScrollView component3 = gameObject.GetComponent<UIDragScrollView>();
			component3.scrollView = this.scrollView;
			gameObject.transform.parent = base.transform;
			gameObject.transform.localScale = Vector3.one;
			bool flag = PlaneIdentifier.PlaneIsActive(planeInfo2);
			if (flag)
			{
				planeInfo = planeInfo2;
			}
		}
		component.Reposition();
		bool flag2 = planeInfo != null;
		if (flag2)
		{
			this.display.gameObject.SetActive(true);
			Messenger.Broadcast<PlaneInfo>("GameMessage.PLANE_SELECTED", planeInfo);
		}
	}

	private void Update()
	{
	}
}
