/// <summary>
/// Holds a StartMenu reference; Global keeps one instance in netsavedate.
/// </summary>
public class NetSaveDate
{
	public StartMenu startmenu;
}
