/*
 * Wraps one set-costume entry, keyed by an item code fixed at construction, and reads its fields
 * from the shared DataTable singleton on each property access. The code is held in a
 * Constants.ProtectedInt and exposed through _ItemCode, which only this class and its subclasses
 * can set. ItemListInSet parses the member costume codes once and caches them. isHave asks
 * SetCostumeItemManager for its list of owned set codes and scans it. Clone returns null here and
 * is virtual so subclasses can override it.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 세트의상 아이템 기본 클래스
/// </summary>
public class SetCostumeItemBase
{
    public SetCostumeItemBase(int itemCode)
	{
		_ItemCode = itemCode;
	}

    private Constants.ProtectedInt _itemCode = new Constants.ProtectedInt();
    public int _ItemCode
	{
        get { return _itemCode._Value; }
        protected set { _itemCode._Value = value; }
	}

    private List<int> _itemList = new List<int>();  // 세트의상에 포함되는 코스튬 리스트.
    public List<int> ItemListInSet
    {
        get
        {
            // A non-empty list means it was already parsed. The same list object is returned on
            // every call, so any change a caller makes to it stays in the cache.
            if (0 < _itemList.Count)
                return _itemList;

            string itemUpgrade = (string)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ItemCode, "get_costume_check");
            // For example, "101,102" adds 101 and then 102; Convert.ToInt32 throws on any piece
            // that is not a number.
            string[] txt = itemUpgrade.Split(',');
            for (int i = 0; i < txt.Length; i++)
            {
                _itemList.Add(Convert.ToInt32(txt[i]));
            }

            return _itemList;
        }
    }
    
	public bool isHave
	{
		get
		{
			List<int> haveList = SingletonBase<SetCostumeItemManager>.Instance.GetHaveList();

			// A linear scan that returns at the first matching code; an empty owned list gives
			// false.
			for (int i = 0; i < haveList.Count; i++)
			{
				if (this._ItemCode == haveList[i])
					return true;
			}

			return false;
		}
	}

    public int EventBalloon
    {
        get { return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ItemCode, "event_balloon"); }	// 코스튬 리스트 상단 말풍선. 이벤트 문구
    }

    public float PriceCashAos
    {
        get { return (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ItemCode, "price_cash_aos"); }	// 캐쉬아이템 가격. 안드로이드
    }

    public float PriceCashIos
    {
        get { return (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ItemCode, "price_cash_ios"); }	// 캐쉬아이템 가격. ios
    }

    public int PriceCashReal
    {
        get { return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ItemCode, "price_cash_real"); }	// 캐쉬아이템 실제 가격 표시용
    }

    public string PidGoogle 
	{
        get { return (string)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ItemCode, "pid_google"); }	// 인앱결제 시 사용되는 코드. 구글
	}

    public string PidTstore
	{
        get { return (string)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ItemCode, "pid_tstore"); }	// 인앱결제 시 사용되는 코드. T스토어
	}

    public string PidNstore
	{
        get { return (string)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ItemCode, "pid_nstore"); }	// 인앱결제 시 사용되는 코드. N스토어
	}

    public string PidIos
	{
        get { return (string)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ItemCode, "pid_ios"); }	// 인앱결제 시 사용되는 코드. ios
	}

    public int SellType
	{
        get { return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ItemCode, "sell_type"); }	// 시간제, count제 등 판매 타입
	}

    public string ItemImg
    {
        get { 
            // Always empty here, with no table lookup.
            return string.Empty;
        }	 
    }

	public virtual CostumeItemBase Clone()
	{
		return null;
	}
}
