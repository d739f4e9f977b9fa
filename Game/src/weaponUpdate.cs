/// <summary>
/// One upgrade level of a weapon (1 to the weapon's maxlevel).
/// </summary>
public struct weaponUpdate
{
	public int weaponid;
	public int level;
}
