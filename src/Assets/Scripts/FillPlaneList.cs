/*
 * Fills an NGUI grid with one list entry per configured plane when the scene starts. Each entry is
 * named after its plane, receives its PlaneInfo, refreshes its display and is hooked to the scroll
 * view so that dragging scrolls the list. Once the grid is laid out, a plane reported active is
 * shown and announced through a PLANE_SELECTED broadcast.
 */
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
		UIGrid grid = base.GetComponent<UIGrid>();
		PlaneInfo activePlane = null;
		for (int i = 0; i < planes.Length; i++)
		{
			PlaneInfo plane = planes[i];
			GameObject entry = UnityEngine.Object.Instantiate(this.listEntry, Vector3.up * i, Quaternion.identity) as GameObject;
			entry.name = PlaneIdentifier.GetName(plane.id);
			PlaneSelected planeSelected = entry.GetComponent<PlaneSelected>();
			planeSelected.PlaneInfo = plane;
			planeSelected.UpdateDisplay();
			UIDragScrollView dragScrollView = entry.GetComponent<UIDragScrollView>();
			dragScrollView.scrollView = this.scrollView;
			// Parenting keeps the world scale, so the local scale is reset to one afterwards; the
			// spawn offset Vector3.up * i is replaced when grid.Reposition lays out the entries.
			entry.transform.parent = base.transform;
			entry.transform.localScale = Vector3.one;
			if (PlaneIdentifier.PlaneIsActive(plane))
			{
				// The loop overwrites this on each match, so if several planes count as active,
				// the last one in the array is the one selected.
				activePlane = plane;
			}
		}
		grid.Reposition();
		if (activePlane != null)
		{
			this.display.gameObject.SetActive(true);
			Messenger.Broadcast<PlaneInfo>("GameMessage.PLANE_SELECTED", activePlane);
		}
	}

	private void Update()
	{
	}
}
