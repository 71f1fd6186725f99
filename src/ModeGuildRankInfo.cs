/// <summary>
/// One line of a mode's guild ranking.
/// </summary>
public class ModeGuildRankInfo
{
    public int _Seq;
    public string _Name;
    public int _EmblemCode;
    public int _Rank;
    public int _Score;

    public ModeGuildRankInfo(int seq, string name, int emblemCode, int rank, int score)
    {
        _Seq = seq;
        _Name = name;
        _EmblemCode = emblemCode;
        _Rank = rank;
        _Score = score;
    }
}
