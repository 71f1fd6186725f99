/*
 * Tracks instant stage tickets: the count, its caps, and the daily recharge and purchase counters
 * loaded from the server's skip_info and skip_buy_info dictionaries, plus two countdowns. Each
 * countdown is stored as remaining seconds together with the realtimeSinceStartup at which it was
 * set, so the remaining time is derived on read. _Current projects how many tickets should exist
 * now, and UpdateCurrentTicket commits that projection into _current. Use runs the checks before
 * an instant stage request. When no ticket is left, UseStageInstanctTick shows a purchase popup.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class InstantStageTicket
{
    private int _current;
    private int _max;
    private int _stageMax;

    private int _rechargeCount;
    private int _rechargeCountMax;
    private int _purchaseCount;
    private int _purchaseCountMax;

    private int _buyGem;
    private int _buyAddCount;

    private float _onceRechargeRemainTime;
    private float _allRechargeRemainTime;

    /// <summary>
    /// Realtime timestamps at which the matching remaining times were set; subtracting one from the
    /// current time gives the elapsed seconds.
    /// </summary>
    private float _onceRechargeSetTime;
    private float _allRechargeSetTime;

   private float _onceRechargeTime;

    public InstantStageTicket()
    {
        // Seconds per single recharge, read once from data table row 800404002;
        // _OnceRechargeTicket divides by it.
        _onceRechargeTime = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800404002, "value");
    }

    public bool _Useable
    {
        get
        {
            return 0 < _current;
        }
    }


    public bool _Buyable
    {
        get
        {
            return _purchaseCount < _purchaseCountMax;
        }
    }

    public bool _Rechargeable
    {
        get
        {
            return _rechargeCount < _rechargeCountMax && _current < _max;
        }
    }

    /// <summary>
    /// When _current is already above _Max, the raw count is kept, because _Current would cap it or
    /// reset it to _Max.
    /// </summary>
    public int _CalValue
    {
        get
        {
            if (_current > _Max)
                return _current;
            else
                return _Current;
        }
    }

    public int _Current
    {
        get
        {
            int ticketCount = 0;

            // Once the daily recharge count is used up, no timed tickets are added. Otherwise,
            // with _current 3, _Max 10 and three tickets due, the result is 6.
            if (_rechargeCount >= _rechargeCountMax)
            {
                ticketCount = _current;
            }
            else
            {
                ticketCount = Mathf.Min(_current + _OnceRechargeTicket, _Max);
            }

            // Once the full countdown has run out, the count reads as _Max whatever the branch
            // above gave.
            if (_AllRechargeRemainTime <= 0)
            {
                ticketCount = _Max;
            }

            return ticketCount;
            
        }
    }

    public int _StageTicketMax
    {
        get { return _stageMax; }
    }

    public int _Max
    {
        get { return _max; }
    }

    public int _BuyGem
    {
        get { return _buyGem; }
    }

    public int _BuyAddCount
    {
        get { return _buyAddCount; }
    }

    public float _OnceRechargeRemainTime
    {
        // Stored remaining time minus the seconds since it was set: set to 60 at time 100 and read
        // at 130, it gives 30. It goes negative once overdue.
        get { return _onceRechargeRemainTime - (Time.realtimeSinceStartup - _onceRechargeSetTime); }
    }

    public float _AllRechargeRemainTime
    {
        get { return _allRechargeRemainTime - (Time.realtimeSinceStartup - _allRechargeSetTime); }
    }

    /// <summary>
    /// 한번에 차지량.
    /// </summary>
    private int _OnceRechargeTicket
    {
        get
        {
            if (_OnceRechargeRemainTime <= 0)
            {
                // One ticket is due at zero and one more for every full interval after that: with
                // an interval of 10 and remaining time -25, (int)(25 / 10) + 1 gives 3.
                return (int)(-_OnceRechargeRemainTime / _onceRechargeTime) + 1;
            }
            return 0;
        }
    }

    /// <summary>
    /// Logs and returns, keeping the previous state, if skip_info is missing, is not a dictionary
    /// or lacks any key. skip_buy_info is optional; without it the earlier gem price and add count
    /// stay.
    /// </summary>
    public void Setup(Dictionary<string, object> data)
    {
        if (!data.ContainsKey("skip_info"))
        {
            Debug.LogError("not contains key : skip_info");
            return;
        }
        var instantData = data["skip_info"] as Dictionary<string, object>;

        if (instantData == null)
        {
            Debug.LogError("instantData is null");
            return;
        }
        string[] instantKeys = 
        {
            "dungeon_skip_count",
            "dungeon_skip_count_max",
            "dungeon_skip_count_max_stage",
            "dungeon_skip_daily_chargy_count",
            "dungeon_skip_daily_chargy_count_max",
            "dungeon_skip_daily_buy_count",
            "dungeon_skip_daily_buy_count_max",
            "dungeon_skip_recharge_remaintime",
            "dungeon_skip_refresh_remaintime"
        };

        var skipInfos = GetInfo(instantData, instantKeys);

        if (skipInfos == null)
        {
            Debug.LogError("instant skipInfos is null");
            return;
        }

        Setup(skipInfos["dungeon_skip_count"],
            skipInfos["dungeon_skip_count_max"],
            skipInfos["dungeon_skip_count_max_stage"],
            skipInfos["dungeon_skip_daily_chargy_count"],
            skipInfos["dungeon_skip_daily_chargy_count_max"],
            skipInfos["dungeon_skip_daily_buy_count"],
            skipInfos["dungeon_skip_daily_buy_count_max"],
            skipInfos["dungeon_skip_recharge_remaintime"],
            skipInfos["dungeon_skip_refresh_remaintime"]
        );

        if (!data.ContainsKey("skip_buy_info"))
             return;

        var buyData = data["skip_buy_info"] as Dictionary<string, object>;

        if (buyData == null)
        {
            Debug.LogError("buyData is null");
            return;
        }

        string[] buyKeys = 
        {
            "dungeon_skip_buy_gem",
            "dungeon_skip_buy_count"
        };

        var buyInfos = GetInfo(buyData, buyKeys);

        SetBuyInfo(buyInfos["dungeon_skip_buy_gem"],
            buyInfos["dungeon_skip_buy_count"]
        );
    }

    /// <summary>
    /// Every key is required: the first missing one logs and yields null, discarding what was read.
    /// Values go through Convert.ToInt32, so a non-numeric value throws.
    /// </summary>
    private Dictionary<string, int> GetInfo(Dictionary<string, object> dic, string[] keys)
    {
        Dictionary<string, int> info = new Dictionary<string, int>();

        for (int i = 0; i < keys.Length; i++)
        {
            if (!dic.ContainsKey(keys[i]))
            {
                Debug.LogError("not contains key : " + keys[i]);
                return null;
            }

            info.Add(keys[i], Convert.ToInt32(dic[keys[i]]));
        }

        return info;
    }

    /// <summary>
    /// Overwrites every counter, restarts both countdowns from now and schedules the instant stage
    /// push alert.
    /// </summary>
    private void Setup(int current, int max, int stageMax, int rechargeCount, int rechargeCountMax, 
                              int purchaseCount, int purchaseCountMax, int onceRechargeRemainTime, int allRechargeRemainTime)
    {
        _current = current;
        _max = max;
        _stageMax = stageMax;
        _rechargeCount = rechargeCount;
        _rechargeCountMax = rechargeCountMax;

        _purchaseCount = purchaseCount;
        _purchaseCountMax = purchaseCountMax;

        SetOnceRechargeRemainTime(onceRechargeRemainTime);
        SetAllRechargeRemainTime(allRechargeRemainTime);

        SingletonBase<PushAlertManager>.Instance.SetPushAlert(PushAlertManager.eALERT_TYPE.STAGE_INSTANT);
	}

    private void SetBuyInfo(int gem, int addCount)
    {
        _buyGem = gem;
        _buyAddCount = addCount;
    }

    /// <summary>
    /// 스테이징 스킵권 소모.
    /// </summary>
    public bool UseStageInstanctTick()
    {
        // Both paths return false, so the caller stops on this call, and a purchase happens later
        // through the popup's confirm action. While purchases remain, the popup gets the gem
        // price, the tickets added, the purchases left (floored at zero) and the purchase maximum,
        // or the gem shop opens if gems are short. With no purchases left, a popup offers the Vip
        // content.
        SystemPopupInfo popupInfo = null;
        if (_Buyable)
        {
            if (SingletonBase<GameInfo>.Instance._userInfo._Gem._Value < _BuyGem)
            {
                UISystemPopUp.ShowNotEnoughGem(UICashShop.PopupGemShop);
                return false;
            }
            int count = _purchaseCountMax - _purchaseCount;
            count = count < 0 ? 0 : count;
			string[] messageParam = new string[]
			{
				_buyGem.ToString(),
				_buyAddCount.ToString(),
				count.ToString(),
				_purchaseCountMax.ToString()
			};
			popupInfo = new SystemPopupInfo(920887001, BuyStageInstantTicket, null, UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode.Cancel, null, messageParam);
        }
        else
        {
			popupInfo = new SystemPopupInfo(920887002, () => { SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.Vip, null, null, new object[]{-1}); });	
        }
        UISystemPopUp.Show(popupInfo);
        return false;
    }

    /// <summary>
    /// The checks run in order, and any of them can stop the request: a ticket (or the purchase
    /// offer), the stage ticket with an option to buy one for this stage, the skip ticket (or the
    /// Vip popup), and stamina. Last comes an asynchronous inventory check whose callback sends the
    /// request only if the stage can start.
    /// </summary>
    public void Use(int stageCode, Transform parent)
    {
        if (!_Useable)
        {
            if (!UseStageInstanctTick())
            {
                return;
            }
        }
        if (!SingletonGameObjectBase<StageManager>.Instance.IsUsableTicket(stageCode, delegate() { BuyADTicket(stageCode); }))
        {
            return;
        }

        if (!SingletonGameObjectBase<StageManager>.Instance.IsUsableSkipTicket(stageCode))
        {
            SystemPopupInfo popupInfo = null;
			popupInfo = new SystemPopupInfo(920887002, () => { SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.Vip, null, null, new object[]{-1}); });	
            UISystemPopUp.Show(popupInfo);
            return;
        }

        if (!SingletonGameObjectBase<StageManager>.Instance.IsUsableStamina(stageCode))
        {
            return;
        }

        SingletonBase<ItemManager>.Instance.InvenCheckBeforeStage((bool isStartable)=>
            {
            if(isStartable == true)
            {
                ProtocolManager.Instance.stageProtocol.RequestInstantStage (stageCode, 0, null);
            }
            });
    }

    private void SetOnceRechargeRemainTime(float remain)
    {
        _onceRechargeRemainTime = remain;
        _onceRechargeSetTime = Time.realtimeSinceStartup;
    }

    private void SetAllRechargeRemainTime(float remain)
    {
        _allRechargeRemainTime = remain;
        _allRechargeSetTime = Time.realtimeSinceStartup;
    }

    private void BuyStageInstantTicket()
    {
        ProtocolManager.Instance.stageProtocol.RequestBuyInstantTicket(null);
    }

    private void BuyADTicket(int stageCode)
    {
       ProtocolManager.Instance.stageProtocol.RequestBuyStageTicket(stageCode, null);
    }

    /// <summary>
    /// _current must take the projected value before the anchor moves, because _OnceRechargeTicket
    /// reads the anchor. For example, set to 60 at time 100 and read at 185 with interval 10: three
    /// tickets are added, the anchor moves to 130, and the remaining time becomes 5. The recharge
    /// counter rises by one on every call.
    /// </summary>
    public void UpdateCurrentTicket()
    {
        if (_OnceRechargeRemainTime <= 0)
        {
            _current = _CalValue;
            _onceRechargeSetTime += _OnceRechargeTicket * _onceRechargeTime;
        }

        if (_AllRechargeRemainTime <= 0)
        {
            _current = _CalValue;
        }

        _rechargeCount++;

        RefreshStageInstantUIs();
    }

    public void RefreshStageInstantUIs()
    {
		SingletonGameObjectBase<UIControlManager>.Instance.RefreshPropertyList();

        string stagePrepareUIName = UIStagePrepare.GetDefaultName();
		SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(stagePrepareUIName);

        string worldmapUI = UIWorldmap.GetDefaultName();
        // The worldmap is refreshed only when its container exists.
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(worldmapUI))
        {
			UIWorldmap uiWorldmapBase = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(worldmapUI) as UIWorldmap;
			uiWorldmapBase.RefreshInstant();
            uiWorldmapBase.RefreshStageInfo();
        }
    }
}
