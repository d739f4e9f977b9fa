public enum FlghtGameResult
{
	NONE,
}
