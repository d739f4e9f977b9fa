// NONE first: a wheel stands still until SetDir turns it.
public enum Dir
{
	NONE,
	LEFT,
	RIGHT,
}
