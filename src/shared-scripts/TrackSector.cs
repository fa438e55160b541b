using UnityEngine;

// One stretch of the normal-mode track (built by GameLogic.BuildRuntimeTrack): its
// objects are on while the player is near the stretch and off when far before or
// behind it.
public class TrackSector : MonoBehaviour
{
	// shown from this far before the stretch: the marker stands 100 m ahead,
	// pickups grow in within 70 m and cars start within 50 m
	private const float SHOW_AHEAD = 100.0f;
	// and kept until this far behind it: the follow camera is 10 m behind the player
	private const float KEEP_BEHIND = 20.0f;

	public Player _player;
	public float _startZ;
	public float _endZ;
	public bool _initiallyEnabled;

	private GameLogic _gameLogic;
	private bool _shown;
	private bool _frozen;

	public void Init()
	{
		_gameLogic = GameObject.Find("GameLogic").GetComponent<GameLogic>();
		Reset();
	}

	public void Reset()
	{
		_frozen = false;
		Show(_initiallyEnabled);
	}

	// stops updating while the game is paused; GameLogic resumes without telling
	// the sectors, so they go on by themselves once the game runs again
	public void Freeze()
	{
		_frozen = true;
	}

	void Update()
	{
		if (_frozen)
		{
			if (_gameLogic.gameState == GameState.PAUSED || _gameLogic.gameState == GameState.TUTORIAL)
			{
				return;
			}
			_frozen = false;
		}

		float z = _player.position.z;
		bool near = z > _startZ - SHOW_AHEAD && z < _endZ + KEEP_BEHIND;
		if (near != _shown)
		{
			Show(near);
		}
	}

	void Show(bool shown)
	{
		_shown = shown;
		// GameLogic turned the whole track off, children too, before handing it out
		foreach (Transform child in transform)
		{
			child.gameObject.SetActiveRecursively(shown);
		}
	}
}
