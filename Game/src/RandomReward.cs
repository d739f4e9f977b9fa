/// <summary>
/// One random reward entry; LocalDB finds it by id in randomRewardList.
/// </summary>
public struct RandomReward
{
	public int id;
	public RandomRewardType type;
	public int coinCount;
}
