/// <summary>
/// One line of the raid ranking.
/// </summary>
public class RaidRankerInfo
{
    public int _UserSeq;
    public int _CharSeq;
    public int _ClassCode;
    public string _Name;
    public int _Level;
    public int _ParagonLevel;
    public int _Vip;
    public long _Score;
    public string _ScoreUnit;
    public int _Rank;

    public RaidRankerInfo(int userSeq, int charSeq, int classCode, string name, int level, int paragonLevel, int vip, string score, int rank)
    {
        _UserSeq = userSeq;
        _CharSeq = charSeq;
        _ClassCode = classCode;
        _Name = name;
        _Level = level;
        _ParagonLevel = paragonLevel;
        _Vip = vip;
        RaidRankInfo.SplitScore(score, out _Score, out _ScoreUnit);
        _Rank = rank;
    }
}
