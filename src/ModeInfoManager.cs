/*
 * Holds the client-side state of the game modes. Pvp, BossRelay and Infinity each keep a ModeInfo
 * in _ModeInfoDic, while Raid keeps its own RaidInfo plus monster, previous-raid and AI data in
 * separate fields. Protocol handlers push server data in through the Set methods, most of which
 * first call CheckAndAddModeInfo so the target entry exists, and several raid setters then ask
 * UIBossRaid to redraw. Most readers return fallbacks such as false, 0, 1, empty lists or a new
 * ModeRewardInfo when no entry exists. RequestInforms records list type and page before sending
 * Pvp or Raid requests.
 */
#region import
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
#endregion

public class ModeInfoManager : SingletonGameObjectBase<ModeInfoManager>
{
	#region Get, Set
	public float _RaidFreeReviveTime { get; protected set; }
	/// <summary>
	/// Set to the negative free-revive time in _Awake and to realtimeSinceStartup by
	/// ResetRaidReviveTime. With a free time of 30, realtimeSinceStartup minus this value is
	/// already 30 at launch, so a full interval counts as elapsed before any reset.
	/// </summary>
	public float _RaidReviveRecordTime { get; protected set; }
	#endregion  // Get, Set
    
	#region Public, Protected
    /// <summary>
    /// Only Raid, Pvp, BossRelay and Infinity have branches in the switches below. None and
    /// AsyncPvp reach only default or empty paths, although CheckAndAddModeInfo would still give
    /// them a dictionary entry.
    /// </summary>
    public enum ModeType
    {
        None = -1,
        Raid = 0,
        AsyncPvp = 1,
        Infinity = 78,
        BossRelay = 894,
        Pvp = 892
    }

    /// <summary>
    /// Prefix of the PlayerPrefs key; the hero's _HeroSeq is appended so each hero keeps its own
    /// last league.
    /// </summary>
    private const string LastBossRelayLeaguePrefsName = "lastBossRelayLeague";

    /// <summary>
    /// Per-mode state for the non-Raid modes. Entries are created lazily by CheckAndAddModeInfo and
    /// removed by RefreshModeInfo.
    /// </summary>
    public Dictionary<ModeType, ModeInfo> _ModeInfoDic;
    public RaidInfo _RaidInfo;
    public RaidMonsterInfo _RaidMonsterInfo;
    public List<RaidAIInfo> _AIInfos;
    /// <summary>
    /// Sequence and UTC open time of the previous raid. They are set only by
    /// SetBeforeRaidMonsterInfo and left unchanged when parsing fails.
    /// </summary>
    public int _BeforeRaidSeq;
    public DateTime _BeforeRaidOpenTime;

