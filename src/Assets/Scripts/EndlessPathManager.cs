using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Builds an endless track from TrackPath children placed end to end along z. A random one is added
/// whenever the player is within 150 units of the end, and tracks left well behind are deactivated.
/// </summary>
public class EndlessPathManager : MonoBehaviour
{
	public Player		_player;
	
	private	float		_totalTrackLenght;						// current track start point is added into this
	private	TrackPath[]	_tracks;
	private List<TrackPath>	_randomTracks;						// List to  store all other trackPaths for Randomization
	private int			_tracksNumber;							// total trackPath number of child in Group
	private TrackPath	_currentTrack;							// Current Trackpath that is active
	private TrackPath	_prevoiusTrack;
	private TrackPath	_prevoiusTrack2;
	
	private	int			noOfTracksAdded;

	public static EndlessPathManager Instance;
	private	float		_pathgenerateDistance = 150;			// playerPositionToCallNewPath
	private	float		_pathDeacticvateDistance = 20;			// playerPositionToDeactivateOldPath


	void Awake()
	{
		Instance = this;
	}

	// Use this for initialization
	void Start () 
	{
		_tracks = GetComponentsInChildren<TrackPath>();		// Grabs all Track path from Children Into Tracks Eg : randomTrack_1, tutorial
		_randomTracks = new List<TrackPath>();				// initiate the Random track
		_tracksNumber = _tracks.Length;						// total number of tracks

		if(_player == null)
		{
			_player = GameObject.Find("Player").GetComponent("Player") as Player;
		}

		// Separate the Lists To 1. Tutorial 2. First Section
		int firstSection = 0;
		TrackPath tutorialTrack = null;
		for(int i = 0; i < _tracks.Length; i++)
		{
			if(_tracks[i].Tutorial)
			{
				tutorialTrack = _tracks[i];
			}
			else
			{
				_randomTracks.Add(_tracks[i]);
			}

			if(_tracks[i]._firstPath)
			{
				firstSection = i;
			}
		}

		DeactivateChild();

		// The tutorial track goes first only when that key is 1 and a tutorial child exists.
		if(DB.getIntForKey("KEY_FOR_LAUNCH_FIRST_TIME") == 1 && tutorialTrack != null)
		{
			PlaceTrack(tutorialTrack);
		}
		else
		{
			PlaceTrack(_tracks[firstSection]);
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		// if Player is in _pathSpawnWhenDistance from Path origin i.e Start pt.
		if(_player.position.z > _totalTrackLenght - _pathgenerateDistance )
		{
			// Shift the current to perious
			_prevoiusTrack2 = _prevoiusTrack;
			_prevoiusTrack = _currentTrack;
			
			// Remove last Played Path from Randomizer
			_randomTracks.Remove( _prevoiusTrack );
			// The last two placed tracks are removed from the pool, so neither repeats right away.
			_randomTracks.Remove( _prevoiusTrack2 );
			//Place new Track
			int randomElement = UnityEngine.Random.Range( 0 , _randomTracks.Count );
			_currentTrack = _randomTracks[ randomElement ];
			
			PlaceTrack( _currentTrack );

			// Once the number of placed tracks reaches the number of children minus one, the pool
			// is refilled with every non-tutorial track. The count is never reset, so from then on
			// the refill happens after every placement.
			if(noOfTracksAdded >= _tracksNumber - 1 )
			{	
				resetRandomTracks();
			}
		}

		//destroy old path		//if Prevoius Path "OUT" of slider range
		if(_prevoiusTrack2 == null)
			return;
		
		// The track two back is deactivated once the player is 20 units past its end, but only
		// while the previous track is active.
		if( _prevoiusTrack2._trackLengthEndPointInGlobalCoOrdinates + _pathDeacticvateDistance < _player.position.z )
		{	
			if( _prevoiusTrack.gameObject.activeInHierarchy == true )
			{
				_prevoiusTrack2.DeactivateTrack( );
				_prevoiusTrack2 = null;
			} 
		}
		
	}
	
	public void Reset()
	{
		Debug.Log("reset endlesspathmanager");
		
	}
	
	void DeactivateChild()
	{
		for(int i = 0; i < _tracksNumber; i++)
		{
			_tracks[i].gameObject.SetActive(false);
		}
	}

	void PlaceTrack(TrackPath track)
	{
		noOfTracksAdded++;
		
		track.gameObject.SetActive(true);

		// starting point of individual track. If there is an offset in groupTrak object which should be removed
		float individualTrackOffset = track.StartPoint.transform.position.z - track.gameObject.transform.position.z;

		// place track at total Lenght plus offsetIndivid
		_totalTrackLenght += track.PlaceTrackAtPosition(new Vector3(0, 0, _totalTrackLenght - individualTrackOffset ));
		_currentTrack = track;
	}
	
	void resetRandomTracks()
	{
		_randomTracks.Clear();
		_randomTracks = null;
		_randomTracks = new List<TrackPath>();
		for (int i = 0; i < _tracksNumber; i++) {
			if(!_tracks[i].Tutorial)
			{
				_randomTracks.Add(_tracks[i]);
			}
		}
	}
}
