/// <summary>
/// One guild of a mode's guild ranking.
/// </summary>
public class ModeGuildRankInfo
{
    private int _guildSeq;
    public string _Name;
    public int _EmblemCode;
    public int _Rank;
    public int _Score;

    public ModeGuildRankInfo(int guildSeq, string name, int emblemCode, int rank, int score)
    {
        _guildSeq = guildSeq;
        _Name = name;
        _EmblemCode = emblemCode;
        _Rank = rank;
        _Score = score;
    }
}
