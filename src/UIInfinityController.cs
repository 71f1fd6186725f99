using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The infinity tower's data for its window (held by ModeInfinityManager): the ranking lists, the
/// hero's record, the round the next run starts at, the days left in the season and the last
/// season's result. EnterInfinity opens the window, StartInfinity starts a run.
/// </summary>
public class UIInfinityController
{
    /// <summary>
    /// The hero's rank and points in the last season.
    /// </summary>
    public class LastSeasonInfo
    {
        public int _Rank;
        public int _Point;

        public LastSeasonInfo(int rank, int point)
        {
            _Rank = rank;
            _Point = point;
        }
    }

    public List<ModeRankInfo> _LeagueRankInfoList = new List<ModeRankInfo>();
    public List<ModeRankInfo> _FriendRankInfoList = new List<ModeRankInfo>();
    public List<ModeGuildRankInfo> _GuildRankInfoList = new List<ModeGuildRankInfo>();
    public InfinityRewardInfo _MyRankInfo;
    public int _StartRound = 1;
    public int _RemainDay;

    public LastSeasonInfo _LastSeasonInfo;
    public UILastSeasonReward.SeasonReward _LastSeasonReward;
    public List<ModeRankInfo> _LastSeasonRankerList;

    public void SetLeagueRankInfoList(List<ModeRankInfo> list)
    {
        _LeagueRankInfoList = list;
    }

    public void SetFriendRankInfoList(List<ModeRankInfo> list)
    {
        _FriendRankInfoList = list;
    }

    public void SetGuildRankInfoList(List<ModeGuildRankInfo> list)
    {
        _GuildRankInfoList = list;
    }

    public void SetMyRankInfoList(InfinityRewardInfo myRankInfo)
    {
        _MyRankInfo = myRankInfo;
    }

    public void SetStartRound(int startRound)
    {
        _StartRound = startRound;
    }

    public void SetRemainDay(int remainDay)
    {
        _RemainDay = remainDay;
    }

    public void SetLastSeasonReward(LastSeasonInfo lastSeasonInfo, UILastSeasonReward.SeasonReward seasonReward, List<ModeRankInfo> rankerList)
    {
        _LastSeasonInfo = lastSeasonInfo;
        _LastSeasonReward = seasonReward;
        _LastSeasonRankerList = rankerList;
    }

    /// <summary>
    /// Asks the server for the tower's ranking and the hero's record, then opens the window.
    /// </summary>
    public void EnterInfinity()
    {
        ProtocolManager.Instance.modeProtocol.RequestInformInfinites((isInformed) =>
        {
            if (isInformed)
            {
                UIInfinity.Create();
            }
        });
    }

    /// <summary>
    /// Asks the server to start a run and, once it agrees, goes to the infinity tower.
    /// </summary>
    public void StartInfinity()
    {
        ProtocolManager.Instance.modeProtocol.RequestStartInfinite((isSuccess) =>
        {
            if (isSuccess)
            {
                SingletonGameObjectBase<SceneManager>.Instance.ChangeState(SceneType.ModeInfinity);
            }
        });
    }
}
