using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The boss relay's data (held by ModeBossRelayManager): the ranking lists, the hero's record and
/// league, promotion, the days left in the season and the last season's result. EnterBossRelay
/// starts a run; EndBossRelay reports how the run ended.
/// </summary>
public class UIBossRelayController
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
    public RelayRewardInfo _MyRankInfo;
    public bool _IsPromotion;
    public int _RemainDay;

    public LastSeasonInfo _LastSeasonInfo;
    public UILastSeasonReward.SeasonReward _LastSeasonReward;
    public List<ModeRankInfo> _LastSeasonRankerList;

    /// <summary>
    /// Result of the last run: monsters killed and, for each monster left, the share of its HP
    /// lost (percent).
    /// </summary>
    public int _DiedMonsterCount;
    public ArrayList _HpRemainMonsters;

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

    public void SetMyRankInfoList(RelayRewardInfo myRankInfo)
    {
        _MyRankInfo = myRankInfo;
    }

    public void SetPromotionLeague(bool isPromotion)
    {
        _IsPromotion = isPromotion;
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
    /// Asks the server for the hero's record (the league the run's rounds come from), then to
    /// start a run and, once it agrees, goes to the boss relay.
    /// </summary>
    public void EnterBossRelay()
    {
        ProtocolManager.Instance.modeProtocol.RequestInformBossRelays((isInformed) =>
        {
            if (!isInformed)
            {
                return;
            }
            ProtocolManager.Instance.modeProtocol.RequestStartBossRelay((isSuccess) =>
            {
                if (isSuccess)
                {
                    SingletonGameObjectBase<SceneManager>.Instance.ChangeState(SceneType.ModeBossRelay);
                }
            });
        });
    }

    /// <summary>
    /// Reports the run to the server and shows its result.
    /// </summary>
    public void EndBossRelay(int diedMonsterCount, ArrayList hpRemainMonsters)
    {
        _DiedMonsterCount = diedMonsterCount;
        _HpRemainMonsters = hpRemainMonsters;
        ProtocolManager.Instance.modeProtocol.RequestResultBossRelay(diedMonsterCount, hpRemainMonsters, (isSuccess) =>
        {
            if (isSuccess)
            {
                UIModeResultBossRelay.Create();
            }
        });
    }
}
