/*
 * Defines a box by its start and end marker objects. zScale, end local z minus start local z,
 * gives track code a block's length. The gizmo cube spans that length: with start 0 and end 120,
 * zScale is 120 and the cube is centered at z 60, using scale and position only for x and y.
 */
using UnityEngine;

public class ModularBox : MonoBehaviour
{
	public GameObject start;
	public GameObject end;
	public Color _color = Color.blue;
	public Vector3 scale = new Vector3(1,1,1);
	public Vector3 position = new Vector3(1,1,1);
	public float alpha = 0.3f;
	
	
	void OnDrawGizmos() 
	{	
		if(!Application.isEditor)
		{
			return;
		}
		
		Matrix4x4 curMatrix = Matrix4x4.TRS(transform.position, transform.rotation, transform.lossyScale);
		Gizmos.matrix = curMatrix;
		
		Gizmos.color = new Color(_color.r, _color.g, _color.b, alpha);
		
		Gizmos.DrawCube(new Vector3(position.x,position.y,(end.transform.localPosition.z - start.transform.localPosition.z)/2), new Vector3(scale.x,scale.y,end.transform.localPosition.z-start.transform.localPosition.z));
	}
	
	public Color color
	{
		set { _color = value; }
	}
	
	public float zScale
	{
		get { return end.transform.localPosition.z - start.transform.localPosition.z; }
	}
}
