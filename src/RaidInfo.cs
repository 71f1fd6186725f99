using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// What the client knows of the boss raid: the ranking page it shows (with the page count of each
/// list type), the player's own standing this season and last season, revive counts, the reward
/// waiting to be taken and the rewards of the last finished raid.
/// </summary>
public class RaidInfo
{
    /// <summary>
    /// One reward of a finished raid: its kind (0 for the rank reward, 1 for the damage reward),
    /// the rank or damage it was earned with (_Value1; with _Value2 above 0, _Value1 is a top
    /// percentage) and the items it gives.
    /// </summary>
    public class RaidRewardInfo
    {
        public int _Type;
        public string _Value1;
        public int _Value2;
        public List<TempItemInfo> _RewardItemList = new List<TempItemInfo>();
    }

    public class PageInfo
    {
        public int _MaxPage;
    }

    public int _ListType;
    public int _CurPage;
    public int _InGameState;
    public int _RemainDay;
    public RaidRankInfo _RankInfo;
    public RaidRankInfo _SeasonRankInfo;
    /// <summary>
    /// The revive counts the server sends; the third is the number of VIP revives used.
    /// </summary>
    public List<int> _ReviveCounts;
    public Dictionary<ModeListType, PageInfo> _TypePageInfo = new Dictionary<ModeListType, PageInfo>();
    public List<RaidRewardInfo> _RaidRewardInfoList = new List<RaidRewardInfo>();

    private int _maxPage;
    private List<RaidRankerInfo> _rankInfoList = new List<RaidRankerInfo>();
    private bool _isLastSeasonReward;
    private bool _isLastSeasonGuildReward;
    private bool _rewardState;
    private int _rewardSeqNotYet;
    private int _attackPacketTime;
    private string _status;
    private int _lastResult;
    private string _beforeStartTime;
    private int _rewardRaidCode;
    private string _rewardRaidStatus;
    private string _rewardRaidStartDate;

    /// <summary>
    /// The page count of the list shown; setting it also keeps it for the current list type.
    /// </summary>
    public int _MaxPage
    {
        get { return _maxPage; }
        set
        {
            _maxPage = value;
            PageInfo pageInfo;
            if (!_TypePageInfo.TryGetValue((ModeListType)_ListType, out pageInfo))
            {
                pageInfo = new PageInfo();
                _TypePageInfo.Add((ModeListType)_ListType, pageInfo);
            }
            pageInfo._MaxPage = value;
        }
    }

    public bool _IsLastSeasonReward { get { return _isLastSeasonReward; } }

    /// <summary>
    /// The seconds between the raid's attack reports.
    /// </summary>
    public int _AttackPacketTime { get { return _attackPacketTime; } }

    /// <summary>
    /// The sequence of a finished raid whose reward is not taken yet; 0 for none.
    /// </summary>
    public int _RewardSeqNotYet { get { return _rewardSeqNotYet; } }

    public void SetSeasonReward(bool lastSeasonReward)
    {
        _isLastSeasonReward = lastSeasonReward;
    }

    public void SetSeasonGuildReward(bool lastSeasonGuildReward)
    {
        _isLastSeasonGuildReward = lastSeasonGuildReward;
    }

    public void SetRewardState(bool rewardState)
    {
        _rewardState = rewardState;
    }

    public void SetRankInfoList(List<RaidRankerInfo> rankInfoList)
    {
        _rankInfoList = rankInfoList;
    }

    public List<RaidRankerInfo> GetRankInfoList()
    {
        return _rankInfoList;
    }

    public void SetAttackPacketTime(int tick)
    {
        _attackPacketTime = tick;
    }

    public void SetStatus(string status)
    {
        _status = status;
    }

    public void SetLastResult(int result)
    {
        _lastResult = result;
    }

    public void SetBeforeStartTime(string startTime)
    {
        _beforeStartTime = startTime;
    }

    public void SetRewardSeqNotYet(int rewardSeq)
    {
        _rewardSeqNotYet = rewardSeq;
    }

    public void SetReviveCount(ArrayList reviveCount)
    {
        _ReviveCounts = new List<int>();
        for (int i = 0; i < reviveCount.Count; ++i)
        {
            _ReviveCounts.Add(Convert.ToInt32(reviveCount[i]));
        }
    }

    /// <summary>
    /// The raid the rewards below belong to: its code, status and start date.
    /// </summary>
    public void SetRewardRaidInfo(int rewardRaidCode, string rewardRaidStatus, string rewardRaidStartDate)
    {
        _rewardRaidCode = rewardRaidCode;
        _rewardRaidStatus = rewardRaidStatus;
        _rewardRaidStartDate = rewardRaidStartDate;
    }

    /// <summary>
    /// Takes the rewards of the finished raid, one entry each: [kind, value 1, value 2, items],
    /// the items as [item code, amount] pairs.
    /// </summary>
    public void SetRewardItemList(ArrayList rewardList)
    {
        _RaidRewardInfoList = new List<RaidRewardInfo>();
        for (int i = 0; i < rewardList.Count; ++i)
        {
            ArrayList entry = rewardList[i] as ArrayList;
            if (entry == null || entry.Count < 4)
                continue;

            RaidRewardInfo reward = new RaidRewardInfo();
            reward._Type = Convert.ToInt32(entry[0]);
            reward._Value1 = Convert.ToString(entry[1]);
            reward._Value2 = Convert.ToInt32(entry[2]);
            ArrayList items = entry[3] as ArrayList;
            if (items != null)
            {
                for (int j = 0; j < items.Count; ++j)
                {
                    ArrayList item = items[j] as ArrayList;
                    if (item != null && item.Count >= 2)
                        reward._RewardItemList.Add(new TempItemInfo(Convert.ToInt32(item[0]), Convert.ToInt32(item[1])));
                }
            }
            _RaidRewardInfoList.Add(reward);
        }
    }
}
