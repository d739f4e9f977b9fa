// DOWN first: on a fresh open the bar, reset to the top, slides down to its first target.
public enum MoveDirection
{
	DOWN,
	UP,
}
