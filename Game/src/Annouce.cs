/// <summary>
/// One announcement from the notice list.
/// </summary>
public class Annouce
{
	public string title;
	public string content;
}
