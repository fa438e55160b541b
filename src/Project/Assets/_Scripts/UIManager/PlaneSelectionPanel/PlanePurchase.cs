/*
 * Shows this object's children only while its world x is strictly between leftLimit and
 * rightLimit, and hides them otherwise.
 */
using UnityEngine;

public class PlanePurchase : MonoBehaviour {
	public float rightLimit;
	public float leftLimit;

	void Update(){
		if(transform.position.x > leftLimit && transform.position.x < rightLimit){
		foreach (Transform values in gameObject.transform)
		{		
				values.gameObject.SetActive(true);
			}

		}else{

			// Hiding is skipped when the first child is already inactive; this needs at least one
			// child.
			if(transform.GetChild(0).gameObject.activeSelf) {
				foreach (Transform values in gameObject.transform)
				{		
					values.gameObject.SetActive(false);
				}
			}

		}
	}

}
