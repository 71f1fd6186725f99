using System.Collections.Generic;

/// <summary>
/// What the client holds of one mode (PVP, boss relay, infinity): the ranking page shown (list
/// type, page, last page) with its rankers and guilds, the hero's standing, the in-game state,
/// the days left in the season and whether last season's rewards wait.
/// </summary>
public class ModeInfo
{
    public List<ModeRewardInfo> _RewardInfoList;
    public List<ModeGuildRankInfo> _GuildRankInfoList;
    public int _ListType;
    public int _CurPage = 1;
    public int _MaxPage = 1;
    public int _InGameState;
    public int _RemainDay;
    public bool _IsLastSeasonReward;
    public bool _IsLastSeasonGuildReward;

    private List<ModeRankInfo> _rankInfoList;

    public void SetRankInfoList(List<ModeRankInfo> rankInfoList)
    {
        _rankInfoList = rankInfoList;
    }

    public List<ModeRankInfo> GetRankInfoList()
    {
        return _rankInfoList ?? new List<ModeRankInfo>();
    }

    public int GetRankInfoListCount()
    {
        return _rankInfoList == null ? 0 : _rankInfoList.Count;
    }

    public List<ModeGuildRankInfo> GetGuildRankInfoList()
    {
        return _GuildRankInfoList ?? new List<ModeGuildRankInfo>();
    }

    public int GetGuildRankInfoListCount()
    {
        return _GuildRankInfoList == null ? 0 : _GuildRankInfoList.Count;
    }

    public void SetSeasonReward(bool isLastSeasonReward)
    {
        _IsLastSeasonReward = isLastSeasonReward;
    }

    public void SetSeasonGuildReward(bool isLastSeasonGuildReward)
    {
        _IsLastSeasonGuildReward = isLastSeasonGuildReward;
    }
}
