using System.Collections.Generic;

/// <summary>
/// What the client knows of one ranked mode (PvP, boss relay, infinity): the page of the ranking
/// it shows, the guild ranking, the player's own records, the season's days left and whether
/// last season's rewards wait to be taken.
/// </summary>
public class ModeInfo
{
    public List<ModeRewardInfo> _RewardInfoList = new List<ModeRewardInfo>();
    public List<ModeGuildRankInfo> _GuildRankInfoList = new List<ModeGuildRankInfo>();
    public int _ListType;
    public int _CurPage;
    public int _MaxPage;
    public int _InGameState;
    public int _RemainDay;

    private List<ModeRankInfo> _rankInfoList = new List<ModeRankInfo>();
    private bool _isLastSeasonReward;
    private bool _isLastSeasonGuildReward;

    public bool _IsLastSeasonReward { get { return _isLastSeasonReward; } }
    public bool _IsLastSeasonGuildReward { get { return _isLastSeasonGuildReward; } }

    public void SetSeasonReward(bool lastSeasonReward)
    {
        _isLastSeasonReward = lastSeasonReward;
    }

    public void SetSeasonGuildReward(bool lastSeasonGuildReward)
    {
        _isLastSeasonGuildReward = lastSeasonGuildReward;
    }

    public void SetRankInfoList(List<ModeRankInfo> rankInfoList)
    {
        _rankInfoList = rankInfoList;
    }

    public List<ModeRankInfo> GetRankInfoList()
    {
        return _rankInfoList;
    }

    public int GetRankInfoListCount()
    {
        return _rankInfoList == null ? 0 : _rankInfoList.Count;
    }

    public List<ModeGuildRankInfo> GetGuildRankInfoList()
    {
        return _GuildRankInfoList;
    }

    public int GetGuildRankInfoListCount()
    {
        return _GuildRankInfoList == null ? 0 : _GuildRankInfoList.Count;
    }
}
