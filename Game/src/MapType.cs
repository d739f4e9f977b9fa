/// <summary>
/// Declares no members, so its default value is an unnamed zero.
/// </summary>
public enum MapType
{
}
