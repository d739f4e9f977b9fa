/// <summary>
/// One level of the fixed data: its scene, the weapon it offers (0 = none) and the monster counts,
/// '@'-separated, at which a boss warning shows.
/// </summary>
public struct levelInfo
{
	public int id;
	public int scene;
	public int propweapon;
	public string warning;
	public int monstertotal;
}
