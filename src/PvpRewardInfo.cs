using System.Collections;

/// <summary>
/// The hero's PVP season: place among all rankers, score, wins, losses, games, the winning streak,
/// the guild's standing and the rank rewards of the season.
/// </summary>
public class PvpRewardInfo : ModeRewardInfo
{
    public int _CharSeq;
    public int _Rank;
    public int _Score;
    public int _Win;
    public int _Lose;
    public int _Total;
    public int _AllRanker;
    public int _Winning;
    public ModeGuildRewardInfo _GuildRewardInfo;

    /// <summary>
    /// The season's rank rewards as the server lists them.
    /// </summary>
    public ArrayList _RankRewards;

    public PvpRewardInfo(int charSeq, int rank, int score, int win, int lose, int total, int allRanker, int winning, ModeGuildRewardInfo guildRewardInfo)
    {
        _CharSeq = charSeq;
        _Rank = rank;
        _Score = score;
        _Win = win;
        _Lose = lose;
        _Total = total;
        _AllRanker = allRanker;
        _Winning = winning;
        _GuildRewardInfo = guildRewardInfo;
    }

    public void SetRankRewards(ArrayList rankRewards)
    {
        _RankRewards = rankRewards;
    }
}
