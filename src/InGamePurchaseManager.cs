using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What the shop knows of the hero's purchases: the free gacha draws used (per shop code: when and
/// how often today), the equipment and summon mileage with the mileage boxes they buy, the
/// month purchases and month events, and whether the event, daily and level-up packages may still
/// be bought. A package the player hid "for today" stays hidden until the next day.
/// </summary>
public class InGamePurchaseManager : SingletonBase<InGamePurchaseManager>
{
    /// <summary>
    /// The shop kinds, by the category2 of a shop code (Constans.GetCategory2: 250510001 is 51, the
    /// cash shop's equipment tab).
    /// </summary>
    public enum PurchaseType
    {
        PAPAYABONUS = 11,
        FRIENDSHIP = 21,
        CRYSTAL = 31,
        PURCHASE_RUNE = 41,
        PURCHASE_EQUIP = 51,
        PURCHASE_PET = 61,
        ShopPetTicket = 71,
        PURCHASE_RESOURCE = 81,
        EXCHAGNGE_MATERIAL = 91,
        MILEAGE_BOX = 101,
    }

    /// <summary>
    /// The free draws of one shop code: when the last one was taken and how many today.
    /// </summary>
    private class GachaTicketInfo
    {
        public DateTime _UseTime;
        public int _DailyCount;
    }

    private const string EventPackageHideKey = "PurchaseEventPackageHideDate";
    private const string DailyPackageHideKey = "DailyPackageHideDate";
    private const string MonthEventHideKey = "MonthEventHideDate";

    private Dictionary<int, GachaTicketInfo> _gachaTickets = new Dictionary<int, GachaTicketInfo>();
    private List<int> _monthPurchasedCodes = new List<int>();
    private int _equipMileage = 0;
    private int _sumonMileage = 0;

    public Dictionary<int, bool> IsBuyablesMonthEvent { get; private set; }

    public bool IsBuyablePurchaseEventPackage { get; private set; }

    public bool IsBuyableDailyPackage { get; private set; }

    public bool IsBuyableLevelUpPackage { get; private set; }

    public InGamePurchaseManager()
    {
        IsBuyablesMonthEvent = new Dictionary<int, bool>();
    }

    private static string Today()
    {
        return DateTime.Now.ToString("yyyyMMdd");
    }

    private static bool IsHiddenToday(string key)
    {
        return PlayerPrefs.GetString(key, string.Empty) == Today();
    }

    private static void SetHiddenToday(string key, bool isHidden)
    {
        PlayerPrefs.SetString(key, isHidden ? Today() : string.Empty);
        PlayerPrefs.Save();
    }

    #region Free gacha
    public void ClearGachaTicketInfos()
    {
        _gachaTickets.Clear();
    }

    /// <summary>
    /// Reads the server's free draw records (shop_code, use_time in seconds since 1970 UTC,
    /// daily_count) into the list; a record of a code already known replaces it.
    /// </summary>
    public void SetGachaTicketInfos(ArrayList itemList)
    {
        for (int i = 0; i < itemList.Count; i++)
        {
            Dictionary<string, object> item = itemList[i] as Dictionary<string, object>;
            if (item == null || !item.ContainsKey("shop_code"))
            {
                continue;
            }

            GachaTicketInfo info = new GachaTicketInfo();
            long useTime = item.ContainsKey("use_time") ? Convert.ToInt64(item["use_time"]) : 0;
            info._UseTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(useTime);
            info._DailyCount = item.ContainsKey("daily_count") ? Convert.ToInt32(item["daily_count"]) : 0;
            _gachaTickets[Convert.ToInt32(item["shop_code"])] = info;
        }
    }

    /// <summary>
    /// True when the shop code has a free draw record.
    /// </summary>
    public bool IsExistCode(int code)
    {
        return _gachaTickets.ContainsKey(code);
    }

    /// <summary>
    /// Seconds since the last free draw of the code; 0 without a record.
    /// </summary>
    public float GetPassTime(int code)
    {
        GachaTicketInfo info;
        if (!_gachaTickets.TryGetValue(code, out info))
        {
            return 0f;
        }
        return NetworkManager.instance.GetSyncTimeElapsed(info._UseTime);
    }

    public float GetPastTime(int code)
    {
        return GetPassTime(code);
    }

    /// <summary>
    /// Free draws of the code taken today; -1 without a record.
    /// </summary>
    public int GetUseDailyCount(int code)
    {
        GachaTicketInfo info;
        if (!_gachaTickets.TryGetValue(code, out info))
        {
            return -1;
        }
        return info._DailyCount;
    }

    /// <summary>
    /// True when the code's free draw comes back after a cool time.
    /// </summary>
    public bool IsUseAbleEventTimeLimit(int code)
    {
        return GameUtil.ReadInt(code, "free_gacha_cooltime") > 0;
    }

    /// <summary>
    /// True while free draws of the code are left today.
    /// </summary>
    public bool IsUseAbleEventTime(int code)
    {
        int dailyCount = GameUtil.ReadInt(code, "free_gacha_daily_count");
        return dailyCount > 0 && GetUseDailyCount(code) < dailyCount;
    }

