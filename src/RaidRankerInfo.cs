/// <summary>
/// One player of the boss raid ranking. The server sends the damage score as text, since it may
/// pass the int range; it is kept as a number and a unit (GameUtil.SplitScore).
/// </summary>
public class RaidRankerInfo
{
    public int _UserSeq;
    public int _CharSeq;
    public int _ClassCode;
    public string _Name;
    public int _Vip;
    public int _Score;
    public string _ScoreUnit;
    public int _Rank;

    private int _level;
    private int _paragonLevel;

    public RaidRankerInfo(int userSeq, int charSeq, int classCode, string name, int level, int paragonLevel, int vip, string score, int rank)
    {
        _UserSeq = userSeq;
        _CharSeq = charSeq;
        _ClassCode = classCode;
        _Name = name;
        _level = level;
        _paragonLevel = paragonLevel;
        _Vip = vip;
        GameUtil.SplitScore(score, out _Score, out _ScoreUnit);
        _Rank = rank;
    }
}
