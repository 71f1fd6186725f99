/// <summary>
/// The player's own standing in a ranked mode: rank, score and how many players are ranked. The
/// base of each mode's record (PvpRewardInfo ...); the rank reward flags are filled by the modes
/// that have them.
/// </summary>
public class ModeRewardInfo
{
    public int _Rank;
    public int _Score;
    public int _AllRanker;
    /// <summary>
    /// One flag per grade, indexed by grade minus one: 1 once that grade's reward is taken.
    /// </summary>
    public int[] _RankRewards = new int[0];

    public ModeRewardInfo()
    {
    }

    public ModeRewardInfo(int rank, int score, int allRanker)
    {
        _Rank = rank;
        _Score = score;
        _AllRanker = allRanker;
    }
}
