/// <summary>
/// One weapon of the fixed data. A bulletcount over 1000 means unlimited ammo; limited weapons buy
/// bulletcount more shots for bulletmoney coins.
/// </summary>
public struct weaponInfo
{
	public int id;
	public string name;
	public string image;
	public string region;
	public int atlasasset;
	public int bulletcount;
	public int bulletmoney;
	public int maxlevel;
}
