/*
 * Draws a translucent unit cube in the object's transform, so the cube takes the object's scale,
 * in the chosen color at alpha 0.3.
 */
using UnityEngine;

public class DrawColliderGizmos : MonoBehaviour
{
	public Color _color = Color.blue;
	
	void OnDrawGizmos() 
	{
		Matrix4x4 curMatrix = Matrix4x4.TRS(transform.position, transform.rotation, transform.lossyScale);
		Gizmos.matrix = curMatrix;
		
		Gizmos.color = new Color(_color.r, _color.g, _color.b, 0.3f);
		
		Gizmos.DrawCube(new Vector3(0, 0, 0), new Vector3(1, 1, 1));
	}
	
	public Color color
	{
		set { _color = value; }
	}
}
