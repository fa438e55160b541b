/// <summary>
/// Static, so the value lasts across scene loads for the whole run.
/// </summary>
public static class Global
{
	// the game's volume, given to the music and the sound effects
	public static float Volume = 1.0f;
}
