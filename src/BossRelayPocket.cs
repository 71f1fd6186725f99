/// <summary>
/// One reward pocket of a boss relay run: the reward row, how many pockets were opened, the boss
/// kills in the last pocket, and the item it holds.
/// </summary>
public class BossRelayPocket
{
    public int _RewardCode;
    public int _OpenCount;
    public int _MonsterKillCount;
    public TempItemInfo _Item;

    public BossRelayPocket(int rewardCode, int openCount, int monsterKillCount, TempItemInfo item)
    {
        _RewardCode = rewardCode;
        _OpenCount = openCount;
        _MonsterKillCount = monsterKillCount;
        _Item = item;
    }
}
