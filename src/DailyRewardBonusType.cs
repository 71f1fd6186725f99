/// <summary>
/// Daily reward bonus kinds: Daily_Gold is 0 and Daily_HeroCoin is 1.
/// </summary>
public enum DailyRewardBonusType
{
	Daily_Gold,
	Daily_HeroCoin
}
