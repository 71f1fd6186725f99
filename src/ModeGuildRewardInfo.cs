/// <summary>
/// The hero's guild in a mode's season: its place and score.
/// </summary>
public class ModeGuildRewardInfo
{
    public int _Seq;
    public int _EmblemCode;
    public string _Name;
    public int _Rank;
    public int _Score;

    public ModeGuildRewardInfo(int seq, int emblemCode, string name, int rank, int score)
    {
        _Seq = seq;
        _EmblemCode = emblemCode;
        _Name = name;
        _Rank = rank;
        _Score = score;
    }
}
