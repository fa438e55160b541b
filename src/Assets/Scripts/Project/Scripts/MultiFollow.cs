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
		float num;
		if (!this._firstUpdate)
		{
			num = this.takeOverSpeed * Time.deltaTime;
		}
		else
		{
			num = 1f;
			this._firstUpdate = false;
		}
		Vector3 a = new Vector3(this.target1.position.x * (1f - this.target2PosAmount.x) + this.target2.position.x * this.target2PosAmount.x, this.target1.position.y * (1f - this.target2PosAmount.y) + this.target2.position.y * this.target2PosAmount.y, this.target1.position.z * (1f - this.target2PosAmount.z) + this.target2.position.z * this.target2PosAmount.z);
		Vector3 b = new Vector3(this.target1.eulerAngles.x - this.offsetLookUpwardsAngle, this.target1.eulerAngles.y, this.target1.eulerAngles.z);
		Vector3 eulerAngles = base.transform.eulerAngles;
		bool flag = this.takeOverXRotation;
		if (flag)
		{
			eulerAngles.x = Mathf.LerpAngle(eulerAngles.x, b.x, num);
		}
		else
		{
			eulerAngles.x = 0f;
		}
		bool flag2 = this.takeOverYRotation;
		if (flag2)
		{
			eulerAngles.y = Mathf.LerpAngle(eulerAngles.y, b.y, num);
		}
		else
		{
			eulerAngles.y = 0f;
		}
		Quaternion rotation = Quaternion.Euler(eulerAngles.x, eulerAngles.y, 0f);
		a += rotation * Vector3.up * this.offsetVerticalPos;
		base.transform.position = a;
		base.transform.position -= rotation * Vector3.forward * this.distance;
		base.transform.position = new Vector3(base.transform.position.x, base.transform.position.y, base.transform.position.z);
		base.transform.LookAt(a);
		bool flag3 = this.takeOverZRotation;
		if (flag3)
		{
			float angle = 0.25f * ((this.target2.localEulerAngles.z <= 180f) ? this.target2.localEulerAngles.z : (this.target2.localEulerAngles.z - 360f));
			base.transform.Rotate(0f, 0f, angle);
		}
	}
}
