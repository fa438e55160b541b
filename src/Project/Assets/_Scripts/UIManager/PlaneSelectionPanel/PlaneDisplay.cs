/*
 * Shows a 3D preview of the selected plane. A helper child tilted 22 degrees holds the model, and
 * this object spins it around the vertical axis. Each PLANE_SELECTED message replaces the model,
 * while the panel is enabled.
 */
using UnityEngine;

public class PlaneDisplay : MonoBehaviour
{
	
	private GameObject displayObject;
	private GameObject rotationHelper;
	
	private float rotationSpeedModifier = 10.0f;
	private float scaleFactor = 0.9f;
	
	private void Awake()
	{
		rotationHelper = new GameObject("Rotation Helper");
		rotationHelper.transform.parent = transform;
		// The tilt sits on the helper, so the spin on this transform keeps the model leaning at a
		// fixed angle.
		rotationHelper.transform.Rotate(Vector3.forward, 22);
		
		rotationHelper.transform.localPosition = Vector3.zero;
	}
	
	private void Update()
	{
		// Spins at rotationSpeedModifier degrees per second; 0 stops the spin.
		if (rotationSpeedModifier != 0)
		{
			transform.Rotate(Vector3.up, Time.deltaTime * rotationSpeedModifier);
		}
	}
	
	private void OnEnable()
	{
		Messenger.AddListener<PlaneInfo>("GameMessage.PLANE_SELECTED", DisplayPlane);
	}
	
	private void OnDisable()
	{
		Messenger.RemoveListener<PlaneInfo>("GameMessage.PLANE_SELECTED", DisplayPlane);
	}
	
	public void DisplayPlane(PlaneInfo info)
	{
		Debug.Log ("Information : " +info.prefab);
		// Without a prefab, the error is logged and the current model is left in place.
		if (info.prefab == null)
        {
            Debug.LogError("Plane with the name " + PlaneIdentifier.GetName(info.id) + " has no prefab assigned");
			return;
		}

		if (displayObject != null)
        {
            Destroy(displayObject);
		}

        displayObject = (GameObject)GameObject.Instantiate(info.prefab);
		Debug.Log ("Information : " +info.prefab);
        // Setting parent keeps the world pose and so changes localRotation; restoring the prefab's
        // own local rotation afterwards makes it relative to the tilted helper.
        Quaternion originalRotation = displayObject.transform.localRotation;
        
        displayObject.name = PlaneIdentifier.GetName(info.id);
        displayObject.transform.parent = rotationHelper.transform;
        displayObject.transform.localPosition = Vector3.zero;
        displayObject.transform.localScale = new Vector3(scaleFactor, scaleFactor, scaleFactor);
        displayObject.transform.localRotation = originalRotation;

        displayObject.SetActive(true);
	}
	
}
