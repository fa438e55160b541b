using UnityEngine;

/// <summary>
/// One track section. Its length comes from its ModularBox and is fixed in Awake.
/// </summary>
public class TrackPath : MonoBehaviour
{
	public bool _firstPath;

	private GameObject _startPoint;		// calculate the start point

	public float _trackLength;				// track Lenght
	public float _trackLengthEndPointInGlobalCoOrdinates;

	[SerializeField]
	private bool _tutorial;


	void Awake()
	{
		_startPoint = this.gameObject.GetComponent<ModularBox>().start;		// Gets the start position
		_trackLength = this.gameObject.GetComponent<ModularBox>().zScale;	// track length
	}

	/// <summary>
	/// Puts the section origin at POS and returns the length so the caller can advance its running
	/// end. The stored end is POS.z plus that length.
	/// </summary>
	public float PlaceTrackAtPosition(Vector3 POS)
	{
		this.gameObject.transform.position = POS;	// place track at POS
		_trackLengthEndPointInGlobalCoOrdinates = POS.z + _trackLength;	// update the end point in global coordinates

		return _trackLength;
	}

	public void DeactivateTrack()  // Simple Deactivate
	{
		this.gameObject.SetActive(false);
	}

	public GameObject StartPoint
	{
		get { return _startPoint; }
	}

	public bool Tutorial
	{
		get { return _tutorial; }
	}

}
