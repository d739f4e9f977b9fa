/// <summary>
/// One playable role; rPrice is its price in diamonds.
/// </summary>
public struct Role
{
	public int id;
	public string name;
	public string note;
	public int rPrice;
}
