// The fixed data file writes these as their numbers.
public enum RandomRewardType
{
	COIN = 0,
	PET = 1,
}
