/*
 * Blends the plane's movement height and tilt limit between normal and reduced values while it is
 * inside colliders tagged "HeightCheckpoint". Trigger enter and exit choose the target values, and
 * OnEnable resets them to normal. Update eases PlaneController's height toward the target and
 * passes the tilt target to the TiltControls found at Start.
 */
using UnityEngine;

public class PlaneHeightModifier : MonoBehaviour {
	
[SerializeField] public float normalHeight = 2f;
[SerializeField] public float modified = 1f;
[SerializeField] public float normalTiltAmount = 20f;
[SerializeField] public float modifiedTiltAmount = 10f;
	private float newHeight;
	private float newTiltAmount;
	private TiltControls tiltControls;
	public float lerpSpeed =1f;

	void Start () {
		tiltControls = (TiltControls) FindObjectOfType(typeof(TiltControls));
	}

	void OnEnable()
	{
		newHeight = normalHeight;
		newTiltAmount = normalTiltAmount;
	}
    private void OnTriggerEnter (Collider other ) {
		if (other.tag == "HeightCheckpoint") {
			newHeight = modified;
			newTiltAmount = modifiedTiltAmount;
		}
	}
	private void OnTriggerExit (Collider other ) {
		if (other.tag == "HeightCheckpoint") {
			newHeight = normalHeight;
			newTiltAmount = normalTiltAmount;
		}
	}

	void Update()
	{
		// With lerpSpeed 1 the height jumps to the target at once. At 0.5, each frame closes half
		// of the remaining gap.
		GetComponent<PlaneController>().movementHeight = Mathf.Lerp(GetComponent<PlaneController>().movementHeight, newHeight, lerpSpeed);
		tiltControls.setMaxAngleY(newTiltAmount);
		
	}

}
