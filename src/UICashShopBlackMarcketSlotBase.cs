/*
 * Cash-shop gacha slot with a free draw on a cooldown. SetPrice decides _isFree from the
 * free_gacha_cooltime column and from the purchase manager's event checks and elapsed time. It
 * then shows either the free draws left today or a countdown with the normal price. Update keeps a
 * paid slot's countdown ticking and reruns SetInfo once it ends. Buying asks for confirmation on
 * paid draws and sends a shop purchase request. The result screen's retry calls OnClickRetry.
 */
using System;
using UnityEngine;

public class UICashShopBlackMarcketSlotBase : UICashShopSlotBase
{
    private int _coolTime;
    private string _freeMent;

    /// <summary>
    /// True when the table gives no cooldown. Such items skip the free-draw logic and use the base
    /// price display.
    /// </summary>
    private bool _zeroCoolTime;

    public UICashShopBlackMarcketSlotBase(string name, UILItemRoot itemRoot, Vector3 position) : base(name, itemRoot, position)
    {
        _tableCode = 0;
        _buyCount = 0;
        _price = 0F;
    }

    /// <summary>
    /// SetPriceState and SetMileage read _isFree, so it must already be decided when they run.
    /// </summary>
    protected override void SetInfo()
    {
        base.SetInfo();

        SetBuyCount("gacha_count");
        SetTransform();
        SetPriceState(_isFree);
        SetMileage();
    }

    protected override void SetPrice()
    {
        // Cooldown in minutes, compared below against elapsed seconds as _coolTime * 60.
        _coolTime = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_tableCode, "free_gacha_cooltime");

        _zeroCoolTime = _coolTime == 0F ? true : false;

        if (_zeroCoolTime == true)
        {
            base.SetPrice();
            return;
        }

        bool isUseableEventTimeLimit = SingletonBase<InGamePurchaseManager>.Instance.IsUseAbleEventTimeLimit(_tableCode);
        bool isUseableEventTime = SingletonBase<InGamePurchaseManager>.Instance.IsUseAbleEventTime(_tableCode);

        // Free when the purchase manager has no entry for this code and both event checks pass.
        _isFree = !SingletonBase<InGamePurchaseManager>.Instance.IsExistCode(_tableCode) && isUseableEventTimeLimit && isUseableEventTime;
        
        // Otherwise the draw becomes free once the cooldown has passed, provided the time-limit
        // check holds. For example, 10 minutes is 600 s, so 601 s passed leaves -1 and frees it.
        if(_isFree == false && _zeroCoolTime == false)
        {
            if(isUseableEventTimeLimit == true)
            {
                float passTime = SingletonBase<InGamePurchaseManager>.Instance.GetPassTime(_tableCode);

                int remainTime = (_coolTime * 60) - ((int)passTime);

                if(remainTime < 0)
                {
                    _isFree = true;
                }
            }
        }

        if (_isFree == true)
        {
            string ment = LocalizationUtil.GetMent(920254401);
            int useDailyCount = SingletonBase<InGamePurchaseManager>.Instance.GetUseDailyCount(_tableCode);
            int dailyCount = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_tableCode, "free_gacha_daily_count");

            // Free draws left over the daily total, with a use count of -1 treated as none used.
            // Daily 3 with 1 used shows 2/3, and with -1 shows 3/3.
            _txtRemainTime.Text = ment + ' ' + (useDailyCount == -1 ? dailyCount : (dailyCount - useDailyCount)) + '/' + dailyCount;

