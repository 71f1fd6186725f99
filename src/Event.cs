/*
 * Turns server event records into typed event objects. Every subclass constructor takes an
 * ArrayList whose entries 0, 1 and 2 are parsed as event code, start time and end time, and sets
 * its own EventType. Some constructors then read _EventValue from the data table, and most set
 * _IsUsing by comparing EventManager's passed time with the start time. _IsValid starts as whether
 * the code parsed, and later steps can only clear it. LevelUpEventInfo also builds a five-step
 * reward list from the data table and tracks which steps are complete from counts passed to
 * InitCompleteCount and UpdateCompleteInfo.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Globalization;

// DB에 저장된 이벤트 정보
public class EventInfo
{
    public enum EventType
    {
        Daily = 560301,
        Stage = 560101,
        Village = 560102,
        HotTime = 560103,
        Pvp = 560401,
        Specific = 560402,
        DailyLogin = 560403,
        LevelUp	   = 560404,
        HSAchieve	= 560405,
        FlyingStone	= 560406,
		MonthEvent	= 560407,
		ChattingEvent = 560408,
		GuildEvent = 560509,
		DailyBuyPackage = 560510,
        NotExist = 560511,
    }
    public enum EventTypeCode //이벤트 타입에 따른 세부적인 이벤트 코드 (스트링 파일 class_value에 명시된 코드 참고)
    {
        NotExist = 0,

        //스테이지 이벤트
        StageUpGold = 560101001,
        StageUpExp = 560101002,
        StageUpDropEvolve = 560101003,
        StageUpDropEquip = 560101004,
        StageDownStamina = 560101005,
        //온타임 이벤트(50%)
        HotTimeUpFiftyReinforce = 560201001,
        HotTimeUpFiftyExp = 560201002,
        HotTimeUpFiftyGold = 560201003,
        HotTimeUpFiftyRuneCompose = 560201004,
        HotTimeDownFiftyOptionChangeCost = 560201005,
        // 온타임 이벤트 (30%)
        HotTimeUpThirtyReinforce = 560202001,
        HotTimeUpThirtyExp = 560202002,
        HotTimeUpThirtyGold = 560202003,
        HotTimeUpThirtyRuneCompose = 560202004,
        HotTimeDownThirtyOptionChangeCost = 560202005,
        //DailyEvent
        DailyUpPvpCount = 560301001,
        DailyDownRuneComposeCost = 560301002,
        DailyUpSellItemGold = 560301003,
        DailyUpEquipComposeExp = 560301004,
        DailyDownNeedEvolveHeroCoin = 560301005,
        DailyUpInfinityCount = 560301006,
        DailyUpDecomposePowder = 560301007,
        //PvpEvent
        Pvp = 560401001,
        //SpecificEvent
        SpecificSkillCostChange = 560402001,
        SpecificCashNameChangeCostChange = 560402002,
		//DailyBuyPackage
		DailyBuyPackage = 560510001,
    }

    /// <summary>
    /// Parsed from entry 0; also the data-table row key for the event_value and icon_img_key
    /// lookups, so it must be set before those run.
    /// </summary>
    public int _EventCode;
    /// <summary>
    /// Filled from the event_value column by SetEventValue; stays 0 in subclasses that never call
    /// it.
    /// </summary>
    public int _EventValue;
	/// <summary>
	/// A failed parse leaves 0, so CheckEventState then reports the event as in use as soon as
	/// passed time is above 0.
	/// </summary>
	public float _StartTime;
    public float _EndTime;
    public EventType _EventType;

    // Start ~ End 기간의 Event임을 단순하게 뜻함
    // 정확히 Event 시간이 되었는지는 IsUsing의 값을 확인하기 바람
    public bool _IsUsing;
    /// <summary>
    /// Set from the result of parsing entry 0; later steps may set it to false, but nothing here
    /// sets it back to true.
    /// </summary>
    public bool _IsValid;

    

    /// <summary>
    /// Uses the start time only, with a strict comparison. For example, a passed time of 100 with a
    /// start of 50 gives true, and a start of 100 gives false. The end time plays no part here.
    /// </summary>
    public void CheckEventState()
    {
		SetEventState(SingletonGameObjectBase<EventManager>.Instance.GetPassedTime() > _StartTime);
    }

    public void SetEventState(bool isUsing)
    {
        _IsUsing = isUsing;
    }

    /// <summary>
    /// If the data table has no event_value for _EventCode, the event is marked invalid and
    /// _EventValue keeps its previous value, which is 0 after construction.
    /// </summary>
    public void SetEventValue()
    {
        if(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(_EventCode, "event_value"))
        {
            _EventValue = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_EventCode, "event_value");
        }
        else
        {
            _IsValid = false;
        }
    }
}

// Daily Event
public class DailyEventInfo : EventInfo
{
    /// <summary>
    /// A failed parse of entry 1 or 2 leaves that time at 0 but does not touch _IsValid.
    /// SetEventValue runs only after the code is parsed, because it looks rows up by _EventCode.
    /// </summary>
    public DailyEventInfo(ArrayList arrayList)
    {
        _EventType = EventType.Daily;
        _IsValid = int.TryParse(arrayList[0].ToString(), out _EventCode);
        float.TryParse(arrayList[1].ToString(), out _StartTime);
        float.TryParse(arrayList[2].ToString(), out _EndTime);

        SetEventValue();
        CheckEventState();
    }
}

// Weekend Event
public class HotTimeEventInfo : EventInfo
{
    // arrayList로부터 Parsing
    public HotTimeEventInfo(ArrayList arrayList)
    {
        // Same parse order as the daily event. A missing event_value row makes the event invalid.
        _EventType = EventType.HotTime;
        _IsValid = int.TryParse(arrayList[0].ToString(), out _EventCode);
        float.TryParse(arrayList[1].ToString(), out _StartTime);
        float.TryParse(arrayList[2].ToString(), out _EndTime);
        SetEventValue();
        CheckEventState();
    }
}

// Stage Event
public class StageEventInfo : EventInfo
{
    /// <summary>
    /// Stays 0 when the data table has no icon_img_key for the event code; unlike a missing
    /// event_value, this does not clear _IsValid.
    /// </summary>
    public int _EventIconPathKey;
    public List<int> _StageCodeList = new List<int>();

    public StageEventInfo(ArrayList arrayList)
    {
        _EventType = EventType.Stage;
        _IsValid = int.TryParse(arrayList[0].ToString(), out _EventCode);
        float.TryParse(arrayList[1].ToString(), out _StartTime);
        float.TryParse(arrayList[2].ToString(), out _EndTime);
        SetEventValue();
        CheckEventState();

        // Entry 3 must exist, because indexing past the end throws. It is used only if it is
        // itself an ArrayList; anything else leaves the stage list empty. Elements that do not
        // parse as ints are skipped, so {"12", "x", "40"} gives the list 12, 40.
        ArrayList _StageCodeArrayList = arrayList[3] as ArrayList;
        if (_StageCodeArrayList != null)
        {
            for (int i = 0; i < _StageCodeArrayList.Count; i++)
            {
                int stageCode = 0;
                if (int.TryParse(_StageCodeArrayList[i].ToString(), out stageCode))
                {
                    _StageCodeList.Add(stageCode);
                }
            }
        }
        
        SetEventIconPathKey();
    }

    public void SetEventIconPathKey()
    {
        if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(_EventCode, "icon_img_key"))
        {
            _EventIconPathKey = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_EventCode, "icon_img_key");
        }
    }
}

/// <summary>
/// Pvp events read no event_value. They need a fourth entry holding the open and close times
/// instead.
/// </summary>
public class PvpEventInfo : EventInfo
{
    /// <summary>
    /// Stored as UTC; holds DateTime's default when the fourth entry is missing or malformed.
    /// </summary>
    public DateTime _OpenTime;
    public DateTime _CloseTime;
    public PvpEventInfo(ArrayList arrayList)
    {
        _EventType = EventType.Pvp;
        _IsValid = int.TryParse(arrayList[0].ToString(), out _EventCode);
        float.TryParse(arrayList[1].ToString(), out _StartTime);
        float.TryParse(arrayList[2].ToString(), out _EndTime);
        CheckEventState();
        // Any list without exactly four entries, or with a null fourth entry, marks the event
        // invalid and resets both times.
        if (arrayList.Count == 4 && arrayList[3] != null)
        {
            ArrayList subTime = arrayList[3] as ArrayList;
	        // Both time strings are parsed with Korean culture formats. The unspecified-kind
	        // result is treated as local time by ConvertTimeToUtc.
	        IFormatProvider format = new CultureInfo("ko-KR");
            if(subTime != null && subTime.Count == 2)
            {
                DateTime openTime;
                // If only one string fails to parse, that time keeps its default while _IsValid
                // stays true; only a sub-list whose count is not 2 invalidates the event.
                if (DateTime.TryParse(subTime[0].ToString(), format, DateTimeStyles.None, out openTime))
                {
                    _OpenTime = TimeZoneInfo.ConvertTimeToUtc(openTime);
                }
                DateTime closeTime;
                if (DateTime.TryParse(subTime[1].ToString(), format, DateTimeStyles.None, out closeTime))
                {
                    _CloseTime = TimeZoneInfo.ConvertTimeToUtc(closeTime);
                }
            }
            else
            {
                _IsValid = false;
                _OpenTime = new DateTime();
                _CloseTime = new DateTime();
            }
        }
        else
        {
            _IsValid = false;
            _OpenTime = new DateTime();
            _CloseTime = new DateTime();
        }
    }
}

// Daily Login Event
public class DailyLoginEventInfo : EventInfo
{
    // 이벤트 수행 횟수(유저의 보상을 위해 서버에서 가지고 있어야 함)
    public int _EventCount;

    // 이벤트 출석 상태
    // 0 : 미출석
    // 1 : 출석
    public int _EventState;


    /// <summary>
    /// Reads only the three common entries and sets neither _EventCount nor _EventState.
    /// </summary>
    public DailyLoginEventInfo(ArrayList arrayList)
    {
        _EventType = EventType.DailyLogin;
        _IsValid = int.TryParse(arrayList[0].ToString(), out _EventCode);
        float.TryParse(arrayList[1].ToString(), out _StartTime);
        float.TryParse(arrayList[2].ToString(), out _EndTime);
        CheckEventState();
    }
}

// LevelUp Event
public class LevelUpEventInfo : EventInfo
{
    /// <summary>
    /// Stays false until InitCompleteCount runs. Until then IsComplete returns false and
    /// CheckRewardLevel returns -1.
    /// </summary>
    private bool _bInit = false;
    /// <summary>
    /// Set once every reward step is counted complete; nothing in this class clears it again.
    /// </summary>
    private bool _isAllComplete = false;

    //BoardInfo에서 가져옴
    public int _completeCount = 0;
    /// <summary>
    /// Title and description text codes come from the name_code and ment_code columns of the
    /// matching EventModule row.
    /// </summary>
    public int _titleTextCode = 0;
    public int _descTextCode = 0; //몬스터 튜토리얼 처럼 텍스트 넣어야해서

    /// <summary>
    /// One reward step: the level to reach, the reward item code, its text code and whether it has
    /// been claimed.
    /// </summary>
    public class LevelUpRewardInfo
    {
        public int _checkLevel  = 0;   // 체크할 레벨
        public int _rewardCode  = 0;   // 보상코드
        public int _rewardTextCode  = 0;   // 보상문자
        public bool _isComplete = false;   //서버랑 동기화 해야할 부분임. //완료했는지 여부.

        public LevelUpRewardInfo(int lv, int code, int textCode, bool isComplete)
        {
            _checkLevel = lv;
            _rewardCode = code;
            _rewardTextCode = textCode;
            _isComplete = isComplete;
        }
    }

    //행 보상할 리스트.  //인덱스 오름차순으로함.
    public List<LevelUpRewardInfo> _rewardInfoList = new List<LevelUpRewardInfo>();
    /// <summary>
    /// Scans the codes the data table lists for the EventModule category and 110. It takes the
    /// first row whose event column equals _EventCode and reads five reward steps from it.
    /// </summary>
    public LevelUpEventInfo(ArrayList arrayList)
    {
        _EventType = EventType.LevelUp;
        _IsValid = int.TryParse(arrayList[0].ToString(), out _EventCode);
        float.TryParse(arrayList[1].ToString(), out _StartTime);
        float.TryParse(arrayList[2].ToString(), out _EndTime);

        var codeList =  SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetCodes(
            GameUtil.GetCategoryCode(Constants.CodeTableCategory.EventModule),
            110);


        // A code of 0 or less skips the scan, which covers a failed parse because that leaves 0.
        // The list then stays empty and the event is marked invalid below.
        if(_EventCode > 0 && codeList != null && codeList.Count > 0)
        {
            for(int i=0; i< codeList.Count; ++i)
            {
                int data = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(codeList[i], "event");
                if(data == _EventCode)
                {
                    _titleTextCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(codeList[i], "name_code");
                    _descTextCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(codeList[i], "ment_code");
                    // For each j, GameUtil.MakeString builds the level column name from "level"
                    // and j + 1, then appends "_item" and "_text" for the reward columns. Each row
                    // therefore adds exactly five steps.
                    for(int j=0; j<5; ++j)
                    {
                        //레벨
                        string level = GameUtil.MakeString("level", j+1);

                        //보상카드 코드 가져오기.
                        string rewardCode = GameUtil.MakeString(level, "_item");
                        //보상 텍스트
                        string rewardText = GameUtil.MakeString(level, "_text");

                        //레벨 가져오기.
                        int getLevel = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(codeList[i], level);
                        //아이템코드
                        int getItemCode= (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(codeList[i], rewardCode);
                        //텍스트코드
                        int getTextCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(codeList[i], rewardText);

                        _rewardInfoList.Add(new LevelUpRewardInfo(getLevel, getItemCode, getTextCode, false));
                    }
                    // Only the first matching row is used; later rows with the same event code are
                    // ignored.
                    break;
                }
            }
        }
        
        //이벤트에  5개 체워져있지 않으면 체크하지 않음.
        if(_rewardInfoList.Count < 5)
        {
            _IsValid = false;   //꽉차지 않는 이벤트
            return;
        }
        CheckEventState();
    }

    /// <summary>
    /// An index at or past the end returns false instead of throwing; a negative index still
    /// throws.
    /// </summary>
    public bool IsComplate(int index)
    {
        if (_rewardInfoList.Count <= index)
            return false;

        return _rewardInfoList[index]._isComplete;
    }

    /// <summary>
    /// Returns the stored list itself, so changes made by the caller change this event's reward
    /// state.
    /// </summary>
    public List<LevelUpRewardInfo> GetLevelUpRewardList()
    {
        return _rewardInfoList;
    }

    public bool IsComplete()
    {
        if (!_bInit)    //아직 데이터 안받았음.
            return false;
        return _isAllComplete;
    }

    //초기 성공 갯수  (db에서 보내줌)
    public void InitCompleteCount(int completeCount)
    {
        // Marks the data as received and flags the first completeCount steps. With five steps, a
        // count of 2 flags indices 0 and 1 and leaves _isAllComplete false, while a count of 5 or
        // more sets it. A count of 0 or less flags nothing. Flags already set are never cleared.
        _bInit = true;
        _completeCount = completeCount;
       
        if (_completeCount > 0)
        {
            int rewardListCount = _rewardInfoList.Count;
            if (_completeCount >= rewardListCount)
                _isAllComplete = true;

            for (int i = 0; i < rewardListCount; ++i)
            {
                if (_completeCount > i)
                    _rewardInfoList[i]._isComplete = true;
            }
        }
    }

    //체크해서 갯수 업데이트 할경우 … (응답 받았을때)
    public void UpdateCompleteInfo(int completeCount)
    {
        // Does not set _bInit, so IsComplete and CheckRewardLevel stay inert until
        // InitCompleteCount has also run.
        _completeCount = completeCount;

        int rewardListCount = _rewardInfoList.Count;
        // Clamps the count to the list size; for example, 7 with five steps becomes 5 and sets
        // _isAllComplete. With an empty list, any non-negative count clamps to 0 and also sets
        // _isAllComplete.
        if (rewardListCount < completeCount)
            _completeCount = rewardListCount;

        for(int i=0; i < _completeCount; ++i)
        {
            _rewardInfoList[i]._isComplete = true;
        }

        if (_completeCount == rewardListCount)
            _isAllComplete = true;
    }

    /// <summary>
    /// Returns -1 when data has not arrived, all steps are done or there is no hero. Otherwise it
    /// passes the hero's _Levels[0] value to FindRewardIndex.
    /// </summary>
    public int CheckRewardLevel()
    {
        if (!_bInit)    //아직 데이터 안받았음.
            return -1;

        if (_isAllComplete)
            return -1;

        if (SingletonGameObjectBase<CharacterManager>.Instance._Hero == null)
            return -1;

        int myLevel = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[0]._Value;
        int index = FindRewardIndex(myLevel);
        return index;
    }

    //레벨 해당하는 인덱스 있는지     
    public int FindRewardIndex(int level)
    {
        // Keeps the last index whose level is at or below the given level. With levels 10, 20, 30,
        // 40, 50 and level 25 the result is 1, and level 5 gives -1. Completion flags are not
        // consulted.
        int index = -1;
        for (int i = 0, cnt = _rewardInfoList.Count; i < cnt; ++i)
        {
            if (_rewardInfoList[i]._checkLevel <= level)
            {
                index = i;
            }
        }
        return index;
    }

    /// <summary>
    /// Exact match only: with levels 10 and 20, level 15 returns false.
    /// </summary>
    public bool CheckableLevel(int level)
    {
        for(int i=0, cnt=_rewardInfoList.Count; i<cnt; ++i)
        {
            if(_rewardInfoList[i]._checkLevel == level)
            {
                return true;
            }
        }
        return false;
    }
}

// HS Achieve Event
public class HSAchieveEventInfo : EventInfo
{
    //HS 업적 보상 수령 리스트 숫자. 보상수령시 클릭 최초 진입시  2,3번째 꺼 구해올수 있는거임.
    public int _RewardState;
    public HSAchieveEventInfo(ArrayList arrayList)
    {
        _EventType = EventType.HSAchieve;
        _IsValid = int.TryParse(arrayList[0].ToString(), out _EventCode);
        float.TryParse(arrayList[1].ToString(), out _StartTime);
        float.TryParse(arrayList[2].ToString(), out _EndTime);

        // The optional fourth entry defaults to 0 when it is absent or null. An unparseable value
        // also ends as 0, because TryParse writes 0 on failure.
        if(arrayList.Count>3 && arrayList[3]!=null)
            int.TryParse(arrayList[3].ToString(), out _RewardState);
        else
            _RewardState = 0;

        CheckEventState();
    }
}

// 비석계산하기를 카운트
public class FlyingStoneEventInfo : EventInfo
{
    public int _FlyingStone;
    /// <summary>
    /// Same optional fourth-entry handling as the HS achieve event, stored in _FlyingStone.
    /// </summary>
    public FlyingStoneEventInfo(ArrayList arrayList)
    {
        _EventType = EventType.FlyingStone;
        _IsValid = int.TryParse(arrayList[0].ToString(), out _EventCode);
        float.TryParse(arrayList[1].ToString(), out _StartTime);
        float.TryParse(arrayList[2].ToString(), out _EndTime);

        if (arrayList.Count > 3 && arrayList[3] != null)
            int.TryParse(arrayList[3].ToString(), out _FlyingStone);
        else
            _FlyingStone = 0;

        CheckEventState();
    }
}


// 월정액 보상
public class MonthEventInfo : EventInfo
{
    /// <summary>
    /// Reads no event_value, so _IsValid depends only on parsing the code.
    /// </summary>
    public MonthEventInfo(ArrayList arrayList)
    {
        _EventType = EventType.MonthEvent;
        _IsValid = int.TryParse(arrayList[0].ToString(), out _EventCode);
        float.TryParse(arrayList[1].ToString(), out _StartTime);
        float.TryParse(arrayList[2].ToString(), out _EndTime);

        CheckEventState();
    }
}

// 채팅 보상
public class ChattingEventInfo : EventInfo
{
    public ChattingEventInfo(ArrayList arrayList)
    {
        _EventType = EventType.ChattingEvent;
        _IsValid = int.TryParse(arrayList[0].ToString(), out _EventCode);
        float.TryParse(arrayList[1].ToString(), out _StartTime);
        float.TryParse(arrayList[2].ToString(), out _EndTime);

        CheckEventState();
    }
}

// 길드 성향
public class GuildEventInfo : EventInfo
{
	/// <summary>
	/// Validity also depends on an event_value row existing for the code.
	/// </summary>
	public GuildEventInfo(ArrayList arrayList)
	{
		_EventType = EventType.GuildEvent;
		_IsValid = int.TryParse(arrayList[0].ToString(), out _EventCode);
		float.TryParse(arrayList[1].ToString(), out _StartTime);
		float.TryParse(arrayList[2].ToString(), out _EndTime);

		SetEventValue();
		CheckEventState();
	}
}

//Specific
public class SpecificEventInfo : EventInfo
{
    public SpecificEventInfo(ArrayList arrayList)
    {
        _EventType = EventType.Specific;
        _IsValid = int.TryParse(arrayList[0].ToString(), out _EventCode);
        float.TryParse(arrayList[1].ToString(), out _StartTime);
        float.TryParse(arrayList[2].ToString(), out _EndTime);
        SetEventValue();
        CheckEventState();
    }
}

public class DailyBuyPackageEventInfo : EventInfo
{
    public DailyBuyPackageEventInfo(ArrayList arrayList)
    {
        _EventType = EventType.DailyBuyPackage;
        _IsValid = int.TryParse(arrayList[0].ToString(), out _EventCode);
        float.TryParse(arrayList[1].ToString(), out _StartTime);
        float.TryParse(arrayList[2].ToString(), out _EndTime);
        SetEventValue();
        CheckEventState();
    }
}
