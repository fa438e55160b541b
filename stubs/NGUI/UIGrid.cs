// Stand-in for the NGUI plug-in: UIGrid, which lays its active children out in rows of cells. Not NGUI's code.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;
	public float cellHeight = 200f; // held only: with NGUI's default of no line limit, every cell is in the one row

	public void Reposition()
	{
		int x = 0;
		foreach (Transform child in transform)
			if (child.gameObject.activeSelf)
				child.localPosition = new Vector3(cellWidth * x++, 0f, child.localPosition.z);
	}
}
