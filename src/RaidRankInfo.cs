/// <summary>
/// The player's own boss raid standing (this season's or the last one's): rank among allRanker
/// players and the damage score, kept as a number and a unit (GameUtil.SplitScore).
/// </summary>
public class RaidRankInfo
{
    public int _Rank;
    public int _Score;
    public string _ScoreUnit;
    public int _AllRanker;

    public RaidRankInfo(int rank, string score, int allRanker)
    {
        _Rank = rank;
        GameUtil.SplitScore(score, out _Score, out _ScoreUnit);
        _AllRanker = allRanker;
    }
}
