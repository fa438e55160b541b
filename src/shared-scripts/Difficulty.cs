public enum Difficulty
{
	BEGINNER,
	EXPERT,
	HARAKIRI
}
