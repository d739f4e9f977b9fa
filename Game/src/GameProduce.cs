/// <summary>
/// The battle phase: GameControl's skills fire only in GAMING, and WAITTOSTART is the default.
/// </summary>
public enum GameProduce
{
	WAITTOSTART,
	GAMING,
}
