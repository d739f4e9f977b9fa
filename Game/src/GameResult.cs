/// <summary>
/// Declares just NONE, which is also the type's default zero value.
/// </summary>
public enum GameResult
{
	NONE,
}
