/*
 * Holds the game's current set of server-supplied events and answers queries about them.
 * SetEventList rebuilds the list from nested ArrayLists. It classifies each entry by the first six
 * digits of its code through CheckEvent and keeps only entries whose typed info reports valid,
 * then records the time and arms Update. While armed, Update switches on events whose start offset
 * has passed and refreshes the matching UI through RefreshByEventType. Once any event's end offset
 * has passed, Update disarms itself and asks the server for the whole list again. The remaining
 * methods filter the list by type, active flag, code or stage, and forward inform and reward
 * requests to the server.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;


public class EventManager : SingletonGameObjectBase<EventManager>
{
	/// <summary>
	/// Time of the last SetEventList, in seconds of realtimeSinceStartup. GetPassedTime measures
	/// from it, so each event's start and end values are compared as offsets from this moment.
	/// </summary>
	protected float _StartTime = 0f;
	/// <summary>
	/// Arms Update. It is set only at the end of SetEventList, and it is cleared when the field
	/// scene is entered or when an event's end offset passes.
	/// </summary>
	bool _isSet = false;

	/// <summary>
	/// Rebuilt in full by SetEventList. The order is the order in which entries arrived, and that
	/// order decides every first-match lookup below.
	/// </summary>
	private List<EventInfo> _eventList = new List<EventInfo>();

    /// <summary>
    /// Returns the first active event of the type in list order, or null when none of that type is
    /// active.
    /// </summary>
    public EventInfo GetUsingEventByEventType(EventInfo.EventType eventType)
    {
        for (int i = 0; i < _eventList.Count; ++i )
        {
            if( _eventList[i]._EventType == eventType && _eventList[i]._IsUsing)
            {
                return _eventList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Includes inactive events, and returns an empty list rather than null when nothing matches.
    /// </summary>
    public List<EventInfo> GetEventListByEventType(EventInfo.EventType eventType)
    {
        List<EventInfo> list = new List<EventInfo>();
        for (int i = 0; i < _eventList.Count; ++i)
        {
            if (_eventList[i]._EventType == eventType)
            {
                list.Add(_eventList[i]);
            }
        }
        return list;
    }

    /// <summary>
    /// Same filter with the active flag added; GetDailyEventCode and GetHotTimeEventCode rely on it
    /// returning an empty list rather than null.
    /// </summary>
    public List<EventInfo> GetUsingEventListByEventType(EventInfo.EventType eventType)
    {
        List<EventInfo> list = new List<EventInfo>();
        for (int i = 0; i < _eventList.Count; ++i)
        {
            if (_eventList[i]._EventType == eventType && _eventList[i]._IsUsing)
            {
                list.Add(_eventList[i]);
            }
        }
        return list;
    }

    /// <summary>
    /// Takes the stage's table stamina and lowers it by the percentage of the first active stage
    /// event for this stage with the matched code. Example: a table value of 10 and an event value
    /// of 30 give RoundToInt(10 * 70 * 0.01) = 7.
    /// </summary>
    public int GetcalculatedStamina(int stageCode)
    {
        // A stage with no stamina column costs 0, and events are not consulted.
        if(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(stageCode, Constants.StageTable.NeedStamina) == false)
        {
            return 0;
        }

        int stamina = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(stageCode, Constants.StageTable.NeedStamina);

        List<StageEventInfo> list = SingletonGameObjectBase<EventManager>.Instance.GetEventInfoListByStageCode(stageCode);
        if (list != null)
        {
            for (int i = 0; i < list.Count; ++i)
            {
                // Only the first matching event counts; the break keeps reductions from stacking.
                if (list[i]._EventCode == 560101005)//스테미나 감소
                {
                    // Mathf.RoundToInt rounds exact halves to the even integer, so a raw result of
                    // 2.5 becomes 2.
                    stamina = Mathf.RoundToInt(stamina * (100.0f - list[i]._EventValue) * 0.01f);
                    break;
                }
            }
        }
        return stamina;
    }

    /// <summary>
    /// Same calculation as GetcalculatedStamina, applied to the entry-stamina column, so both costs
    /// receive the same reduction.
    /// </summary>
    public int GetcalculatedEnterStamina(int stageCode)
    {
        if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(stageCode, Constants.StageTable.NeedEnterStamina) == false)
        {
            return 0;
        }

        int stamina = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(stageCode, Constants.StageTable.NeedEnterStamina);

        List<StageEventInfo> list = SingletonGameObjectBase<EventManager>.Instance.GetEventInfoListByStageCode(stageCode);
        if (list != null)
        {
            for (int i = 0; i < list.Count; ++i)
            {
                if (list[i]._EventCode == 560101005)//스테미나 감소
                {
                    stamina = Mathf.RoundToInt(stamina * (100.0f - list[i]._EventValue) * 0.01f);
                    break;
                }
            }
        }
        return stamina;
    }

    /// <summary>
    /// Compares the numeric value of the enum member with each event code and returns the first
    /// active match, or null when there is none.
    /// </summary>
    public EventInfo GetEventTypeCode(EventInfo.EventTypeCode eventTypeCode)
    {
        for(int i =0 , cnt = _eventList.Count ; i < cnt; ++i )
        {
            if (_eventList[i]._EventCode == (int)eventTypeCode && (_eventList[i]._IsUsing))
            {
                return _eventList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Collects active stage events whose stage list contains the code. An event that lists the
    /// same stage twice is added twice, so a caller summing values would count it twice;
    /// GetcalculatedStamina stops at the first match.
    /// </summary>
    public List<StageEventInfo> GetEventInfoListByStageCode(int stageCode)
    {
        List<StageEventInfo> list = new List<StageEventInfo>();
        for( int i = 0 , cnt = _eventList.Count ; i < cnt ; ++ i )
        {
            if (_eventList[i]._EventType == EventInfo.EventType.Stage)
            {
                // The as cast yields null for a Stage-typed entry that is not a StageEventInfo,
                // and the null test skips such entries.
                StageEventInfo eventInfo = _eventList[i] as StageEventInfo;
                if (eventInfo != null && eventInfo._IsUsing)
                {

                    for (int j = 0; j < eventInfo._StageCodeList.Count; ++j)
                    {
                        if (eventInfo._StageCodeList[j] == stageCode)
                        {
                            list.Add(eventInfo);
                        }
                    }
                }
            }
        }
        return list;
    }

    /// <summary>
    /// Returns the code of the first active daily event in list order, or 0 when none is active.
    /// </summary>
    public int GetDailyEventCode()
    {
        List<EventInfo> list = GetUsingEventListByEventType(EventInfo.EventType.Daily);
        if( list.Count > 0 )
        {
            return list[0]._EventCode;
        }
        return 0;
    }

    /// <summary>
    /// With several active hot-time events, sorting makes the smallest code win regardless of
    /// arrival order. Returns 0 when none is active.
    /// </summary>
    public int GetHotTimeEventCode()
    {
        List<EventInfo> list = SingletonGameObjectBase<EventManager>.Instance.GetUsingEventListByEventType(EventInfo.EventType.HotTime);
        if(list.Count > 0)
        {
            list.Sort(new EventCodeSort());
            return list[0]._EventCode;
        }
        return 0;
    }

    /// <summary>
    /// Orders events by ascending event code.
    /// </summary>
    public class EventCodeSort : IComparer<EventInfo>
    {
	    public int Compare(EventInfo x, EventInfo y)
	    {
            return x._EventCode.CompareTo(y._EventCode);
	    }
    }

    /// <summary>
    /// Discards the old list, then builds one typed info per usable entry. Each entry must be a
    /// non-empty ArrayList whose first element parses as an integer code; other entries are
    /// skipped. Codes that CheckEvent maps to NotExist match no case and are dropped, as is any
    /// info whose _IsValid is false.
    /// </summary>
    public void SetEventList(ArrayList eventArrayList)
    {
        if (_eventList.Count > 0)
        {
            _eventList.Clear();
        }

        for (int i = 0, cnt = eventArrayList.Count; i < cnt; ++i)
        {
            if (eventArrayList[i] != null)
            {
                // The as cast yields null for entries that are not ArrayLists, and the next test
                // skips those.
                ArrayList tempEventList = eventArrayList[i] as ArrayList;
                int tempEventCode = 0;
                if (tempEventList != null && tempEventList.Count > 0
                    && int.TryParse(tempEventList[0].ToString(), out tempEventCode))
                {
                    // Each case hands the whole raw entry to its typed info, so the fields after
                    // the code are read by that type's constructor.
                    switch (CheckEvent(tempEventCode))
                    {
                        case EventInfo.EventType.Daily:
                            {
                                DailyEventInfo tempEventInfo = new DailyEventInfo(tempEventList);
                                if (tempEventInfo._IsValid)
                                {
                                    // Adding a daily event changes the hero's ticket maximum, so
                                    // the maximum is refreshed right away when a hero exists.
                                    _eventList.Add(tempEventInfo);

                                    if (SingletonGameObjectBase<CharacterManager>.Instance._Hero != null)
                                    {
                                        SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info.RefreshTicketMax();
                                    }
                                }
                            }
                            break;
                        case EventInfo.EventType.HotTime:
                            {
                                HotTimeEventInfo tempEventInfo = new HotTimeEventInfo(tempEventList);
                                if (tempEventInfo._IsValid)
                                {
                                    _eventList.Add(tempEventInfo);
                                }

                            }
                            break;
                        case EventInfo.EventType.Stage:
                            {
                                StageEventInfo tempEventInfo = new StageEventInfo(tempEventList);
                                if (tempEventInfo._IsValid)
                                {
                                    _eventList.Add(new StageEventInfo(tempEventList));
                                }
                            }
                            break;
                        case EventInfo.EventType.Pvp:
                            {
                                PvpEventInfo tempEventInfo = new PvpEventInfo(tempEventList);
                                if (tempEventInfo._IsValid)
                                {
                                    _eventList.Add(tempEventInfo);
                                }
                            }
                            break;
                        case EventInfo.EventType.Specific: // 매니지 이벤트.
                            {
                                SpecificEventInfo tempEventInfo = new SpecificEventInfo(tempEventList);
                                if (tempEventInfo._IsValid)
                                {
                                    _eventList.Add(tempEventInfo);
                                }
                            }
                            break;
                        case EventInfo.EventType.DailyLogin:
                            {
                                DailyLoginEventInfo tempEventInfo = new DailyLoginEventInfo(tempEventList);
                                if (tempEventInfo._IsValid)
                                {
                                    _eventList.Add(tempEventInfo);

                                    // Only an active daily-login event asks the server about its
                                    // state at load time; an inactive one is stored without a
                                    // request.
                                    if (tempEventInfo._IsUsing)
                                    {
                                        ProtocolManager.Instance.userProtocol.RequestInformEvent(tempEventInfo._EventCode);
                                    }
                                }
                            }
                            break;
                        case EventInfo.EventType.LevelUp:
                            {
                                LevelUpEventInfo tempEventInfo = new LevelUpEventInfo(tempEventList);
                                if (tempEventInfo._IsValid)
                                {
                                    _eventList.Add(tempEventInfo);

                                    // Same rule for level-up events: a request is sent only when
                                    // the event is already active.
                                    if (tempEventInfo._IsUsing)
                                    {
                                        ProtocolManager.Instance.userProtocol.RequestInformEvent(tempEventInfo._EventCode);
                                    }
                                }
                            }
                            break;
                        case EventInfo.EventType.HSAchieve:
                            {
                                HSAchieveEventInfo tempEventInfo = new HSAchieveEventInfo(tempEventList);
                                if (tempEventInfo._IsValid)
                                {
                                    _eventList.Add(tempEventInfo);
                                }
                            }
                            break;
                       case EventInfo.EventType.FlyingStone:
                            {
                                FlyingStoneEventInfo tempEventInfo = new FlyingStoneEventInfo(tempEventList);
                                if (tempEventInfo._IsValid)
                                {
                                    _eventList.Add(tempEventInfo);
                                }
                            }
                            break;

                        case EventInfo.EventType.MonthEvent:
                            {
                                MonthEventInfo tempEventInfo = new MonthEventInfo(tempEventList);
                                if (tempEventInfo._IsValid)
                                {
                                    _eventList.Add(tempEventInfo);
                                }
                            }
                            break;

                        case EventInfo.EventType.ChattingEvent:
                            {
                                ChattingEventInfo tempEventInfo = new ChattingEventInfo(tempEventList);
                                if (tempEventInfo._IsValid)
                                {
                                    _eventList.Add(tempEventInfo);
                                }
                            }
                            break;

                        case EventInfo.EventType.GuildEvent:
                            {
                                GuildEventInfo tempEventInfo = new GuildEventInfo(tempEventList);
                                if (tempEventInfo._IsValid)
                                {
                                    _eventList.Add(tempEventInfo);
                                }
                            }
                            break;

						case EventInfo.EventType.DailyBuyPackage:
                            {
								DailyBuyPackageEventInfo tempEventInfo = new DailyBuyPackageEventInfo(tempEventList);
                                if (tempEventInfo._IsValid)
                                {
                                    _eventList.Add(tempEventInfo);
                                }
                            }
                            break;
                    }
                }
            }
        }

        // Elapsed time starts from the moment the list is complete, and setting _isSet here arms
        // Update for the new list.
        _StartTime = Time.realtimeSinceStartup;
        _isSet = true;
    }

    public void HotTimeTest()
    {
        
    }

    /// <summary>
    /// Maps a code to a type by the first six digits of its decimal form, but only for codes that
    /// IsUsableCode accepts. An unusable code or an unlisted prefix gives NotExist. For example,
    /// any usable code starting 560201 or 560202 is HotTime.
    /// </summary>
    public EventInfo.EventType CheckEvent(int eventCode)
    {
        if (IsUsableCode(eventCode))
        {
            string codeValue = eventCode.ToString();
            string key = codeValue.Substring(0, 6);
            switch (key)
            {
                case "560101":
                    return EventInfo.EventType.Stage;
                case "560201":
                case "560202":
                    return EventInfo.EventType.HotTime;
                case "560301":
                    return EventInfo.EventType.Daily;
                case "560401":
                    return EventInfo.EventType.Pvp;
                case "560402":
                    return EventInfo.EventType.Specific;		
                case "560501":
                    return EventInfo.EventType.DailyLogin;
                case "560502":
                    return EventInfo.EventType.LevelUp;
                case "560505":
                    return EventInfo.EventType.HSAchieve;
				case "560506":
					return EventInfo.EventType.FlyingStone;
                case "560507":
                    return EventInfo.EventType.MonthEvent;
                case "560508":
                    return EventInfo.EventType.ChattingEvent;
                case "560509":
                    return EventInfo.EventType.GuildEvent;
				case "560510":
					return EventInfo.EventType.DailyBuyPackage;
            }
        }
        return EventInfo.EventType.NotExist;
    }

    /// <summary>
    /// A code is usable only when it is positive, has a use_able column in the data table, and that
    /// value is exactly 1.
    /// </summary>
    public bool IsUsableCode(int eventCode)
    {
        if (eventCode > 0)
        {
            if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(eventCode, "use_able") == true)
            {
                int useAble = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(eventCode, "use_able");
                return (useAble == 1) ? true : false;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Seconds since the last SetEventList. Before any call it counts from startup, because
    /// _StartTime begins at 0.
    /// </summary>
    public float GetPassedTime()
    {
        return Time.realtimeSinceStartup - _StartTime;
    }

    /// <summary>
    /// Re-evaluates every event of the type before refreshing, so the UI reads the updated states.
    /// GuildEvent and types without a case get only the state check.
    /// </summary>
    public void RefreshByEventType(EventInfo.EventType eventType)
    {
        UpdateSameEventType(eventType);

        switch (eventType)
        {
            case EventInfo.EventType.Daily:
                SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UIDailyEvent.GetDefaultName());
                SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UIHUDEvent.GetDefaultName());
                break;
            case EventInfo.EventType.HotTime:
                SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UIHUDEvent.GetDefaultName());
                break;
            case EventInfo.EventType.Stage:
                SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UIWorldmap.GetDefaultName());
                break;
            case EventInfo.EventType.Pvp:
                SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UICommonMode.GetDefaultName());
                break;
            case EventInfo.EventType.GuildEvent:
                break;
        }
    }

    /// <summary>
    /// Lets each info of the type recompute its own state, including infos that are currently
    /// inactive.
    /// </summary>
    public void UpdateSameEventType(EventInfo.EventType eventType)
    {
        for (int i = 0, cnt = _eventList.Count; i < cnt; ++i)
        {
            if(_eventList[i]._EventType == eventType)
            {
                _eventList[i].CheckEventState();
            }
        }
    }

    /// <summary>
    /// Applies server-reported progress to active events with this exact code. The type from
    /// CheckEvent decides where eventCount goes: daily-login count, level-up completion count,
    /// flying-stone value, or achievement reward state. eventState is used only for daily-login,
    /// and other types are ignored.
    /// </summary>
    public void UpdateEventInfo(int eventCode, int eventCount, int eventState = 0)
    {
        EventInfo.EventType eventType = CheckEvent(eventCode);

        for (int i = 0, cnt = _eventList.Count; i < cnt; ++i)
        {
            if (_eventList[i]._IsUsing && _eventList[i]._EventCode == eventCode)
            {
                switch (eventType)
                {
                    case EventInfo.EventType.DailyLogin:
                        // The type check guards the cast, so an entry with a matching code but a
                        // different class is left untouched.
                        if (_eventList[i] is DailyLoginEventInfo)
                        {
                            (_eventList[i] as DailyLoginEventInfo)._EventCount = eventCount;
                            (_eventList[i] as DailyLoginEventInfo)._EventState = eventState;
                        }
                        break;
                    case EventInfo.EventType.LevelUp:
                        if (_eventList[i] is LevelUpEventInfo)
                        {
                            (_eventList[i] as LevelUpEventInfo).InitCompleteCount(eventCount);
                        }
                        break;
                    case EventInfo.EventType.FlyingStone:
                        if (_eventList[i] is FlyingStoneEventInfo)
                        {
                            (_eventList[i] as FlyingStoneEventInfo)._FlyingStone = eventCount;
                        }
                        break;
                    case EventInfo.EventType.HSAchieve:
                        if (_eventList[i] is HSAchieveEventInfo)
                        {
                            (_eventList[i] as HSAchieveEventInfo)._RewardState = eventCount;
                        }
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Sends one inform request per active event of the type and passes the same callback to each.
    /// With no active event, nothing is sent.
    /// </summary>
    public void RequestInformEventInfo(EventInfo.EventType eventType, Action<bool> afterEvent = null)
    {
        for (int i = 0, cnt = _eventList.Count; i < cnt; ++i)
        {
            if (_eventList[i]._IsUsing && _eventList[i]._EventType == eventType)
            {
                ProtocolManager.Instance.userProtocol.RequestInformEvent(_eventList[i]._EventCode, afterEvent);
            }
        }
    }

    public void RequestUpdateEventInfo(EventInfo.EventType eventType, int eventCount, Action<bool> afterEvent = null)
    {
    }

    /// <summary>
    /// Sends one reward request per active event of the type, with the same count and callback for
    /// each.
    /// </summary>
    public void RequestRewardEventInfo(EventInfo.EventType eventType, int eventCount, Action<bool> afterEvent = null)
    {
        for (int i = 0, cnt = _eventList.Count; i < cnt; ++i)
        {
            if (_eventList[i]._IsUsing && _eventList[i]._EventType == eventType)
            {
                ProtocolManager.Instance.userProtocol.RequestRewardEvent(_eventList[i]._EventCode, eventCount, afterEvent);
            }
        }
    }

	/// <summary>
	/// 이벤트가 하나 끝나도,
	/// 같은 이벤트 그룹에서 또 다른 이벤트가 활성화 되기도 한다.
	/// Ex) 게임 이벤트1 -> 30분
	/// 게임 이벤트2 -> 90분
	/// 게임이벤트1이 끝났을때 게임이벤트2를 자동으로 겜에 알려줘야한다.
	/// </summary>
    void Update()
    {
		// 이벤트를 파악하고 난후 에만. 업데이트하여 이벤트가 동작하게 한다.
        if (_isSet)
        {
			#region CheckingScene
            // Entering the field scene disarms checking until SetEventList runs again.
            SceneType sceneType = SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType;
            switch (sceneType)
            {
                case SceneType.Field:
                    _isSet = false;
                    return;
                default:
                    break;
            }
			#endregion

            // The negation passed to SetEventState is taken from a false flag, so a due event is
            // always switched on here.
            for (int i = 0, cnt = _eventList.Count; i < cnt; ++i)
			{
                // 현재 사용되지 않는다면
                if(_eventList[i]._IsUsing == false)
                {
					// 이벤트 시작시간이, 현재 시간보다 더 빠르면
					if (_eventList[i]._StartTime < GetPassedTime())
                    {
						// 그 이벤트는 시작한다.
						_eventList[i].SetEventState(!_eventList[i]._IsUsing);
						// Refreshing per started event keeps the UI in step; if several events of
						// one type start in the same frame, that type is refreshed more than once.
						RefreshByEventType(_eventList[i]._EventType);
                    }
                }
				// 이벤트 종료시간이, 현재 시간보다 더 빠르면
				if (_eventList[i]._EndTime < GetPassedTime())
				{
					// 카운팅을 멈추고.
					_isSet = false;
					// 서버에 이벤트를 모두 다시 요청한다.
					ProtocolManager.Instance.userProtocol.RequestInformEvents();
					// Stopping at the first ended event sends only one request for the full list.
					// Checking stays off until SetEventList runs again.
					break;
				}
			}
        }
    }

    #region SimpleUI 
    /// <summary>
    /// 일일이벤트버튼 변경 관련 함수 (Key)
    /// </summary>
    public int GetVillageMenuEventIconPathKey()
    {
        // Only level-up, achievement and flying-stone events drive the village button. The first
        // active one in list order supplies the icon key, and 0 means there is none.
        for (int i = 0, cnt = _eventList.Count; i < cnt; ++i)
        {
            if (_eventList[i]._IsUsing)
            {
                switch (_eventList[i]._EventType)
                {
                    case EventInfo.EventType.LevelUp:
                    case EventInfo.EventType.HSAchieve:
                    case EventInfo.EventType.FlyingStone:
                        return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_eventList[i]._EventCode, "icon_img_key");
                }
            }
        }
        return 0;
    }
    /// <summary>
    /// 일일이벤트버튼 변경 관련 함수 (String)
    /// </summary>
    public string GetVillageMenuEventIconPathString()
    {
        // Same choice as GetVillageMenuEventIconPathKey, reading the string icon column instead;
        // returns an empty string when there is no such event.
        for (int i = 0, cnt = _eventList.Count; i < cnt; ++i)
        {
            if (_eventList[i]._IsUsing)
            {
                switch (_eventList[i]._EventType)
                {
                    case EventInfo.EventType.LevelUp:
                    case EventInfo.EventType.HSAchieve:
                    case EventInfo.EventType.FlyingStone:
                        return (string)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_eventList[i]._EventCode, "icon_img2_key");
                }
            }
        }
        return string.Empty;
    }
    /// <summary>
    /// 일일이벤트버튼 눌렸을때
    /// </summary>
    public void VillageMenuEventAction()
    {
        // Opens the window of the first active event among the three button types, then stops; any
        // later active events are passed over.
        int cnt = _eventList.Count;
        bool isEvent = false;
        for (int i = 0; i < cnt; ++i)
        {
            if (_eventList[i]._IsUsing)
            {
                switch (_eventList[i]._EventType)
                {
                    case EventInfo.EventType.LevelUp:
                        UILevelUpEvent.Create();
                        isEvent = true;
                        break;
                    case EventInfo.EventType.HSAchieve:
                        UIEventHSAchieve.Create();
                        isEvent = true;
                        break;
                    case EventInfo.EventType.FlyingStone:
                        UIEventFlyingStone.Create();
                        isEvent = true;
                        break;
                }
                if (isEvent)
                {
                    break;
                }
            }
        }
    }

    #endregion

    #region Month Event
    /// <summary>
    /// Looks for a shop item tied to an active month event. targetShopCode stays 0 unless the
    /// method returns true. In that case it holds the first shop code, in table order, whose event
    /// column equals an active month event's code.
    /// </summary>
    public bool IsMonthEvent(out int targetShopCode)
    {
        targetShopCode = 0;

        int cnt = _eventList.Count;
        // When no shop codes come back, the method returns false without scanning the events.
        List<int> codeList = SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetCodes(GameUtil.GetCategoryCode(Constants.CodeTableCategory.ShopItem), 110);
        if (codeList != null && codeList.Count > 0)
        {
            for (int i = 0; i < cnt; ++i)
            {
                if (_eventList[i]._IsUsing && _eventList[i]._EventType == EventInfo.EventType.MonthEvent)
                {
                    int monthEventCode = _eventList[i]._EventCode;
                    for (int j = 0; j < codeList.Count; ++j)
                    {
                        int eventCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(codeList[j], "event");
                        if (eventCode == monthEventCode)
                        {
                            targetShopCode = codeList[j];
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }
    #endregion
}
