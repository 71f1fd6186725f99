/*
 * Runs equipment composing, in which material equipment is fed into a base item to raise its
 * level. SetBaseItem picks the base and clones it into _ExpectComposeItem. SetResourceItem then
 * computes the material exp, the predicted level gain and the gold and gem price, and writes them
 * onto the clone for preview. ComposeItem checks the chosen currency, rolls a success grade that
 * scales the exp, recomputes the level gain and sends the request. The calls must come in that
 * order: SetResourceItem fails without a base, and ComposeItem fails without materials.
 */
using System.Collections.Generic;
using UnityEngine;

public class EquipComposeController
{
    /// <summary>
    /// The order matches the weight order in GetSuccessGrade, which casts the chosen index to this
    /// enum.
    /// </summary>
    public enum ComposingSuccessGrade
    {
        Normal,
        Good,
        Great,
    }

    // 합성 베이스 아이템 정보
    public EquipmentItem _BaseItem { get; protected set; }

    // 합성되어지는 결과를 표시하기 위한 가상의 장비 (합성 베이스 아이템을 시뮬레이션 해본 정보)
    public EquipmentItem _ExpectComposeItem { get; protected set; }

    // 합성으로 인해 _BaseItem._Level에서 상승하는 레벨 수
    public int _ExpectDeltaComposeLevel { get; protected set; }

    // 합성으로 인해 장비가 상승하는 exp수치
    public int _TotalAddExp { get; protected set; }

    public ResourceItemInfo[] _resourceItemInfoList;

    // 계산된 지불 골드와 할당량별로 필요한 젬
    public int _PriceGold { get; protected set; }
    public int _PriceGem { get; protected set; }

    public List<EquipmentItem> _ResourceItemList;
    public ComposingSuccessGrade _ComposingSuccesssGrade { get; protected set; }

    /// <summary>
    /// Multiplier set by ComposeItem from the rolled grade. It is 0 until the first compose, so
    /// _BonusPercent reads -100 before then.
    /// </summary>
    float _expRevisionValue = 0.0f;

    public int _BonusPercent
    {
        get
        {
            // Example: a multiplier of 1.25 gives 25.
            return (int)((_expRevisionValue - 1.0f) * 100.0f);
        }
    }

    //합성 베이스 아이템 설정
    public bool SetBaseItem(string itemSerial)
    {
        _BaseItem = SingletonBase<ItemManager>.Instance.GetItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, itemSerial) as EquipmentItem;
        if (_BaseItem == null)
            return false;

        // 레벨업 불가능한 장비
        if (!_BaseItem._ItemTableInfo.LevelupAble)
            return false;

