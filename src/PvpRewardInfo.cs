using System;
using System.Collections;

/// <summary>
/// The player's own PvP record: rank and ELO point among allRanker players, wins, losses and the
/// current winning streak, and the rank reward flags.
/// </summary>
public class PvpRewardInfo : ModeRewardInfo
{
    public int _Win;
    public int _Lose;
    public int _Winning;

    private int _charSeq;
    private int _totalPlayCount;
    private ModeGuildRewardInfo _guildRewardInfo;

    public PvpRewardInfo(int charSeq, int rank, int score, int win, int lose, int totalPlayCount, int allRanker, int winning, ModeGuildRewardInfo guildRewardInfo)
        : base(rank, score, allRanker)
    {
        _charSeq = charSeq;
        _Win = win;
        _Lose = lose;
        _totalPlayCount = totalPlayCount;
        _Winning = winning;
        _guildRewardInfo = guildRewardInfo;
    }

    /// <summary>
    /// Takes the reward flags the server sends, one number per grade.
    /// </summary>
    public void SetRankRewards(ArrayList rankRewards)
    {
        if (rankRewards == null)
            return;

        _RankRewards = new int[rankRewards.Count];
        for (int i = 0; i < rankRewards.Count; ++i)
        {
            _RankRewards[i] = Convert.ToInt32(rankRewards[i]);
        }
    }
}