    /// <summary>
    /// Raid data starts empty, so IsExistMode(Raid) stays false until a raid setter or
    /// CheckAndAddModeInfo creates _RaidInfo.
    /// </summary>
    protected override void _Awake()
    {
        _ModeInfoDic = new Dictionary<ModeType, ModeInfo>();
        _RaidInfo = null;
        _RaidMonsterInfo = null;
        _AIInfos = new List<RaidAIInfo>();
        _RaidFreeReviveTime = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800303016, "value");
        _RaidReviveRecordTime = -_RaidFreeReviveTime;
    }

    /// <summary>
    /// Raid counts as present once _RaidInfo exists, and the other three handled modes once they
    /// have a dictionary entry. AsyncPvp and None report false even if CheckAndAddModeInfo has
    /// added an entry for them.
    /// </summary>
    public bool IsExistMode(ModeType modeType)
    {
        switch (modeType)
        {
            case ModeType.Raid:
                return _RaidInfo != null;
            case ModeType.Pvp:
            case ModeType.BossRelay:
            case ModeType.Infinity:
                return _ModeInfoDic.ContainsKey(modeType);
        }
        return false;
    }

    /// <summary>
    /// True only when the mode exists and holds reward data. For dictionary modes that means a
    /// non-empty _RewardInfoList; for Raid it means a _RankInfo, which SetRaidRewardInfo fills for
    /// list type 1.
    /// </summary>
    public bool IsExistModeRewardInfo(ModeType modeType)
    {
        if (IsExistMode(modeType))
        {
            switch (modeType)
            {
                case ModeType.Pvp:
                case ModeType.BossRelay:
                case ModeType.Infinity:
                    return _ModeInfoDic[modeType]._RewardInfoList != null && _ModeInfoDic[modeType]._RewardInfoList.Count > 0;
                case ModeType.Raid:
                    return _RaidInfo._RankInfo != null;
            }
        }

        return false;
    }

    /// <summary>
    /// Raid keeps a max page per list type in _TypePageInfo, so listType is cast to ModeListType
    /// for the lookup. A missing type or a missing mode gives 1, so paging always has at least one
    /// page.
    /// </summary>
    public int GetModeRankInfoMaxPage(ModeType modeType, int listType)
    {
        if (IsExistMode(modeType))
        {
            switch (modeType)
            {
                case ModeType.Pvp:
                case ModeType.BossRelay:
                case ModeType.Infinity:
                    return _ModeInfoDic[modeType]._MaxPage;
                case ModeType.Raid:
                    if (_RaidInfo._TypePageInfo.ContainsKey((ModeListType)listType))
                    {
                        return _RaidInfo._TypePageInfo[(ModeListType)listType]._MaxPage;
                    }
                    return 1;
            }
        }

        return 1;
    }

    /// <summary>
    /// Both checks are needed because IsExistMode is true for Raid, which never lives in
    /// _ModeInfoDic. Raid therefore gets a new empty list here, as do absent modes.
    /// </summary>
    public List<ModeRankInfo> GetModeRankInfoList(ModeType modeType)
    {
        if (IsExistMode(modeType) && _ModeInfoDic.ContainsKey(modeType))
        {
            return _ModeInfoDic[modeType].GetRankInfoList();
        }

        return new List<ModeRankInfo>();
    }

    /// <summary>
    /// Same lookup as GetModeRankInfoList; Raid and absent modes give 0.
    /// </summary>
    public int GetModeRankInfoListCount(ModeType modeType)
    {
        if (IsExistMode(modeType) && _ModeInfoDic.ContainsKey(modeType))
        {
            return _ModeInfoDic[modeType].GetRankInfoListCount();
        }

        return 0;
    }

    public List<ModeGuildRankInfo> GetModeGuildRankInfoList(ModeType modeType)
    {
        if (IsExistMode(modeType) && _ModeInfoDic.ContainsKey(modeType))
        {
            return _ModeInfoDic[modeType].GetGuildRankInfoList();
        }

        return new List<ModeGuildRankInfo>();
    }

    public int GetModeGuildRankInfoListCount(ModeType modeType)
    {
        if (IsExistMode(modeType) && _ModeInfoDic.ContainsKey(modeType))
        {
            return _ModeInfoDic[modeType].GetGuildRankInfoListCount();
        }

        return 0;
    }
	#endregion  // Public, Protected

	#region Private
    /// <summary>
    /// Creates the mode's container if it is missing and never replaces an existing one, so the
    /// setters can call it repeatedly. Raid goes to _RaidInfo; every other value, None and AsyncPvp
    /// included, gets a ModeInfo in the dictionary.
    /// </summary>
    public void CheckAndAddModeInfo(ModeType modeType)
    {
        switch (modeType)
        {
            case ModeType.Raid:
                if (_RaidInfo == null)
                {
                    _RaidInfo = new RaidInfo();
                }
                break;
            default:
                if (!_ModeInfoDic.ContainsKey(modeType))
                {
                    _ModeInfoDic.Add(modeType, new ModeInfo());
                }
                break;
        }
    }

    public void SetLastSeasonReward(ModeType modeType, bool lastSeasonReward)
    {
        CheckAndAddModeInfo(modeType);
        switch (modeType)
		{
            case ModeType.Pvp:
            case ModeType.BossRelay:
            case ModeType.Infinity:
				_ModeInfoDic[modeType].SetSeasonReward(lastSeasonReward);
				break;
            case ModeType.Raid:
				_RaidInfo.SetSeasonReward(lastSeasonReward);
				break;
        }
    }

    public void SetLastSeasonGuildReward(ModeType modeType, bool lastSeasonGuildReward)
    {
        CheckAndAddModeInfo(modeType);
        switch (modeType)
        {
            case ModeType.Pvp:
            case ModeType.BossRelay:
            case ModeType.Infinity:
				_ModeInfoDic[modeType].SetSeasonGuildReward(lastSeasonGuildReward);
				break;
            case ModeType.Raid:
				_RaidInfo.SetSeasonGuildReward(lastSeasonGuildReward);
				break;
        }
    }

    /// <summary>
    /// For Raid the raid UI is also told to update its in-game state; the other modes only store
    /// the value.
    /// </summary>
    public void SetInGameState(ModeType modeType, int ingameState)
    {
        CheckAndAddModeInfo(modeType);
        switch (modeType)
        {
            case ModeType.Pvp:
            case ModeType.BossRelay:
            case ModeType.Infinity:
                _ModeInfoDic[modeType]._InGameState = ingameState;
                break;
            case ModeType.Raid:
                _RaidInfo._InGameState = ingameState;
                UIBossRaid.CallSetIngameState();
                break;
        }
    }

    public void SetRemainDay(ModeType modeType, int remainDay)
    {
        CheckAndAddModeInfo(modeType);
        switch (modeType)
        {
            case ModeType.Pvp:
            case ModeType.BossRelay:
            case ModeType.Infinity:
                _ModeInfoDic[modeType]._RemainDay = remainDay;
                break;
            case ModeType.Raid:
                _RaidInfo._RemainDay = remainDay;
                break;
        }
    }

    public void SetListType(ModeType modeType, int listType)
    {
        CheckAndAddModeInfo(modeType);
        switch (modeType)
        {
            case ModeType.Pvp:
            case ModeType.BossRelay:
            case ModeType.Infinity:
                _ModeInfoDic[modeType]._ListType = listType;
                break;
            case ModeType.Raid:
                _RaidInfo._ListType = listType;
                break;
        }
    }

    /// <summary>
    /// Updates rank rewards on the first Pvp reward entry only, and that entry must be a
    /// PvpRewardInfo. Without a Pvp entry, or with an empty list, the call does nothing and creates
    /// nothing.
    /// </summary>
    public void SetPvpRankReward(ArrayList arrRankReward)
    {
        if (_ModeInfoDic.ContainsKey(ModeType.Pvp) && _ModeInfoDic[ModeType.Pvp]._RewardInfoList != null && _ModeInfoDic[ModeType.Pvp]._RewardInfoList.Count > 0)
        {
            (_ModeInfoDic[ModeType.Pvp]._RewardInfoList[0] as PvpRewardInfo).SetRankRewards(arrRankReward);
        }
    }

    public void SetRaidRewardState(bool rewardState)
    {
        CheckAndAddModeInfo(ModeType.Raid);
        _RaidInfo.SetRewardState(rewardState);
    }

    /// <summary>
    /// Creates the entry, then stores the pages before the rows. SetModeRankInfoList stores rows
    /// only for Pvp, BossRelay and Infinity, so for Raid only the page numbers change.
    /// </summary>
    public void SetModeRankInfo(ModeType modeType, int curPage, int maxPage, List<ModeRankInfo> modeRankInfoList)
    {
        CheckAndAddModeInfo(modeType);
        SetModeListCurPage(modeType, curPage);
        SetModeListMaxPage(modeType, maxPage);
        SetModeRankInfoList(modeType, modeRankInfoList);
    }

    /// <summary>
    /// Raid counterpart of SetModeRankInfo: it stores the pages and RaidRankerInfo rows on
    /// _RaidInfo, then redraws the raid list. The UI call comes last so it sees the new data.
    /// </summary>
    public void SetRaidRankerInfo(int curPage, int maxPage, List<RaidRankerInfo> raidRankInfoList)
    {
        CheckAndAddModeInfo(ModeType.Raid);
        SetModeListCurPage(ModeType.Raid, curPage);
        SetModeListMaxPage(ModeType.Raid, maxPage);
        _RaidInfo.SetRankInfoList(raidRankInfoList);
        UIBossRaid.CallSetList();
    }

    /// <summary>
    /// Does not create the entry itself, so the mode must already be in _ModeInfoDic, as
    /// SetModeRankInfo ensures.
    /// </summary>
    public void SetModeRankInfoList(ModeType modeType, List<ModeRankInfo> modeRankInfoList)
    {
        switch (modeType)
        {
            case ModeType.Pvp:
            case ModeType.BossRelay:
            case ModeType.Infinity:
                _ModeInfoDic[modeType].SetRankInfoList(modeRankInfoList);
                break;
        }
    }

    /// <summary>
    /// The guild list reference is replaced wholesale. The ContainsKey check skips Raid, whose
    /// pages are still stored by the two calls above.
    /// </summary>
    public void SetModeGuildRankInfo(ModeType modeType, int curPage, int maxPage, List<ModeGuildRankInfo> modeGuildInfoList)
    {
        CheckAndAddModeInfo(modeType);
        SetModeListCurPage(modeType, curPage);
        SetModeListMaxPage(modeType, maxPage);
        if (_ModeInfoDic.ContainsKey(modeType))
        {
            _ModeInfoDic[modeType]._GuildRankInfoList = modeGuildInfoList;
        }
    }

    /// <summary>
    /// Drops the cached dictionary entry. For Pvp it then requests list type 1, page 1 again, and a
    /// successful reply refreshes the mode UI; Infinity and BossRelay only lose their entry.
    /// </summary>
    public void RefreshModeInfo(ModeType modeType)
    {
        if (IsExistMode(modeType))
        {
            _ModeInfoDic.Remove(modeType);
        }

        switch (modeType)
        {
            case ModeType.Infinity:
                break;
            case ModeType.Pvp:
                ProtocolManager.Instance.modeProtocol.RequestInformPvps(1, 1, (obj1) =>
                {
                    if (obj1)
                    {
                        SingletonGameObjectBase<ModeInfoManager>.Instance.RefreshUI();
                    }
                });      
                break;
            case ModeType.BossRelay:
                break;
        }
    }

    public void RefreshUI()
    {
        SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UICommonMode.GetDefaultName());
        UISystemFadeOutPopUp.Confirm(920833003, null);
    }

    /// <summary>
    /// Reads the stored league name for the current hero and maps it back by comparing it with each
    /// enum name. A missing key, an empty value, or anything other than Junior, Veteran, Hero,
    /// Grand or Master gives None.
    /// </summary>
    public LeagueType GetLastBossRelayLeague()
    {
        string province = GameUtil.GetPlayerPrefsFromString(LastBossRelayLeaguePrefsName + SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
        if (string.IsNullOrEmpty(province))
        {
            return LeagueType.None;
        }
        else if (province.Equals(LeagueType.Junior.ToString()))
        {
            return LeagueType.Junior;
        }
        else if (province.Equals(LeagueType.Veteran.ToString()))
        {
            return LeagueType.Veteran;
        }
        else if (province.Equals(LeagueType.Hero.ToString()))
        {
            return LeagueType.Hero;
        }
        else if (province.Equals(LeagueType.Grand.ToString()))
        {
            return LeagueType.Grand;
        }
        else if (province.Equals(LeagueType.Master.ToString()))
        {
            return LeagueType.Master;
        }
        return LeagueType.None;
    }

    /// <summary>
    /// Writes league.ToString(), the same form GetLastBossRelayLeague compares against, under the
    /// hero-specific key.
    /// </summary>
    public void SetLastBossRelayLeague(LeagueType league)
    {
        GameUtil.SetPlayerPrefsFromString(LastBossRelayLeaguePrefsName + SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, league.ToString());
    }

    /// <summary>
    /// Wraps one reward in a list for the overload below. For Raid that overload only ensures
    /// _RaidInfo exists and stores nothing, so the Raid branch here just refreshes the raid info
    /// panel.
    /// </summary>
    public void SetModeRewardInfoList(ModeType modeType, ModeRewardInfo modeRewardInfo)
    {
        List<ModeRewardInfo> list = new List<ModeRewardInfo>();
        list.Add(modeRewardInfo);
        SetModeRewardInfoList(modeType, list);
        switch (modeType)
        {
            case ModeType.Raid:
                UIBossRaid.CallSetMyInfo();
                break;
        }
    }

    /// <summary>
    /// Replaces the whole reward list for dictionary modes; Raid rewards are stored by
    /// SetRaidRewardInfo.
    /// </summary>
    public void SetModeRewardInfoList(ModeType modeType, List<ModeRewardInfo> modeRewardInfoList)
    {
        CheckAndAddModeInfo(modeType);
        switch (modeType)
        {
            case ModeType.Pvp:
            case ModeType.BossRelay:
            case ModeType.Infinity:
                _ModeInfoDic[modeType]._RewardInfoList = modeRewardInfoList;
                break;
        }
    }

    /// <summary>
    /// listType 1 fills _RankInfo, which IsExistModeRewardInfo checks, and 4 fills _SeasonRankInfo.
    /// Any other value stores nothing, but the panel is still refreshed.
    /// </summary>
    public void SetRaidRewardInfo(int listType, RaidRankInfo raidRewardInfo)
    {
        CheckAndAddModeInfo(ModeType.Raid);
        switch (listType)
        {
            case 1:
                _RaidInfo._RankInfo = raidRewardInfo;
                break;
            case 4:
                _RaidInfo._SeasonRankInfo = raidRewardInfo;
                break;
        }
        UIBossRaid.CallSetMyInfo();
    }

    /// <summary>
    /// Pvp and Infinity return the first reward entry. BossRelay searches for the RelayRewardInfo
    /// whose _LeagueType equals the league computed from the hero's first level value, skipping
    /// entries of other types. When nothing matches or the mode is absent, a new ModeRewardInfo is
    /// returned rather than null.
    /// </summary>
    public ModeRewardInfo GetModeRewardInfo(ModeType modeType)
    {
        if (IsExistMode(modeType))
        {
            switch (modeType)
            {
                case ModeType.Pvp:
                case ModeType.Infinity:
                    if (_ModeInfoDic[modeType]._RewardInfoList != null && _ModeInfoDic[modeType]._RewardInfoList.Count > 0)
                    {
                        return _ModeInfoDic[modeType]._RewardInfoList[0];
                    }
                    break;
                case ModeType.BossRelay:
                    if (_ModeInfoDic[modeType]._RewardInfoList != null && _ModeInfoDic[modeType]._RewardInfoList.Count > 0)
                    {
                        // The league enum is cast to int to compare with _LeagueType, so both
                        // sides must use the same numbering.
                        int level = (int)CharacterInfo.GetLeagueType(SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[0]._Value);
                        int length = _ModeInfoDic[modeType]._RewardInfoList.Count;
                        for (int i = 0; i < length; ++i)
                        {
                            RelayRewardInfo relayRank = (_ModeInfoDic[modeType]._RewardInfoList[i] as RelayRewardInfo);
                            if (relayRank != null)
                            {
                                if (relayRank._LeagueType == level)
                                {
                                    return _ModeInfoDic[modeType]._RewardInfoList[i];
                                }
                            }
                        }
                    }
                    break;
            }
        }

        return new ModeRewardInfo();
    }

    /// <summary>
    /// Expects exactly two entries: the previous raid's sequence number, then its open time as
    /// text; any other length is ignored. Each field is parsed on its own and overwritten only when
    /// its parse succeeds.
    /// </summary>
    public void SetBeforeRaidMonsterInfo(ArrayList arrayList)
    {
        if (arrayList != null && arrayList.Count == 2)
        {
            // The time text is parsed with ko-KR culture rules. A parsed value without an offset
            // has an unspecified kind, which ConvertTimeToUtc treats as the device's local time
            // before converting to UTC.
            IFormatProvider provider = new System.Globalization.CultureInfo("ko-KR", true);
            int seq;
            if (int.TryParse(arrayList[0].ToString(), out seq))
            {
                _BeforeRaidSeq = seq;
            }

            DateTime time;
            if (System.DateTime.TryParse(arrayList[1].ToString(), provider, System.Globalization.DateTimeStyles.None, out time))
            {
                _BeforeRaidOpenTime = System.TimeZoneInfo.ConvertTimeToUtc(time);
            }
        }
    }

    /// <summary>
    /// A RaidMonsterInfo that reports itself invalid clears the current one instead of being kept,
    /// so _RaidMonsterInfo is either valid or null. The raid panel is refreshed in both cases.
    /// </summary>
    public void SetRaidMonsterInfo(ArrayList arrayList)
    {
        RaidMonsterInfo temp = new RaidMonsterInfo(arrayList);
        if (temp._IsValid)
        {
            _RaidMonsterInfo = temp;
        }
        else
        {
            _RaidMonsterInfo = null;
        }
        UIBossRaid.CallSetRaidInfo();
    }

    public void SetAttackPacketTime(int tick)
    {
        CheckAndAddModeInfo(ModeType.Raid);
        _RaidInfo.SetAttackPacketTime(tick);
    }

    public void SetRaidStatus(string status)
    {
        CheckAndAddModeInfo(ModeType.Raid);
        _RaidInfo.SetStatus(status);
    }

    public void SetRaidLastResult(int result)
    {
        CheckAndAddModeInfo(ModeType.Raid);
        _RaidInfo.SetLastResult(result);
    }

    public void RequestInforms(ModeType modeType, int listType = (int)ModeListType.None, int page = 1)
    {
        CheckAndAddModeInfo(modeType);
        // None is mapped to League and pages below 1 are clamped to 1. Both are stored before the
        // request goes out.
        if (listType == (int)ModeListType.None)
        {
            listType = (int)ModeListType.League;
        }
        SetListType(modeType, listType);
        if (page < 1)
        {
            page = 1;
        }
        SetModeListCurPage(modeType, page);
        // Infinity and BossRelay only record list type and page; only Pvp and Raid send a request.
        switch (modeType)
        {
            case ModeType.Infinity:
                break;
            case ModeType.Pvp:
                ProtocolManager.Instance.modeProtocol.RequestInformPvps(listType, page);
                break;
            case ModeType.BossRelay:
                break;
            case ModeType.Raid:
                ProtocolManager.Instance.modeProtocol.RequestInformRaids(listType, page);
                break;
        }
    }

	/// <summary>
	/// Modes without a branch report League, the same value RequestInforms substitutes for None.
	/// </summary>
	public int GetModeCurListType(ModeType modeType)
	{
		switch (modeType)
		{
            case ModeType.Pvp:
            case ModeType.BossRelay:
            case ModeType.Infinity:
				return _ModeInfoDic[modeType]._ListType;
            case ModeType.Raid:
				return _RaidInfo._ListType;
            default:
                return (int)ModeListType.League;
		}
	}

    /// <summary>
    /// Ensures the entry exists first, because CheckPage indexes the dictionary or _RaidInfo
    /// directly. A stored page of 0 or less is reported as 1.
    /// </summary>
    public int GetModeListCurPage(ModeType modeType)
    {
        CheckAndAddModeInfo(modeType);
        int curPage = 1;
        int maxPage = 1;
        CheckPage(modeType, out curPage, out maxPage);
        return curPage > 0 ? curPage : 1;
    }

    public void SetModeListCurPage(ModeType modeType, int page)
    {
        CheckAndAddModeInfo(modeType);
        switch (modeType)
        {
            case ModeType.Raid:
				_RaidInfo._CurPage = page;
				break;
            case ModeType.Pvp:
            case ModeType.BossRelay:
            case ModeType.Infinity:
				_ModeInfoDic[modeType]._CurPage = page;
				break;
		}
	}

    public int GetModeListMaxPage(ModeType modeType)
    {
        CheckAndAddModeInfo(modeType);
        int curPage = 1;
        int maxPage = 1;
        CheckPage(modeType, out curPage, out maxPage);
        return maxPage > 0 ? maxPage : 1;
	}

    public void SetModeListMaxPage(ModeType modeType, int page)
    {
        CheckAndAddModeInfo(modeType);
        switch (modeType)
        {
            case ModeType.Raid:
				_RaidInfo._MaxPage = page;
				break;
            case ModeType.Pvp:
            case ModeType.BossRelay:
            case ModeType.Infinity:
				_ModeInfoDic[modeType]._MaxPage = page;
				break;
		}
	}

    /// <summary>
    /// Reads both page numbers at once without bounds checks, and None and AsyncPvp get 1 and 1.
    /// Callers must make sure the entry exists, as GetModeListCurPage and GetModeListMaxPage do.
    /// </summary>
    public void CheckPage(ModeType modeType, out int curPage, out int maxPage)
    {
        switch (modeType)
        {
            case ModeType.Pvp:
            case ModeType.BossRelay:
            case ModeType.Infinity:
                curPage = _ModeInfoDic[modeType]._CurPage;
                maxPage = _ModeInfoDic[modeType]._MaxPage;
                break;
            case ModeType.Raid:
                curPage = _RaidInfo._CurPage;
                maxPage = _RaidInfo._MaxPage;
                break;
            default:
                curPage = maxPage = 1;
                break;
        }
    }

    /// <summary>
    /// For Pvp the personal last-season request takes priority, and the guild request is sent only
    /// when no personal reward is flagged. Raid has only the personal request; Infinity and
    /// BossRelay send nothing.
    /// </summary>
    public void UpdateLastSeansonInfo(ModeType modeType)
    {
        switch (modeType)
        {
            case ModeType.Infinity:
                break;
            case ModeType.Pvp:
                if (_ModeInfoDic[modeType]._IsLastSeasonReward)
                {
                    ProtocolManager.Instance.modeProtocol.RequstLastSeasonPvp();
                }
                else if (_ModeInfoDic[modeType]._IsLastSeasonGuildReward)
                {
                    ProtocolManager.Instance.modeProtocol.RequestLastSeasonGuildPvp();
                }
                break;
            case ModeType.BossRelay:
                break;
            case ModeType.Raid:
                if (_RaidInfo._IsLastSeasonReward)
                {
                    ProtocolManager.Instance.modeProtocol.RequestLastSeasonRaid();
                }
                break;
        }
    }

    public void StartMode(ModeType modeType, Action<bool> afterAction = null)
    {
        SingletonGameObjectBase<SceneManager>.Instance.ChangeState(SceneType.BossRaid);
    }

    public void SetBossRaid()
    {
        SingletonGameObjectBase<BossRaidManager>.Instance.SetRaidMonsterInfo(9868, 760020002, 403030202);
        SingletonGameObjectBase<BossRaidManager>.Instance.SetInfo(1.0);
        SingletonGameObjectBase<BossRaidManager>.Instance.SetAttackPacketTime(10);
    }

    /// <summary>
    /// Returns the thumbnail key from the data-table row of the current raid monster. It returns 0
    /// when no monster info is set or the row has no such column.
    /// </summary>
    public int GetRaidVillageIconPathKey()
    {
        if (_RaidMonsterInfo != null)
        {
            int code = _RaidMonsterInfo._RaidMonsterCode;
            if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(code, "icon_thumbnail"))
            {
                return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(code, "icon_thumbnail");
            }
        }

        return 0;
    }
	#endregion  // Private

	#region Protocol
	/// <summary>
	/// Raw per-character entries kept by SetOtherInfo until SetAIInfo turns them into RaidAIInfo
	/// objects. SetOtherInfo must run first, because SetAIInfo reads this list's Count without a
	/// null check.
	/// </summary>
	private ArrayList _tempOtherInfos;
    public void SetOtherInfo(ArrayList otherInfos)
    {
        _tempOtherInfos = otherInfos;
    }

    /// <summary>
    /// Rebuilds the AI roster. The inventories of the previous AI characters are cleared and the
    /// list is emptied before new entries are added, so old items are not kept.
    /// </summary>
    public void SetAIInfo()
    {
        if (_AIInfos == null)
        {
            _AIInfos = new List<RaidAIInfo>();
        }
        if (_AIInfos.Count > 0)
        {
            for (int i = 0; i < _AIInfos.Count; ++i)
            {
                SingletonBase<ItemManager>.Instance.ClearInven(_AIInfos[i]._CharSeq);
            }
            _AIInfos.Clear();
        }
        if (_tempOtherInfos.Count > 0)
        {
            int length = _tempOtherInfos.Count;
            for (int i = 0; i < length; ++i)
            {
                ArrayList otherInfo = _tempOtherInfos[i] as ArrayList;
                // Only entries of exactly 11 fields are read: index 9 holds item entries and index
                // 10 skill codes. An entry is kept only when it is valid and has an item list; the
                // skill list is optional.
                if (otherInfo != null && otherInfo.Count == 11)
                {
                    RaidAIInfo raidAIInfo = new RaidAIInfo(otherInfo);
                    ArrayList itemInfos = otherInfo[9] as ArrayList;
                    ArrayList skillInfos = otherInfo[10] as ArrayList;
                    if (raidAIInfo != null && raidAIInfo._IsValid && itemInfos != null)
                    {
                        int itemLength = itemInfos.Count;
                        for (int j = 0; j < itemLength; ++j)
                        {
                            SingletonBase<ItemManager>.Instance.CreateAndAddItem(raidAIInfo._CharSeq, itemInfos[j] as ArrayList);
                        }

                        if (skillInfos != null && skillInfos.Count > 0)
                        {
                            int skillLength = skillInfos.Count;
                            for (int s = 0; s < skillLength; ++s)
                            {
                                // Each skill is built with its list position s as the first and
                                // last arguments and 1 as the third. For example, the third code
                                // uses 2.
                                SingletonBase<CharacterSkillManager>.Instance.AddSkill(raidAIInfo._CharSeq, new CharacterSkill(s, System.Convert.ToInt32(skillInfos[s]), 1, s));
                            }
                        }
                        _AIInfos.Add(raidAIInfo);
                    }
                }
            }    
        }
    }

    /// <summary>
    /// Sends the request only when _RaidInfo exists and its pending reward sequence is positive;
    /// otherwise nothing is sent.
    /// </summary>
    public void RequestRaidReward()
    {
        if (_RaidInfo != null && _RaidInfo._RewardSeqNotYet > 0)
        {
            ProtocolManager.Instance.modeProtocol.RequestRewardRaid(_RaidInfo._RewardSeqNotYet);
        }
    }

    /// <summary>
    /// Stores the reward items before opening the reward popup, so the data is in place when it
    /// opens.
    /// </summary>
    public void ReceiveRaidReward(ArrayList itemList)
    {
        CheckAndAddModeInfo(ModeType.Raid);
        _RaidInfo.SetRewardItemList(itemList);
        UIRaidSuccessReward.Create();
    }

    /// <summary>
    /// The container is created first, so _RaidInfo is never null here; the list itself is returned
    /// as stored.
    /// </summary>
    public List<RaidInfo.RaidRewardInfo> GetRaidRewardList()
    {
        CheckAndAddModeInfo(ModeType.Raid);
        return _RaidInfo._RaidRewardInfoList;
    }

    public void SetRaidReviveCount(ArrayList reviveCount)
    {
        CheckAndAddModeInfo(ModeType.Raid);
        _RaidInfo.SetReviveCount(reviveCount);
    }

    public void SetRaidBeforeStartTime(string startTime)
    {
        CheckAndAddModeInfo(ModeType.Raid);
        _RaidInfo.SetBeforeStartTime(startTime);
    }

    public void SetRaidRewardSeq(int rewardSeq)
    {
        CheckAndAddModeInfo(ModeType.Raid);
        _RaidInfo.SetRewardSeqNotYet(rewardSeq);
    }

    public void SetRewardRaidInfo(int rewardRaidCode, string rewardRaidStatus, string rewardRaidStartDate)
    {
        CheckAndAddModeInfo(ModeType.Raid);
        _RaidInfo.SetRewardRaidInfo(rewardRaidCode, rewardRaidStatus, rewardRaidStartDate);
    }
    #endregion  // Protocol

    /// <summary>
    /// Stamps the current real time since startup, which Time.timeScale does not affect, as the new
    /// reference for the revive interval.
    /// </summary>
    public void ResetRaidReviveTime()
    {
        _RaidReviveRecordTime = UnityEngine.Time.realtimeSinceStartup;
    }
}
