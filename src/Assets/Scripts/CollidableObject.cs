/*
 * Reports a Player touching it, by collision or trigger, through Player.SetCollided with _type and
 * itself, and draws its box or sphere collider as a translucent cyan gizmo.
 */
using UnityEngine;


public class CollidableObject : MonoBehaviour
{
    public string		_type = "generic";
    public string MoveTowards;
    
    Collider            collider;

	void OnDrawGizmos() 
	{	
		if(collider == null)
		{
			collider = GetComponent<Collider>();
		}
		
		if(collider != null)
		{	
			// Gizmos are drawn in the object's local space, so the collider's center, size and
			// radius can be used as they stand.
			Matrix4x4 curMatrix = Matrix4x4.TRS(transform.position, transform.rotation, transform.lossyScale);
			Gizmos.matrix = curMatrix;
			
			Gizmos.color = new Color(0.0f, 1.0f, 1.0f, 0.5f); 
			
			if(collider is BoxCollider)
			{
				BoxCollider boxCollider = (collider as BoxCollider);
		
				Gizmos.DrawCube(boxCollider.center, boxCollider.size);
			}
			
			if(collider is SphereCollider)
			{
				SphereCollider sphereCollider = (collider as SphereCollider);
				
				Gizmos.DrawSphere(sphereCollider.center, sphereCollider.radius);
			}
		}
	}
    
	void OnCollisionEnter(Collision other)  
	{
		
		if(other.gameObject.tag == "Player")
		{
			ReportCollisionToPlayer(other.transform);
		}
	}
	
	void OnTriggerEnter(Collider other)  
	{
		if(other.tag == "Player")
		{ 
			ReportCollisionToPlayer(other.transform);
		}
	}

	void ReportCollisionToPlayer(Transform other)
	{
		Player	player = null;
		
		// The Player component is looked up on the parent of the touching collider; a collider
		// without a parent reports nothing.
		if(other.transform.parent != null)
		{
			player = other.transform.parent.GetComponent<Player>();
			Util.Assert(player != null, "player != null");
			player.SetCollided(_type, this);
		}
	}
    
}