        MakeExpectComposeItem();
        return true;
    }
    public bool ResetBaseItem()
    {
        // Re-reads the base item by its serial, so values refreshed in the inventory go into a new
        // clone; materials are not re-applied.
        return SetBaseItem(_BaseItem != null ? _BaseItem._ItemSerialCode : string.Empty);
    }
    //재료 아이템 설정 (시뮬에서만 처리 (가상))
    public bool SetResourceItem(ResourceItemInfo[] resourceItemInfoList)
    {
        if (_BaseItem == null)
            return false;

        // Assigned before validation, so if a later material is rejected and the method returns
        // false, these lists keep what was set so far.
        _resourceItemInfoList = resourceItemInfoList;

        _ResourceItemList = new List<EquipmentItem>();
        if (resourceItemInfoList != null)
        {
            for (int i = 0; i < resourceItemInfoList.Length; i++)
            {
                EquipmentItem item
                    = SingletonBase<ItemManager>.Instance.GetItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, resourceItemInfoList[i]._MaterialSerial) as EquipmentItem;
                // Any material that cannot be found or gives no compose exp fails the whole call.
                if (item != null && item._ItemTableInfo.ComposeMaterialExp > 0)
                {
                    _ResourceItemList.Add(item);
                }
                else return false;
            }
        }

        // 합성 재료로 얻는 경험치
        _TotalAddExp = CalculateTotalAddExp();

        //TotalAddExp를 더한뒤(합성시) 올라가는 레벨 count
        int outMaxAccumulateExp = 0;
        // The level gain is measured from the base's current exp plus the material exp.
        _ExpectDeltaComposeLevel = CalculateDeltaComposeLevel(_BaseItem._Exp + _TotalAddExp, out outMaxAccumulateExp);

        _ExpectComposeItem.SetComposeInfo(_BaseItem._Level + _ExpectDeltaComposeLevel, _BaseItem._Exp + _TotalAddExp);

        CalculatePrice();
        return true;
    }

    //rpc에 첨부할 결과의 아이템을 만들어둔다. (클론)
    public void MakeExpectComposeItem()
    {
        // The clone is updated for preview and its sequence is sent in the request; the base item
        // itself is not modified here.
        _ExpectComposeItem = _BaseItem.Clone() as EquipmentItem;
    }

    /// <summary>
    /// For each material, the compose exp is scaled by (1 + level / weight), then by the same-part
    /// multiplier when the equip parts match the base, then by the daily event factor, and rounded.
    /// Example: exp 100, level 10, weight 20 gives 150; matching parts with multiplier 1.5 give
    /// 225; an event value of 20 gives a factor of 1.2 and 270. The earlier steps truncate to int,
    /// and only the last step rounds.
    /// </summary>
    protected int CalculateTotalAddExp()
    {
        if (_ResourceItemList == null) return 0;

        //같은 타입 재료 사용시 증가
        float sameDataExp = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800505004, "value");
        //레벨에 따라 가중치 부여
        float weightValueExp = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800505003, "value");

        // 일일 이벤트 보너스
        float plusDailyValue = 1f;
        EventInfo ei = SingletonGameObjectBase<EventManager>.Instance.GetEventTypeCode(EventInfo.EventTypeCode.DailyUpSellItemGold);
        if (ei != null)
            plusDailyValue = ((100 + ((DailyEventInfo)ei)._EventValue) * 0.01f);

        int totalAdd = 0;
        int addExp = 0;
        for (int i = 0; i < _ResourceItemList.Count; i++)
        {
            addExp = (int)(_ResourceItemList[i]._ItemTableInfo.ComposeMaterialExp * (1 + _ResourceItemList[i]._Level / weightValueExp));
            if (_ResourceItemList[i]._ItemTableInfo.EquipParts == _BaseItem._ItemTableInfo.EquipParts)
                addExp = (int)(addExp * sameDataExp);

            // 합성재료 추가 증가 (반올림 처리)
            addExp = Mathf.RoundToInt(addExp * plusDailyValue);

            totalAdd += addExp;
        }

        return totalAdd;
    }

    /// <summary>
    /// Counts the levels reached from Level+1 up to MaxLevel; a level counts while accumulateExp
    /// reaches its cumulative threshold from AccumulateNeedComposeExp. maxAccumulateExp ends as the
    /// threshold of the first level not reached, or of MaxLevel when all are reached. It stays 0
    /// when the base is already at MaxLevel.
    /// </summary>
    protected int CalculateDeltaComposeLevel(int accumulateExp, out int maxAccumulateExp)
    {
        maxAccumulateExp = 0;

        int tempComposeLevel = _BaseItem._Level + 1;

        //타겟장비는 원래 Level에서 시작해서
        //레벨이 1씩 올라가는 것을 가정했을때에 
        //필요한 총 경험치를 구해서 accumulateExp보다 작을때까지 레벨을 올린다. 
        int deltaComposeLevel = 0;
        while (_BaseItem._ItemTableInfo.MaxLevel >= tempComposeLevel)
        {
            maxAccumulateExp = _BaseItem._ItemTableInfo.AccumulateNeedComposeExp(_BaseItem._Exp, tempComposeLevel);

            if (accumulateExp < maxAccumulateExp)
                break;

            tempComposeLevel++;
            deltaComposeLevel++;
        }
        return deltaComposeLevel;
    }

    /// <summary>
    /// A NeedLevel below 40 uses the four tuning rows 800505201 to 800505204, otherwise rows
    /// 800505205 to 800505207. The gold is rounded to tens and multiplied by the material count:
    /// 1234.4 becomes 123, then 1230, and with two materials 2460. The gem price is gold / 1000
    /// truncated, with a minimum of 1, so 2460 gives 2.
    /// </summary>
    protected void CalculatePrice()
    {
        _PriceGold = 0;
        _PriceGem = 0;

        int priceGold = 0;
        // 레벨 40 미만일 때와 이상일 때의 공식이 다릅니다
        if (_BaseItem._ItemTableInfo.NeedLevel < 40)
        {
            //기준 레벨 제곱
            float baseStandNeedLevelPow = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800505201, "value");
            //needlevel을 특정 값으로 나눔
            float needLevelSplit = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800505202, "value");
            //needlevel들 간 특정 값으로 나눔
            float needLeveleBetweenSplit = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800505203, "value");
            //특정 값의 제곱
            float selectSquar = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800505204, "value");

            float gold = (baseStandNeedLevelPow * (_BaseItem._ItemTableInfo.NeedLevel / needLevelSplit)) + Mathf.Pow((_BaseItem._ItemTableInfo.NeedLevel / needLeveleBetweenSplit) * (_BaseItem._Level - 1), selectSquar);

            //10의 자리에서 반올림
            priceGold = Mathf.RoundToInt(gold * 0.1f) * 10;

            priceGold *= _ResourceItemList.Count;
        }
        else
        {
            //기준 레벨 제곱
            float baseStandNeedLevelPow = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800505205, "value");
            //specific level 들 사이 나눔 
            float needLeveleBetweenSplit = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800505206, "value");
            float selectSquar = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800505207, "value");

            float gold = baseStandNeedLevelPow * Mathf.Pow(_BaseItem._ItemTableInfo.NeedLevel / needLeveleBetweenSplit, selectSquar);

            //10의 자리에서 반올림
            priceGold = Mathf.RoundToInt(gold * 0.1f) * 10;

            priceGold *= _ResourceItemList.Count;
        }
        _PriceGold = priceGold;
        _PriceGem = (int)Mathf.Max(_PriceGold * 0.001f, 1f);
    }

    /// <summary>
    /// True at the first inventory item that gives compose exp, has the equipment script type and
    /// is unequipped.
    /// </summary>
    public bool IsHaveComposeResource(int itemSeq = 0)
    {
        List<ItemBase> itembaseList = SingletonBase<ItemManager>.Instance.GetInvenItemList(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);

        EquipmentItem equipItem = null;
        for (int i = 0; i < itembaseList.Count; ++i)
        {
            if (itembaseList[i]._ItemTableInfo.ComposeMaterialExp <= 0)
                continue;

            Constants.ItemScriptType itemType = itembaseList[i]._ItemTableInfo.ScriptType;
            if (itemType != Constants.ItemScriptType.EquipmentItem)
                continue;

            equipItem = itembaseList[i] as EquipmentItem;

            if (equipItem._EquipedParts != Constants.EquipmentParts.Unequip)
                continue;

            return true;
        }

        return false;
    }

    /// <summary>
    /// Pays in either gold or gem, and the unused price is sent as 0. Returns false when nothing is
    /// prepared or the currency is short; the shortage popup offers the matching shop.
    /// </summary>
    public bool ComposeItem(bool isPayGold)
    {
        int priceGold = 0;
        int priceGem = 0;

        if (_ExpectComposeItem == null) return false;
        if (_resourceItemInfoList == null) return false;
        if (_resourceItemInfoList.Length <= 0) return false;

        if (isPayGold)
        {
            priceGold = _PriceGold;
            if (!SingletonBase<GameInfo>.Instance.IsPossiblePurchase(priceGold))
            {
                UISystemPopUp.ShowNotEnoughGold(() => UICashShop.PopupGoldShop());
                return false;
            }
        }
        else
        {
            priceGem = _PriceGem;
            if (!SingletonBase<GameInfo>.Instance.IsPossiblePurchase(0, priceGem, 0))
            {
                UISystemPopUp.ShowNotEnoughGem(() => UICashShop.PopupCashShop());
                return false;
            }
        }

        _ComposingSuccesssGrade = GetSuccessGrade();

        _expRevisionValue = GetComposingBonusValue(_ComposingSuccesssGrade); //합성 성공해서 +_exp증가
        // Example: 270 with a multiplier of 1.2 becomes 324.
        _TotalAddExp = (int)(_TotalAddExp * _expRevisionValue); //합성 예상에서 exp 추가

        //TotalAddExp를 더한뒤(합성시) 올라가는 레벨 count
        int outMaxAccumulateExp = 0;
        _ExpectDeltaComposeLevel = CalculateDeltaComposeLevel(_BaseItem._Exp + _TotalAddExp, out outMaxAccumulateExp); //합성후 레벨 count
        _ExpectComposeItem.SetComposeInfo(_BaseItem._Level + _ExpectDeltaComposeLevel, _BaseItem._Exp + _TotalAddExp);


        // 최대 경험치 도달 확인
        if (_BaseItem._Exp + _TotalAddExp > outMaxAccumulateExp)
        {
            _TotalAddExp = outMaxAccumulateExp - _BaseItem._Exp;
        }

        ProtocolManager.Instance.itemProtocol.RequestComposingItem(_ExpectComposeItem._ItemSequence, _ExpectDeltaComposeLevel, _TotalAddExp, _resourceItemInfoList, priceGold, priceGem);
        return true;
    }

    #region ComposingSuccessGrade

    /// <summary>
    /// Weighted random pick using weights from three table rows. The roll falls between 0 and their
    /// total, and the first index whose cumulative weight exceeds the roll wins. Example: with
    /// weights 70, 25 and 5, a roll of 80 passes 70, falls below 95 and gives Good. A roll equal to
    /// the total matches no bucket and keeps Normal.
    /// </summary>
    private ComposingSuccessGrade GetSuccessGrade()
    {
        float[] grades = new float[3];
        float totalValue = 0;
        grades[0] = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800505301, "value");
        grades[1] = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800505302, "value");
        grades[2] = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800505303, "value");

        for (int i = 0; i < grades.Length; i++)
        {
            totalValue += grades[i];
        }

        float randValue = Random.Range(0, totalValue);

        float tempValue = 0;
        int tempGrade = 0;

        for (int i = 0; i < grades.Length; i++)
        {
            tempValue += grades[i];
            if (randValue < tempValue)
            {
                tempGrade = i;

                break;
            }
        }

        return (ComposingSuccessGrade)tempGrade;
    }

    /// <summary>
    /// Returns the exp multiplier for the grade from one of three table rows; an unlisted grade
    /// would give 0.
    /// </summary>
    private float GetComposingBonusValue(ComposingSuccessGrade successGrade)
    {
        float rValue = 0f;
        switch (successGrade)
        {
            case ComposingSuccessGrade.Normal:
                rValue = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800505401, "value");
                break;
            case ComposingSuccessGrade.Good:
                rValue = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800505402, "value");
                break;
            case ComposingSuccessGrade.Great:
                rValue = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800505403, "value");
                break;
        }
        return rValue;
    }
    #endregion
}
