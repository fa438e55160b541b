/*
 * At Start, scales this object to 1136 by 640 or 2048 by 1536 for those exact screen widths, and
 * to 1024 by 768 for any other width.
 */
using UnityEngine;

public class ResolutionCheck : MonoBehaviour {

	// Use this for initialization
	void Start () {
        if (Screen.width == 1136) {
            this.gameObject.transform.localScale = new Vector3(1136, 640, 1);
        }
        else if (Screen.width == 2048) {
            this.gameObject.transform.localScale = new Vector3(2048, 1536, 1);
        }
        else {
            this.gameObject.transform.localScale = new Vector3(1024, 768, 1);
        }
	}
}
