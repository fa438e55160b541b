/*
 * Places a camera behind a blend of two targets every LateUpdate and turns it toward that point.
 * The blend is per axis: target2PosAmount.x of 0.25, with target1 at x 0 and target2 at x 8, gives
 * x 2. Pitch and yaw ease toward target1's angles, and roll partly follows target2. StartFollow
 * and StopFollow switch the component on and off, and StartFollow makes the next frame snap into
 * place.
 */
using UnityEngine;

public class MultiFollow : MonoBehaviour
{
	public Transform target1;

	public Transform target2;

	public float offsetVerticalPos;

	public float offsetLookUpwardsAngle;

	public Vector3 target2PosAmount = new Vector3(0f, 0f, 0f);

	public Vector3 target2RotAmount = new Vector3(0f, 0f, 0f);

	public bool takeOverXRotation = true;

	public bool takeOverYRotation = true;

	public bool takeOverZRotation = true;

	public float takeOverSpeed = 3f;

	public float distance = 10f;

	private bool _firstUpdate = true;

	public void StartFollow()
	{
		base.enabled = true;
		this._firstUpdate = true;
	}

	public void StopFollow()
	{
		base.enabled = false;
	}

	private void LateUpdate()
	{
		Util.Assert(this.target1 != null, "target1 != null");
		Util.Assert(this.target2 != null, "target2 != null");
		float takeOverAmount;
		// On the first frame the amount is 1, so the angles snap to the target. After that, each
		// frame covers takeOverSpeed * deltaTime of the remaining angle, which is about 5% per
		// frame at 3 and 60 fps.
		if (!this._firstUpdate)
		{
			takeOverAmount = this.takeOverSpeed * Time.deltaTime;
		}
		else
		{
			takeOverAmount = 1f;
			this._firstUpdate = false;
		}
		Vector3 targetPosition = new Vector3(this.target1.position.x * (1f - this.target2PosAmount.x) + this.target2.position.x * this.target2PosAmount.x, this.target1.position.y * (1f - this.target2PosAmount.y) + this.target2.position.y * this.target2PosAmount.y, this.target1.position.z * (1f - this.target2PosAmount.z) + this.target2.position.z * this.target2PosAmount.z);
		// offsetLookUpwardsAngle is subtracted from target1's pitch, so positive values tilt the
		// view upward.
		Vector3 targetEulerAngles = new Vector3(this.target1.eulerAngles.x - this.offsetLookUpwardsAngle, this.target1.eulerAngles.y, this.target1.eulerAngles.z);
		Vector3 eulerAngles = base.transform.eulerAngles;
		if (this.takeOverXRotation)
		{
			eulerAngles.x = Mathf.LerpAngle(eulerAngles.x, targetEulerAngles.x, takeOverAmount);
		}
		else
		{
			eulerAngles.x = 0f;
		}
		if (this.takeOverYRotation)
		{
			eulerAngles.y = Mathf.LerpAngle(eulerAngles.y, targetEulerAngles.y, takeOverAmount);
		}
		else
		{
			eulerAngles.y = 0f;
		}
		Quaternion rotation = Quaternion.Euler(eulerAngles.x, eulerAngles.y, 0f);
		// The offsets use the eased rotation with roll zero: the look point rises
		// offsetVerticalPos along the camera's up, and the camera sits distance units behind it
		// along its forward.
		targetPosition += rotation * Vector3.up * this.offsetVerticalPos;
		base.transform.position = targetPosition;
		base.transform.position -= rotation * Vector3.forward * this.distance;
		base.transform.position = new Vector3(base.transform.position.x, base.transform.position.y, base.transform.position.z);
		base.transform.LookAt(targetPosition);
		if (this.takeOverZRotation)
		{
			// Maps target2's local z into the range -180 to 180 and applies a quarter of it as
			// roll, so 340 becomes -20 and gives a roll of -5 degrees.
			float angle = 0.25f * ((this.target2.localEulerAngles.z <= 180f) ? this.target2.localEulerAngles.z : (this.target2.localEulerAngles.z - 360f));
			base.transform.Rotate(0f, 0f, angle);
		}
	}
}
