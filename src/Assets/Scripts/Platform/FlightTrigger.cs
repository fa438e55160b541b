/*
 * When the plane or ball target enters, treats this object's second BoxCollider as a zone. It
 * tweens tweenTarget toward the zone centre and both controllers' movement width and height toward
 * the zone's size. Tweeners live in static fields, so each trigger kills the tweens started by
 * whichever trigger fired last. It also publishes lastPos and collisionZoneOffset as statics,
 * which BallController reads for clamping and for resetting a ball found at rest.
 */
using UnityEngine;
using DG.Tweening;

public class FlightTrigger : MonoBehaviour
{
	public BaseController planeTarget;
	public BaseController ballTarget;
	public Transform tweenTarget;

	public static Tweener tweenerPos;
	public static Tweener tweenerPosX;
	public static Tweener tweenerWidthP;
	public static Tweener tweenerHeightP;
	public static Tweener tweenerWidthB;
	public static Tweener tweenerHeightB;

	public Vector3 targetInitialOffset = Vector3.zero;
	public float transitionTime = 1.0f;
	
	public bool doMarkerChange;
	public Marker marker;
	public Vector3 newMarkerVector = Vector3.zero;
	public Vector3 onCollisionCenterOffset = Vector3.zero;
   
	/// <summary>
	/// Zone centre with z zeroed, minus targetInitialOffset; BallController clamps world x to
	/// within _movementWidth of lastPos.x.
	/// </summary>
	public static Vector3 lastPos = new Vector3(0f, 0.8f , 0f);
		
	public static Vector3 collisionZoneOffset = Vector3.zero;
	
	void OnTriggerEnter(Collider other)
	{
		if ((other.gameObject == planeTarget.gameObject) || (other.gameObject == ballTarget.gameObject))
		{
			BoxCollider[] boxes = this.GetComponents<BoxCollider>();
			// Needs at least two BoxColliders on this object and relies on their GetComponents
			// order.
			Vector3 collisionZoneCenter = this.transform.TransformPoint(boxes[1].center);
			collisionZoneCenter.z = 0;


			if (tweenerPos != null)
			{
			
				tweenerPos.Kill(false);
				

			}
			if (tweenerPosX != null) tweenerPosX.Kill(false);

			lastPos = collisionZoneCenter -= targetInitialOffset;

			// With the ball inactive, the target moves in all axes; otherwise only x is tweened,
			// leaving y and z to the ball.
			if (!ballTarget.isActiveAndEnabled)
			{


				tweenerPos = tweenTarget.transform.DOLocalMove(collisionZoneCenter, transitionTime).SetEase(Ease.OutQuad);

			}
			else
			{


				tweenerPosX = tweenTarget.transform.DOLocalMoveX(collisionZoneCenter.x, transitionTime).SetEase(Ease.OutQuad);

			}
		


			if (tweenerWidthP != null) tweenerWidthP.Kill(false);
			if (tweenerHeightP != null) tweenerHeightP.Kill(false);
			if (tweenerWidthB != null) tweenerWidthB.Kill(false);
			if (tweenerHeightB != null) tweenerHeightB.Kill(false);

			// Target sizes come from the zone's world-space bounds, so they include any scaling.
			tweenerWidthP = DOTween.To(() => { return planeTarget._movementWidth; }, (float x) => { planeTarget._movementWidth = x; }, boxes[1].bounds.size.x, transitionTime);
			tweenerWidthB = DOTween.To(() => { return ballTarget._movementWidth; }, (float x) => { ballTarget._movementWidth = x; }, boxes[1].bounds.size.x, transitionTime);

			tweenerHeightP = DOTween.To(() => { return planeTarget._movementHeight; }, (float x) => { planeTarget._movementHeight = x; }, boxes[1].bounds.size.y, transitionTime);
			tweenerHeightB = DOTween.To(() => { return ballTarget._movementHeight; }, (float x) => { ballTarget._movementHeight = x; }, boxes[1].bounds.size.y, transitionTime);

			

			if (doMarkerChange)
			{
				// Moves the marker in x and y only, keeping its z, and gives it the matching zone
				// offset.
				marker.transform.position = new Vector3(newMarkerVector.x, newMarkerVector.y, marker.transform.position.z);
				marker.zoneOffset = new Vector3(newMarkerVector.x, newMarkerVector.y, 0);
			}

			collisionZoneOffset = onCollisionCenterOffset;
		}
	}
}
