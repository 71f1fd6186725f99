/// <summary>
/// The standing of the player's guild in a mode's guild ranking.
/// </summary>
public class ModeGuildRewardInfo
{
    private int _guildSeq;
    private int _emblemCode;
    private string _name;
    private int _rank;
    private int _score;

    public ModeGuildRewardInfo(int guildSeq, int emblemCode, string name, int rank, int score)
    {
        _guildSeq = guildSeq;
        _emblemCode = emblemCode;
        _name = name;
        _rank = rank;
        _score = score;
    }
}
