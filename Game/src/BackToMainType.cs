// NONE first: until a battle sets it, LevelUpDown keeps its page (the first), on the level limit if that page holds it.
public enum BackToMainType
{
	NONE,
	CHOOSELEVEL,
	BATTLEREADY,
}
