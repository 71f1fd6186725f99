using System.Collections;

/// <summary>
/// The top player of one PVP category (most wins, losses, winning streak ...): the server's entry
/// holds the name, the class code and the count.
/// </summary>
public class SpecialRanker
{
    public SpecialRankType _RankType;
    public string _Name;
    public int _ClassCode;
    public int _Count;

    public SpecialRanker(ArrayList ranker, SpecialRankType rankType)
    {
        _RankType = rankType;
        _Name = ranker[0] == null ? string.Empty : ranker[0].ToString();
        _ClassCode = System.Convert.ToInt32(ranker[1]);
        _Count = System.Convert.ToInt32(ranker[2]);
    }
}
