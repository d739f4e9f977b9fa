/// <summary>
/// The reward of one calendar day: rewarditem is "id*count,..." and rewardweapon a weapon id (0 = none).
/// </summary>
public struct dailyReward
{
	public int id;
	public string itemname;
	public string iconname;
	public string rewarditem;
	public int rewardweapon;
}
