/*
 * Recycles its ChaseTtack children as an endless track. Each block increments
 * numberOfTracksToRandomize once the camera passes its end. Update then moves one random movable
 * block to z = totalTrackLength, and that move extends totalTrackLength. Separately,
 * TrackDefaultElements jumps forward by half the ground plane's z scale whenever the camera passes
 * it. Instance exposes the manager to the blocks.
 */
using UnityEngine;
using System.Collections;

public class ChaseTrackManager : MonoBehaviour {
	float _totalTrackLength;
	ChaseTtack[] tracks;
	int tracksNumber;
	public int trackToMove;
	int _numberOfTracksToRandomize;
	public static ChaseTrackManager Instance;
	public Camera playerCamera;
	GameObject trackDefaultElements;
	Vector3 trackDefaultElementsOriginalPos;
	float desloc = 0;
	int firstBlockIndex = 0;
	

	void Awake()
	{
		Instance = this;
		// Runs the setup during Awake so that tracks and firstBlockIndex exist before any Update;
		// Unity still calls Start again afterward.
		Start();
	}

	// Use this for initialization
	void Start () 
	{

		
		trackDefaultElements = GameObject.Find("TrackDefaultElements");
		trackDefaultElementsOriginalPos = trackDefaultElements.transform.position;
		tracksNumber = this.gameObject.transform.childCount;
		tracks = new ChaseTtack[tracksNumber];
		for (int i = 0; i < tracksNumber; i++) 
		{
			this.tracks[i] = this.gameObject.transform.GetChild(i).GetComponent(typeof(ChaseTtack)) as ChaseTtack;
		}
		for (int i = 0; i < tracksNumber; i++) 
		{
			// If several blocks are flagged firstBlock, the last one wins; if none is flagged,
			// index 0 is used.
			if (tracks[i].firstBlock)
				firstBlockIndex = i;
		}
		desloc = GameObject.Find("GroundPlaneCollision").transform.localScale.z / 2;
	}
	
	public void Reset()
	{
		trackDefaultElements.transform.position = trackDefaultElementsOriginalPos;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Moves a block only once more than tracksNumber minus 2 blocks are waiting, one move per
		// frame; with 5 blocks, the fourth passed block triggers a move and the counter drops to
		// 3.
		if (_numberOfTracksToRandomize > tracksNumber - 2) {
			--_numberOfTracksToRandomize;
			ArrayList list = new ArrayList();
			for (int i = 0; i < tracksNumber; i++) 
			{
				if (!tracks[i].firstBlock && tracks[i].canMove)
					list.Add(tracks[i]);
			}
				
			(list[Random.Range(0, list.Count)] as ChaseTtack).moveChaseTrack();
		}
		if (playerCamera.transform.position.z > trackDefaultElements.transform.position.z) 
		{
			trackDefaultElements.transform.position = new Vector3(trackDefaultElements.transform.position.x
			,trackDefaultElements.transform.position.y
			,trackDefaultElements.transform.position.z + desloc);
		}
	}
	
	/// <summary>
	/// Sets the total length to the first block's length and places every other block directly
	/// behind the first block, offset by its own length.
	/// </summary>
	public void ResetTracks()
	{
		_totalTrackLength = tracks[firstBlockIndex].gameObject.GetComponent<ModularBox>().zScale;
		for (int i = 0; i < tracksNumber; i++) 
		{
			if(i != firstBlockIndex)  
			tracks[i].transform.position = new Vector3(tracks[i].transform.position.x, tracks[i].transform.position.y, tracks[firstBlockIndex].transform.position.z - tracks[i].gameObject.GetComponent<ModularBox>().zScale);
		}
	}
	public float totalTrackLength
	{
		get { return _totalTrackLength; }
		set { _totalTrackLength = value; }
	}
	
	public int numberOfTracksToRandomize
	{
		get { return _numberOfTracksToRandomize; }
		set { _numberOfTracksToRandomize = value; }
	}
}
