/// <summary>
/// One line of a mode ranking (PVP, boss relay, infinity): who, at which level, score and place;
/// the league where the list is one.
/// </summary>
public class ModeRankInfo
{
    public int _userSeq;
    public int _charSeq;
    public int _charCode;
    public string _name;
    public int _level;
    public int _paraLevel;
    public int _vip;
    public int _score;
    public int _rank;
    public int _league;

    public ModeRankInfo(int userSeq, int charSeq, int charCode, string name, int level, int paraLevel, int vip, int score, int rank, int league = 0)
    {
        _userSeq = userSeq;
        _charSeq = charSeq;
        _charCode = charCode;
        _name = name;
        _level = level;
        _paraLevel = paraLevel;
        _vip = vip;
        _score = score;
        _rank = rank;
        _league = league;
    }
}
