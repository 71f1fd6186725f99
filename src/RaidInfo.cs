using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// What the client holds of the boss raid: the ranking page shown (kept per list type), the
/// hero's rank now and last season, the raid's state, revive counts, the result and start of the
/// last raid, and the rewards of a finished raid waiting to be taken.
/// </summary>
public class RaidInfo
{
    /// <summary>
    /// One reward line of a finished raid: its kind (0: by place, 1: by share), the place or
    /// share it was given for, and the items.
    /// </summary>
    public class RaidRewardInfo
    {
        public int _Type;
        public string _Value1;
        public int _Value2;
        public List<TempItemInfo> _RewardItemList = new List<TempItemInfo>();
    }

    /// <summary>
    /// The page state of one ranking list.
    /// </summary>
    public class PageInfo
    {
        public int _CurPage = 1;
        public int _MaxPage = 1;
    }

    public Dictionary<ModeListType, PageInfo> _TypePageInfo = new Dictionary<ModeListType, PageInfo>();
    public RaidRankInfo _RankInfo;
    public RaidRankInfo _SeasonRankInfo;
    public List<int> _ReviveCounts;
    public List<RaidRewardInfo> _RaidRewardInfoList = new List<RaidRewardInfo>();
    public int _ListType;
    public int _InGameState;
    public int _RemainDay;
    public int _RewardSeqNotYet;
    public bool _IsLastSeasonReward;
    public bool _IsLastSeasonGuildReward;
    public bool _IsRewardState;
    public int _AttackPacketTime;
    public string _Status;
    public int _LastResult;
    public string _BeforeStartTime;
    public int _RewardRaidCode;
    public string _RewardRaidStatus;
    public string _RewardRaidStartDate;

    private List<RaidRankerInfo> _rankInfoList;

    private PageInfo CurPageInfo()
    {
        PageInfo info;
        if (!_TypePageInfo.TryGetValue((ModeListType)_ListType, out info))
        {
            info = new PageInfo();
            _TypePageInfo.Add((ModeListType)_ListType, info);
        }
        return info;
    }

    /// <summary>
    /// The page of the list type shown.
    /// </summary>
    public int _CurPage
    {
        get { return CurPageInfo()._CurPage; }
        set { CurPageInfo()._CurPage = value; }
    }

    public int _MaxPage
    {
        get { return CurPageInfo()._MaxPage; }
        set { CurPageInfo()._MaxPage = value; }
    }

    public void SetRankInfoList(List<RaidRankerInfo> rankInfoList)
    {
        _rankInfoList = rankInfoList;
    }

    public List<RaidRankerInfo> GetRankInfoList()
    {
        return _rankInfoList;
    }

    public void SetSeasonReward(bool isLastSeasonReward)
    {
        _IsLastSeasonReward = isLastSeasonReward;
    }

    public void SetSeasonGuildReward(bool isLastSeasonGuildReward)
    {
        _IsLastSeasonGuildReward = isLastSeasonGuildReward;
    }

    public void SetRewardState(bool rewardState)
    {
        _IsRewardState = rewardState;
    }

    public void SetAttackPacketTime(int tick)
    {
        _AttackPacketTime = tick;
    }

    public void SetStatus(string status)
    {
        _Status = status;
    }

    public void SetLastResult(int result)
    {
        _LastResult = result;
    }

    public void SetBeforeStartTime(string startTime)
    {
        _BeforeStartTime = startTime;
    }

    public void SetRewardSeqNotYet(int rewardSeq)
    {
        _RewardSeqNotYet = rewardSeq;
    }

    public void SetRewardRaidInfo(int rewardRaidCode, string rewardRaidStatus, string rewardRaidStartDate)
    {
        _RewardRaidCode = rewardRaidCode;
        _RewardRaidStatus = rewardRaidStatus;
        _RewardRaidStartDate = rewardRaidStartDate;
    }

    /// <summary>
    /// The revive counts the server keeps (free, gem ...), in its order.
    /// </summary>
    public void SetReviveCount(ArrayList reviveCount)
    {
        _ReviveCounts = new List<int>();
        for (int i = 0; i < reviveCount.Count; i++)
        {
            _ReviveCounts.Add(Convert.ToInt32(reviveCount[i]));
        }
    }

    /// <summary>
    /// The rewards of the finished raid: each entry lists kind, value 1, value 2, then item code
    /// and amount pairs. Taking them clears the pending reward.
    /// </summary>
    public void SetRewardItemList(ArrayList itemList)
    {
        _RaidRewardInfoList = new List<RaidRewardInfo>();
        for (int i = 0; i < itemList.Count; i++)
        {
            ArrayList entry = itemList[i] as ArrayList;
            if (entry == null || entry.Count < 3)
            {
                continue;
            }

            RaidRewardInfo info = new RaidRewardInfo();
            info._Type = Convert.ToInt32(entry[0]);
            info._Value1 = Convert.ToString(entry[1]);
            info._Value2 = Convert.ToInt32(entry[2]);
            for (int j = 3; j + 1 < entry.Count; j += 2)
            {
                info._RewardItemList.Add(new TempItemInfo(Convert.ToInt32(entry[j]), Convert.ToInt32(entry[j + 1])));
            }
            _RaidRewardInfoList.Add(info);
        }
        _RewardSeqNotYet = 0;
    }
}
