using System.Collections.Generic;

/// <summary>
/// The game's fixed data, read by Global.InitLocalDB from StreamingAssets/LocalData.json. An
/// unknown id gives the record's default (id 0). Reward items are "id*count": ids coinItem and
/// diamondItem pay coins and diamonds, any other id is a bag item (1-3 the battle items).
/// </summary>
public class LocalDB
{
	public List<weaponInfo> weapons = new List<weaponInfo> ();
	public List<weaponUpdate> weaponUpdates;
	// Per weapon id: three stat blocks, each maxlevel long.
	public Dictionary<string, List<float>> weaponUI;
	public List<levelInfo> levels;
	public List<Role> roles;
	public List<dailyReward> dailyRewards;
	public List<RandomReward> randomRewardList;
	public int coinItem;
	public int diamondItem;
	// The big gift (prop 0015) in the "id*count,..." form.
	public string bigGift;

	public weaponInfo getWeaponInfo (int id)
	{
		return weapons.Find (w => w.id == id);
	}

	public weaponUpdate getWeaponupdateInfo (int weaponId, int level)
	{
		return weaponUpdates.Find (u => u.weaponid == weaponId && u.level == level);
	}

	public List<float> getWeaponUI (int weaponId)
	{
		return weaponUI [weaponId.ToString ()];
	}

	public levelInfo getlevelInfo (int level)
	{
		return levels.Find (l => l.id == level);
	}

	public Role getRoleInfo (int id)
	{
		return roles.Find (r => r.id == id);
	}

	public dailyReward getDailyrewardInfo (int day)
	{
		return dailyRewards.Find (d => d.id == day);
	}

	public RandomReward GetRandomRewardById (int id)
	{
		return randomRewardList.Find (r => r.id == id);
	}
}
