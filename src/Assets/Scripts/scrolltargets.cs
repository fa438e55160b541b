/*
 * Looks up both scroll buttons by name once, then points their UIButtonMessage at Target when
 * click runs.
 */
using UnityEngine;

public class scrolltargets : MonoBehaviour {
	private GameObject left;
	private GameObject right;
	public GameObject Target;
	
	void Start () {
		left = GameObject.Find ("scrollleft_button");
		right = GameObject.Find ("scrollright_button");

	}
	
	void Update () {
	}

	void click(){
		left.GetComponent<UIButtonMessage> ().target = Target;
		right.GetComponent<UIButtonMessage> ().target = Target;
		}
	}
