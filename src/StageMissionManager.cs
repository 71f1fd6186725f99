using System;
using System.Collections.Generic;
using StageMission.DataSet;

/// <summary>
/// The stage missions: the three missions of each stage (the stage row's mission_code_1..3) with
/// the states the server keeps (StageInfo achieves), the judging of the missions of the stage
/// being played from what the play record counted, and the reward boxes of each area that cleared
/// missions open.
/// </summary>
public class StageMissionManager : SingletonGameObjectBase<StageMissionManager>
{
    public const int MissionCount = 3;
    public const int RewardBoxCount = 3;

    private Dictionary<int, List<StageMissionData>> _missions = new Dictionary<int, List<StageMissionData>>();
    private Dictionary<int, List<MissionRewardData>> _rewards = new Dictionary<int, List<MissionRewardData>>();
    private int _playingStageCode = 0;

    /// <summary>
    /// The missions of the stage, in order, with the states the server holds for it.
    /// </summary>
    public List<StageMissionData> GetStageMissionData(int stageCode)
    {
        List<StageMissionData> missions;
        if (!_missions.TryGetValue(stageCode, out missions))
        {
            missions = MakeMissions(stageCode);
            _missions[stageCode] = missions;
        }
        return missions;
    }

    private List<StageMissionData> MakeMissions(int stageCode)
    {
        return MakeMissions(stageCode, SingletonGameObjectBase<StageManager>.Instance.GetStageClearInfo(stageCode));
    }

    private static List<StageMissionData> MakeMissions(int stageCode, StageInfo info)
    {
        List<StageMissionData> missions = new List<StageMissionData>();
        for (int i = 0; i < MissionCount; i++)
        {
            int missionCode = GameUtil.ReadInt(stageCode, "mission_code_" + (i + 1));
            if (missionCode <= 0)
            {
                continue;
            }
            bool isClear = info != null && info.Achieves != null && i < info.Achieves.Length && info.Achieves[i] > 0;
            StageMissionData mission = new StageMissionData(missionCode, isClear ? StageMission.eState.Complete : StageMission.eState.None);
            mission._IsServerClear = isClear;
            missions.Add(mission);
        }
        return missions;
    }

    /// <summary>
    /// The character's stage data came: the missions are read again from it.
    /// </summary>
    public void InitMyMission()
    {
        _missions.Clear();
        _rewards.Clear();
        _playingStageCode = 0;
    }

    public void AddUnLockStage(int stageCode)
    {
        GetStageMissionData(stageCode);
    }

    /// <summary>
    /// The server took the stage's result: its missions take the achieves it keeps; a mission the
    /// server holds cleared now and did not before is marked new.
    /// </summary>
    public void UpdateStageMission(StageInfo stageInfo)
    {
        if (stageInfo == null)
        {
            return;
        }

        List<StageMissionData> before;
        _missions.TryGetValue(stageInfo.Code, out before);
        List<StageMissionData> missions = MakeMissions(stageInfo.Code, stageInfo);
        for (int i = 0; i < missions.Count; i++)
        {
            bool wasClear = before != null && i < before.Count && before[i]._IsServerClear;
            missions[i]._IsNewClear = missions[i].IsClear() && !wasClear;
        }
        _missions[stageInfo.Code] = missions;
    }

    public bool IsAllClearMission(int stageCode)
    {
        List<StageMissionData> missions = GetStageMissionData(stageCode);
        if (missions.Count == 0)
        {
            return false;
        }
        return missions.TrueForAll((StageMissionData mission) => mission.IsClear());
    }

    #region Playing
    /// <summary>
    /// The stage starts: its missions not cleared yet are in play.
    /// </summary>
    public void StartUpdater(int areaCode, int stageCode)
    {
        _playingStageCode = stageCode;
        List<StageMissionData> missions = GetStageMissionData(stageCode);
        for (int i = 0; i < missions.Count; i++)
        {
            missions[i]._IsNewClear = false;
            if (!missions[i].IsClear())
            {
                missions[i]._State = StageMission.eState.Process;
            }
        }
    }

    /// <summary>
    /// The count the play record holds for the mission's kind; false for a kind it does not count.
    /// </summary>
    private static bool TryGetCount(eSubType2 kind, Constants.StagePlayingInfo record, out float count)
    {
        count = 0f;
        switch (kind)
        {
            case eSubType2.MonsterKill:
                foreach (int kills in record._killMonsterList.Values)
                {
                    count += kills;
                }
                return true;
            case eSubType2.Skill:
                count = record._useSkillCount;
                return true;
            case eSubType2.Rolling:
                count = record._useRollingCount;
                return true;
            case eSubType2.Combo:
                count = record._MaximumCombo;
                return true;
            case eSubType2.Feber:
                count = record._useFeverCount;
                return true;
            case eSubType2.Buff:
                count = record._useBuffCount;
                return true;
            case eSubType2.Hit:
                count = record._MonsterHitCount + record._TrapHitCount;
                return true;
            case eSubType2.Time:
                count = record._IsStageClear ? record._ClearTime : record._PlayTime;
                return true;
        }
        return false;
    }

