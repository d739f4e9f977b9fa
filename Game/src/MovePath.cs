/// <summary>
/// Move2, the default, is the only path along which MonsterFather moves itself.
/// </summary>
public enum MovePath
{
	Move2,
	JUMP,
	ARRIVE,
}
