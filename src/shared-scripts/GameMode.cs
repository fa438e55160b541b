public enum GameMode
{
	NormalMode,
	ChaseMode
}
