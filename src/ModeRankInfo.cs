/// <summary>
/// One player of a mode's ranking (league, friends, season): who, with which hero, and the point
/// and rank; the league is given only by the lists that have one.
/// </summary>
public class ModeRankInfo
{
    public int _userSeq;
    public int _charSeq;
    public int _charCode;
    public string _name;
    private int _level;
    private int _paragonLevel;
    public int _vip;
    public int _score;
    public int _rank;
    private int _league;

    public ModeRankInfo(int userSeq, int charSeq, int charCode, string name, int level, int paragonLevel, int vip, int score, int rank, int league = 0)
    {
        _userSeq = userSeq;
        _charSeq = charSeq;
        _charCode = charCode;
        _name = name;
        _level = level;
        _paragonLevel = paragonLevel;
        _vip = vip;
        _score = score;
        _rank = rank;
        _league = league;
    }
}
