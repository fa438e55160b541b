using UnityEngine;

// The in-game follow camera: the project's MultiFollow, started and stopped by GameLogic.
public class PlayerCamera : MultiFollow
{
	// set to jump to the followed place at the next update instead of easing there
	public bool ApplyInstantly;

	public void StartCamera(bool applyInstantly)
	{
		StartFollow();
		ApplyInstantly = applyInstantly;
	}

	public void StopCamera()
	{
		StopFollow();
	}

	private void Update()
	{
		if (ApplyInstantly)
		{
			ApplyInstantly = false;
			// MultiFollow's first update after StartFollow takes the place at once
			StartFollow();
		}
	}
}
