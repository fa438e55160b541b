public enum ChaseModeGoals
{
	Tokens,
	Stunts,
	Obstacles,
	Free
}
