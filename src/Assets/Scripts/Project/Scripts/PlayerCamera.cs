using UnityEngine;

// The in-game follow camera: the project's MultiFollow, started and stopped by GameLogic,
// following whichever of the player's controllers (plane or ball) is active.
public class PlayerCamera : MultiFollow
{
	// set to jump to the followed place at the next update instead of easing there
	public bool ApplyInstantly;

	private Player _player;

	public void StartCamera(bool applyInstantly)
	{
		StartFollow();
		ApplyInstantly = applyInstantly;
	}

	public void StopCamera()
	{
		StopFollow();
	}

	private void Awake()
	{
		_player = GameObject.Find("Player").GetComponent<Player>();
	}

	private void Update()
	{
		target1 = _player.activeController.transform;
		if (ApplyInstantly)
		{
			ApplyInstantly = false;
			// MultiFollow's first update after StartFollow takes the place at once
			StartFollow();
		}
	}
}