    /// <summary>
    /// Whether the mission is met by the counts: a positive mission needs its value reached (a
    /// time one: done within it), a negative one must stay within its value. Null while it cannot
    /// be told yet.
    /// </summary>
    private static bool? Judge(int missionCode, Constants.StagePlayingInfo record, bool isEnd)
    {
        eSubType2 kind = (eSubType2)GameUtil.ReadInt(missionCode, "sub_type2");
        eCheckPattern pattern = (eCheckPattern)GameUtil.ReadInt(missionCode, "check_pattern");
        float value = GameUtil.ReadInt(missionCode, "value");

        float count;
        if (!TryGetCount(kind, record, out count))
        {
            return isEnd ? (bool?)false : null;
        }

        if (pattern == eCheckPattern.Negative || kind == eSubType2.Time)
        {
            if (count > value)
            {
                return false;
            }
            return isEnd ? (bool?)true : null;
        }

        if (!isEnd)
        {
            return null;
        }
        return count >= value;
    }

    /// <summary>
    /// During play: a mission whose limit is already passed has failed.
    /// </summary>
    public void Refresh()
    {
        Check(false);
    }

    /// <summary>
    /// The stage is cleared: every mission still in play is judged.
    /// </summary>
    public void EndCheck()
    {
        Check(true);
    }

    private void Check(bool isEnd)
    {
        if (_playingStageCode == 0)
        {
            return;
        }

        Constants.StagePlayingInfo record = SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo;
        List<StageMissionData> missions = GetStageMissionData(_playingStageCode);
        for (int i = 0; i < missions.Count; i++)
        {
            if (missions[i]._State != StageMission.eState.Process)
            {
                continue;
            }
            bool? result = Judge(missions[i]._MissionCode, record, isEnd);
            if (result.HasValue)
            {
                missions[i]._State = result.Value ? StageMission.eState.Complete : StageMission.eState.Fail;
                missions[i]._IsNewClear = result.Value;
            }
        }
    }

    /// <summary>
    /// The stage was left without a clear: its missions go back to what the server holds.
    /// </summary>
    public void SyncStageMission(int stageCode)
    {
        _missions[stageCode] = MakeMissions(stageCode);
        if (_playingStageCode == stageCode)
        {
            _playingStageCode = 0;
        }
    }

    public void ClearUpdater()
    {
        _playingStageCode = 0;
    }
    #endregion

    #region Area rewards
    /// <summary>
    /// The area's reward boxes: taken when the server says so, open once the area's cleared
    /// missions reach the box's count, else locked.
    /// </summary>
    public List<MissionRewardData> GetRewardData(int areaCode)
    {
        List<MissionRewardData> rewards;
        if (!_rewards.TryGetValue(areaCode, out rewards))
        {
            rewards = MakeRewards(SingletonGameObjectBase<StageManager>.Instance.GetAreaInfo(areaCode), areaCode);
            _rewards[areaCode] = rewards;
        }
        return rewards;
    }

    private static List<MissionRewardData> MakeRewards(AreaInfo areaInfo, int areaCode)
    {
        List<MissionRewardData> rewards = new List<MissionRewardData>();
        int clearCount = areaInfo == null ? 0 : areaInfo._AchiveClearCount;
        int[] taken = areaInfo == null ? new int[RewardBoxCount] : new int[] { areaInfo._AreaReward1, areaInfo._AreaReward2, areaInfo._AreaReward3 };
        for (int i = 0; i < RewardBoxCount; i++)
        {
            StageMission.Reward.eState state = StageMission.Reward.eState.Lock;
            if (taken[i] > 0)
            {
                state = StageMission.Reward.eState.Rewarded;
            }
            else if (clearCount >= Constants.AreaTable.GetMissionRewardBoxCount(areaCode, i + 1))
            {
                state = StageMission.Reward.eState.UnLock;
            }
            rewards.Add(new MissionRewardData(i, state));
        }
        return rewards;
    }

    /// <summary>
    /// The area's rewards changed (a box was taken): its boxes are read again.
    /// </summary>
    public void UpdateChapterReward(AreaInfo areaInfo)
    {
        if (areaInfo == null)
        {
            return;
        }
        _rewards[areaInfo._ClearAreaCode] = MakeRewards(areaInfo, areaInfo._ClearAreaCode);
    }

    /// <summary>
    /// Takes the box (0-based) of the area from the server.
    /// </summary>
    public void SendTakeReward(int areaCode, int boxIndex, Action<bool> afterEvent)
    {
        ProtocolManager.Instance.characterProtocol.RequestRewardStageAchieve(areaCode, boxIndex + 1, afterEvent);
    }
    #endregion
}