            SetFreeTicket();
        }
        else
        {
            _freeMent = LocalizationUtil.GetMent(920254402);

            SetRemainTime();

            base.SetPrice();
        }
    }

    void SetTransform()
    {
        _imgItem.transform.localPosition = new Vector3(_imgItem.transform.localPosition.x, 11, _imgItem.transform.localPosition.z);
    }

    /// <summary>
    /// Only paid slots tick. A free slot keeps the text SetPrice wrote.
    /// </summary>
    public override void Update()
    {
        if(_isFree == false)
        {
            SetRemainTime(true);
        }
    }

    /// <summary>
    /// Formats the cooldown left as hh:mm:ss, so 3725 s gives 01:02:05. When nothing has passed or
    /// the cooldown is over, a per-frame call reloads the slot through SetInfo. A call from
    /// SetPrice on a paid slot leaves the text alone.
    /// </summary>
    void SetRemainTime(bool isUpdate = false)
    {
        float passTime = SingletonBase<InGamePurchaseManager>.Instance.GetPassTime(_tableCode);
        int remainTime = (_coolTime * 60) - ((int)passTime);

        if(passTime <= 0 || remainTime <= 0)
        {
            if(isUpdate == true)
            {
                SetInfo();
                return;
            }
            else if(_isFree == false)
            {
                return;
            }
        }
        
        string[] times = new string[]
         {
             (remainTime / 3600).ToString(),
             ((remainTime % 3600) / 60).ToString(),
             (remainTime % 60).ToString()
         };

        for(int i = 0; i < times.Length; i++)
        {
            if(times[i].Length < 2)
            {
                // Integer 0 joined to the string pads one digit, so "5" becomes "05".
                times[i] = 0 + times[i];
            }
        }
         
        _txtRemainTime.Text = _freeMent + " \n" + times[0] + ':' + times[1] + ':' + times[2];
    }

    void SetFreeTicket()
    {
        _txtPrice.Text = LocalizationUtil.GetMent(920254403);
    }

    /// <summary>
    /// Mileage from get_gacha_mileage, forced to zero for free draws and inserted into the
    /// localized line.
    /// </summary>
    void SetMileage()
    {
        int mileage = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_tableCode, "get_gacha_mileage");
        
        if(_isFree == true)
        {
            mileage = 0;
        }

        string ment = LocalizationUtil.GetMent(920254409);

        ment = GameUtil.InsertName(ment, new string[] { mileage.ToString() });

        _txtDesc3.Text = ment;
    }

    /// <summary>
    /// After the base refresh, an open UIBlackMarketMileage container is refreshed as well.
    /// </summary>
    public override void Refresh()
    {
        base.Refresh();

        string defaultName = UIBlackMarketMileage.GetDefaultName();

        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(defaultName))
        {
            var ui = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(defaultName);
            ui.Refresh();
        }
    }

    /// <summary>
    /// Checks the gold or gem balance and the CheckEquipInvenAmount result, rolls the items, then
    /// sends the buy request. When retrying with relay_discount 1, the cost drops to 90%, so 500
    /// becomes 450.
    /// </summary>
    void Buy(bool isRetry)
    {
        int gold = (_priceType == PriceType.Gem && _priceType != PriceType.HeroCoin) ? _intPrice : 0;
        int coin = (_priceType == PriceType.Gold) ? _intPrice : 0;
        int redCoin = 0;

        int needMileage = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_tableCode, "need_gacha_mileage");
        int relayDiscount = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_tableCode, "relay_discount");

        if (isRetry == true && relayDiscount == 1)
        {
            gold = (int)Math.Round(gold * 0.9f);
            coin = (int)Math.Round(coin * 0.9f);
        }

        UIRandomBox.PRICE_TYPE randomBoxPriceType = UIRandomBox.PRICE_TYPE.GEM;

        if (_priceType == PriceType.Gold)
        {
            randomBoxPriceType = UIRandomBox.PRICE_TYPE.GOLD;

            CharacterInfo character = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info;
            if (character._Gold._Value < coin)
            {
                UISystemPopUp.ShowNotEnoughGold(new System.Action(() =>
                {
                    SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.GoldShop);
                }));

                return;
            }
        }
        else if (_priceType == PriceType.Gem)
        {
            randomBoxPriceType = UIRandomBox.PRICE_TYPE.GEM;

            if (SingletonBase<GameInfo>.Instance._userInfo._Gem._Value < gold)
            {
                UISystemPopUp.ShowNotEnoughGem(new System.Action(() =>
                {
                    SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.GemShop);
                }));

                return;
            }
        }
        else
        {
            Debug.LogError("not defined price type");
            return;
        }

        // A true result stops the purchase before any request is sent.
        if (SingletonBase<ItemManager>.Instance.CheckEquipInvenAmount(_buyCount))
        {
            return;
        }

        TempItemInfo[] items = SingletonBase<ItemManager>.Instance.GetRandomBoxItems(_tableCode, _buyCount, _intPrice);

        ProtocolManager.Instance.itemProtocol.RequestBuyItems(items, gold, coin, 0, _tableCode, ItemProtocol.BuyType.CashGacha, needMileage, redCoin, (isSuccess) =>
        {
            if (isSuccess == true)
            {
                // On success, the result box opens with a retry that calls Buy(true). Each
                // received item is announced in chat and the slot refreshes.
                UIRandomBox.Create(_tableCode, items, randomBoxPriceType, null, () =>
                {
                    Buy(true);
                });

                string itemName = ItemTableInfo.GetItemInfo(_tableCode).ItemName;

                for (int i = 0; i < items.Length; i++)
                {
                    EquipmentItem itemInfo = new EquipmentItem((EquipmentItem)items[i]);

                    if (itemInfo != null)
                    {
                        SingletonGameObjectBase<ChatManager>.Instance.SendGetItem(itemName, itemInfo);
                    }
                }

                Refresh();
                BuyAction();
            }
        });
    }

    void Free()
    {
        if (SingletonBase<ItemManager>.Instance.CheckEquipInvenAmount(_buyCount))
        {
            return;
        }
    }

    /// <summary>
    /// Paid draws need a confirmation whose message depends on the price type. Any type not listed
    /// aborts. Free draws buy at once.
    /// </summary>
    protected override void OnClickBuy()
    {
        UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

        if (_isFree == false)
        {
            int messageCode = 0;

            switch (_priceType)
            {
                case PriceType.Gem:
                    messageCode = 920841001;
                    break;
                case PriceType.Gold:
                    messageCode = 920841002;
                    break;
                case PriceType.Red_Ticket:
                    messageCode = 920841004;
                    break;
                default:
                    break;
            }

            if (messageCode == 0)
            {
                return;
            }

            UISystemPopUp.Show(new SystemPopupInfo(messageCode, () => { doBuyAction(); }, null, UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode.Cancel
                , null, new string[] { _price.ToString() }));
        }
        else
        {
            doBuyAction();
        }
    }

    /// <summary>
    /// Registers OnClickRetry on the result screen, then sends the request with free as 1 or 0 and
    /// the retry flag as useChangeType.
    /// </summary>
    void doBuyAction(bool isRetry = false)
    {
        if (SingletonBase<ItemManager>.Instance.CheckEquipInvenAmount(_buyCount))
        {
            return;
        }

        UIResultBuyItem._retryAction = OnClickRetry;

        int free = _isFree == true ? 1 : 0;
        int useChangeType = isRetry == true ? 1 : 0;

        ProtocolManager.Instance.shopProtocol.RequestPurchaseShopItem(_tableCode, free, useChangeType, 1, (isSuccess) =>
        {
            if (isSuccess == true)
            {
                BuyAction();
            }
        });
    }

    /// <summary>
    /// With a relay discount, a retry checks funds first. It then buys free again, or confirms 90%
    /// of the price rounded up, so 95 shows 86. Price types other than gem use the gold message.
    /// Without a discount it calls doClickAction.
    /// </summary>
    void OnClickRetry()
    {
        if (relay_discount > 0)
        {
            if (doCheckEnough(true))
            {
                if (_isFree == true)
                {
                    doBuyAction(true);
                }
                else
                {
                    int messageCode = 920841002;

                    switch (_priceType)
                    {
                        case PriceType.Gem:
                            messageCode = 920841001;
                            break;
                        case PriceType.Gold:
                            messageCode = 920841002;
                            break;
                    }

                    UISystemPopUp.Show(new SystemPopupInfo(messageCode, () => { doBuyAction(true); }, null, UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode.Cancel
                        , null, new string[] { UnityEngine.Mathf.CeilToInt(_price * 0.9f).ToString() }));
                }
            }
        }
        else
        {
            doClickAction();
        }
    }
}
