/*
 * Animates a camera rig between the player camera's pose and a raised, pulled-back view, using
 * iTween. The rig is this object's parent: the parent is moved and aimed, while this child spins
 * about its own z axis during zoom-out. Two parameter sets, Near and Far, drive the same private
 * ZoomOut and ZoomIn routines, and the exposed durations let callers know how long each animation
 * lasts. Awake must find the player's plane and ball first, because both routines aim at whichever
 * of them is active.
 */
using UnityEngine;

public class CameraZoom : MonoBehaviour
{
	private GameObject planeObject;

	private GameObject ballObject;

	[SerializeField]
	private GameObject playerCam;

	[SerializeField]
	private float zoomHeightFar = 22f;

	[SerializeField]
	private float zoomZOffestFar = -20f;

	[SerializeField]
	private float zoomOutDurationFar = 2f;

	[SerializeField]
	private float zoomOutRotDurationFar = 1.5f;

	[SerializeField]
	private float zoomOutRotDelayFar = 0.5f;

	[SerializeField]
	private float zoomOutRotsIn360DegreeFar = 2f;

	[SerializeField]
	private float zoomInDurationFar = 2f;

	[SerializeField]
	private float zoomHeightNear = 22f;

	[SerializeField]
	private float zoomZOffestNear = -20f;

	[SerializeField]
	private float zoomOutDurationNear = 2f;

	[SerializeField]
	private float zoomOutRotDurationNear = 1.5f;

	[SerializeField]
	private float zoomOutRotDelayNear = 0.5f;

	[SerializeField]
	private float zoomOutRotsIn360DegreeNear = 2f;

	[SerializeField]
	private float zoomInDurationNear = 2f;

	public float ZoomInDurationNear
	{
		get
		{
			return this.zoomInDurationNear;
		}
	}

	public float ZoomOutDurationNear
	{
		get
		{
			return this.zoomOutDurationNear;
		}
	}

	public float ZoomInDurationFar
	{
		get
		{
			return this.zoomInDurationFar;
		}
	}

	public float ZoomOutRotDurationFar
	{
		get
		{
			return this.zoomOutRotDurationFar;
		}
	}

	/// <summary>
	/// Passing true to GetComponentsInChildren includes inactive children; indexing [0] throws if
	/// the "Player" object has no PlaneController or BallController beneath it.
	/// </summary>
	private void Awake()
	{
		GameObject player = GameObject.Find("Player");
		this.planeObject = player.GetComponentsInChildren<PlaneController>(true)[0].gameObject;
		this.ballObject = player.GetComponentsInChildren<BallController>(true)[0].gameObject;
	}

	public void ZoomOutNear()
	{
		this.ZoomOut(this.zoomHeightNear, this.zoomZOffestNear, this.zoomOutDurationNear, this.zoomOutRotDurationNear, this.zoomOutRotDelayNear, this.zoomOutRotsIn360DegreeNear);
	}

	public void ZoomOutFar()
	{
		this.ZoomOut(this.zoomHeightFar, this.zoomZOffestFar, this.zoomOutDurationFar, this.zoomOutRotDurationFar, this.zoomOutRotDelayFar, this.zoomOutRotsIn360DegreeFar);
	}

	/// <summary>
	/// Starts from the player camera's exact pose, so the move begins without a jump, and then
	/// eases up and back while keeping the player in view.
	/// </summary>
	private void ZoomOut(float zoomHeight, float zoomZOffest, float zoomOutDuration, float zoomOutRotDuration, float zoomOutRotDelay, float zoomOutRotsIn360Degree)
	{
		base.transform.parent.position = this.playerCam.transform.position;
		base.transform.parent.rotation = this.playerCam.transform.rotation;
		Transform playerTransform = this.GetPlayerTransform();
		// The target keeps this object's x, replaces y with zoomHeight and adds zoomZOffest to z;
		// with the defaults, a camera at (0,3,-5) heads for (0,22,-25).
		Vector3 position = base.transform.position;
		position.y = zoomHeight;
		position.z += zoomZOffest;
		iTween.MoveTo(base.transform.parent.gameObject, iTween.Hash(new object[]
		{
			"time",
			zoomOutDuration,
			"position",
			position,
			"easetype",
			iTween.EaseType.easeInOutExpo,
			"looktarget",
			playerTransform,
			"looktime",
			0f
		}));
		// RotateBy counts its amount in full turns, so the default of 2 spins this child twice
		// about z. The spin starts after the delay, while the parent is still moving.
		iTween.RotateBy(base.transform.gameObject, iTween.Hash(new object[]
		{
			"time",
			zoomOutRotDuration,
			"delay",
			zoomOutRotDelay,
			"z",
			zoomOutRotsIn360Degree,
			"easetype",
			iTween.EaseType.easeOutSine
		}));
	}

	public void ZoomInNear()
	{
		this.ZoomIn(this.zoomHeightNear, this.zoomZOffestNear, this.zoomInDurationNear);
	}

	public void ZoomInFar()
	{
		this.ZoomIn(this.zoomHeightFar, this.zoomZOffestFar, this.zoomInDurationFar);
	}

	/// <summary>
	/// Runs zoom-out in reverse: the parent jumps to the raised point, pitched 82 degrees downward,
	/// then eases back to the player camera's position and rotation over zoomInDuration.
	/// </summary>
	private void ZoomIn(float zoomHeight, float zoomZOffest, float zoomInDuration)
	{
		Vector3 position = this.playerCam.transform.position;
		base.transform.parent.rotation = Quaternion.Euler(new Vector3(82f, 0f, 0f));
		Transform playerTransform = this.GetPlayerTransform();
		// Vector3 is a value type, so cameraPosition keeps the camera's original coordinates while
		// position is changed into the raised starting point.
		Vector3 cameraPosition = position;
		position.y = zoomHeight;
		position.z += zoomZOffest;
		base.transform.parent.position = position;
		iTween.MoveTo(base.transform.parent.gameObject, iTween.Hash(new object[]
		{
			"time",
			zoomInDuration,
			"position",
			cameraPosition,
			"easetype",
			iTween.EaseType.easeOutQuint
		}));
		iTween.RotateTo(base.transform.parent.gameObject, iTween.Hash(new object[]
		{
			"time",
			zoomInDuration,
			"rotation",
			this.playerCam.transform,
			"easetype",
			iTween.EaseType.easeOutQuad
		}));
	}

	/// <summary>
	/// Prefers the plane when it is active, otherwise the ball, and returns null when neither is
	/// active.
	/// </summary>
	private Transform GetPlayerTransform()
	{
		Transform playerTransform = null;
		if (this.planeObject.activeSelf)
		{
			playerTransform = this.planeObject.transform;
		}
		else
		{
			if (this.ballObject.activeSelf)
			{
				playerTransform = this.ballObject.transform;
			}
		}
		return playerTransform;
	}
}
