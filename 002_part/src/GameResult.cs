public enum GameResult
{
	NONE,
}