    /// <summary>
    /// True when a free draw of a known code can be taken now: its cool time has run out and
    /// draws are left today.
    /// </summary>
    public bool IsUseAbleFreeTicket()
    {
        foreach (int code in _gachaTickets.Keys)
        {
            int coolTime = GameUtil.ReadInt(code, "free_gacha_cooltime");
            if (coolTime > 0 && IsUseAbleEventTime(code) && GetPassTime(code) >= coolTime * 60)
            {
                return true;
            }
        }
        return false;
    }
    #endregion

    #region Mileage
    public void SetEquipMileage(int mileage)
    {
        _equipMileage = mileage;
    }

    public void SetSumonMileage(int mileage)
    {
        _sumonMileage = mileage;
    }

    public int GetCurrentSumonMileage()
    {
        return _sumonMileage;
    }

    public int GetCurrentEquipMileage()
    {
        return _equipMileage;
    }

    /// <summary>
    /// The equipment mileage box: the shop row with a need_gacha_mileage; 0 with none.
    /// </summary>
    public int GetEquipMileageBoxCode()
    {
        List<int> codes = SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetCodes((int)Constants.CodeTableCategory.ShopItem);
        return codes.Find(code => GameUtil.ReadInt(code, "need_gacha_mileage") > 0);
    }

    /// <summary>
    /// The summon mileage boxes: the shop rows with a need_mileage, in code order.
    /// </summary>
    private List<int> GetSumonMileageBoxCodes()
    {
        List<int> boxes = new List<int>();
        List<int> codes = SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetCodes((int)Constants.CodeTableCategory.ShopItem);
        for (int i = 0; i < codes.Count; i++)
        {
            if (GameUtil.ReadInt(codes[i], "need_mileage") > 0)
            {
                boxes.Add(codes[i]);
            }
        }
        boxes.Sort();
        return boxes;
    }

    /// <summary>
    /// The mileage the dearest box needs: the gauge is full there.
    /// </summary>
    public int GetMaxSumonMileage()
    {
        int max = 0;
        List<int> boxes = GetSumonMileageBoxCodes();
        for (int i = 0; i < boxes.Count; i++)
        {
            max = Mathf.Max(max, GameUtil.ReadInt(boxes[i], "need_mileage"));
        }
        return max;
    }

    public int GetSumonMileageBoxCode(int index)
    {
        List<int> boxes = GetSumonMileageBoxCodes();
        return (index >= 0 && index < boxes.Count) ? boxes[index] : 0;
    }

    public int GetSumonMileageBoxIndex(int boxCode)
    {
        return GetSumonMileageBoxCodes().IndexOf(boxCode);
    }

    /// <summary>
    /// How many of the box the mileage buys.
    /// </summary>
    public int GetSumonMileageBoxCount(int index)
    {
        int need = GameUtil.ReadInt(GetSumonMileageBoxCode(index), "need_mileage");
        return need > 0 ? _sumonMileage / need : 0;
    }

    public bool IsUseAbleSumonMileageBox(int index)
    {
        return GetSumonMileageBoxCount(index) > 0;
    }
    #endregion

    #region Packages and month events
    public void ClearMonthPurchasedCode()
    {
        _monthPurchasedCodes.Clear();
    }

    public void AddMonthPurchasedCode(int code)
    {
        if (!_monthPurchasedCodes.Contains(code))
        {
            _monthPurchasedCodes.Add(code);
        }
    }

    public void SetBuyablesMonthEvent(Dictionary<int, bool> buyables)
    {
        IsBuyablesMonthEvent = buyables ?? new Dictionary<int, bool>();
    }

    public void SetBuyablesMonthEvent(int code)
    {
        SetBuyablesMonthEvent(code, true);
    }

    public void SetBuyablesMonthEvent(int code, bool isBuyable)
    {
        IsBuyablesMonthEvent[code] = isBuyable;
    }

    /// <summary>
    /// The month event shows unless the player hid it for today (its packages the history marks as
    /// bought show as sold; one it does not name may be bought).
    /// </summary>
    public bool IsActiveMonthEvent(int tableCode)
    {
        return !IsHiddenToday(MonthEventHideKey);
    }

    public void SetTodayActiveMonthEvent(bool isActive)
    {
        SetHiddenToday(MonthEventHideKey, !isActive);
    }

    /// <summary>
    /// isPlayerChoice: the player ticked "not today", which holds for the rest of the day.
    /// </summary>
    public void SetBuyablePurcahseEventPackage(bool isBuyable, bool isPlayerChoice = false)
    {
        if (isPlayerChoice)
        {
            SetHiddenToday(EventPackageHideKey, !isBuyable);
        }
        IsBuyablePurchaseEventPackage = isBuyable && !IsHiddenToday(EventPackageHideKey);
    }

    public void SetBuyableDailyPackage(bool isBuyable, bool isPlayerChoice = false)
    {
        if (isPlayerChoice)
        {
            SetHiddenToday(DailyPackageHideKey, !isBuyable);
        }
        IsBuyableDailyPackage = isBuyable && !IsHiddenToday(DailyPackageHideKey);
    }

    public void SetBuyableLevelUpPackage(bool isBuyable)
    {
        IsBuyableLevelUpPackage = isBuyable;
    }
    #endregion
}
