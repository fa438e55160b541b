/*
 * Runs a short scripted scroll. Each frame it passes a growing horizontal offset to the scroll
 * view, in the direction chosen by moveScroll (1 left, 2 right). When the offset reaches 75 it
 * removes itself and turns movement back on.
 */
using UnityEngine;

public class ScrollMoveOnButton : MonoBehaviour {
		private float limit;
		private ScrollMovementAttachment ScrollMovementAttachmentobject;
		private UIScrollView scrollViewObj;
	
		void Start () {
				limit = 0f;
				scrollViewObj = gameObject.GetComponent<UIScrollView> ();
				ScrollMovementAttachmentobject = gameObject.GetComponent<ScrollMovementAttachment> ();
				// User movement stays off until a scripted scroll finishes and sets it back to
				// true.
				ScrollMovementAttachmentobject.movement = false;
		}
	
	
		void Update () {
				if (ScrollMovementAttachmentobject.moveScroll == 1 && limit > -75) {
						scrollViewObj.moveOnButtonClick (new Vector3 (limit, 0f, 0f));
						// Offsets run 0, -4, … -72; after the 19th call limit becomes -76, which
						// ends the scroll.
						limit -= 4;
						if (limit <= -75) {
							Destroy (gameObject.GetComponent("ScrollMoveOnButton"));
                            ScrollMovementAttachmentobject.movement = true;
                        }
				}
		
				if (ScrollMovementAttachmentobject.moveScroll == 2 && limit < 75) {
						scrollViewObj.moveOnButtonClick (new Vector3 (limit, 0f, 0f));
						limit += 4;
						if (limit >= 75) {
							// Only this branch clears moveScroll before the component removes
							// itself.
							ScrollMovementAttachmentobject.moveScroll = 0;
							Destroy (gameObject.GetComponent("ScrollMoveOnButton"));
                            ScrollMovementAttachmentobject.movement = true;
                    }
				}
		}
}
