/*
 * Spins its object each frame by _rotationSpeed degrees per second on each axis; the default is 60
 * about y.
 */
using UnityEngine;

public class Rotator : MonoBehaviour
{
	public Vector3 _rotationSpeed = new Vector3(0f, 60f, 0f);

	private void Start()
	{
	}

	private void Update()
	{
		base.transform.Rotate(this._rotationSpeed.x * Time.deltaTime, this._rotationSpeed.y * Time.deltaTime, this._rotationSpeed.z * Time.deltaTime);
	}
}
