// NONE first: until a battle sets it, LevelUpDown opens on the level limit.
public enum BackToMainType
{
	NONE,
	CHOOSELEVEL,
	BATTLEREADY,
}
