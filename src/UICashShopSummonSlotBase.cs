/*
 * Shows a cash-shop summon slot whose price can become a free draw, limited by a cooldown and a
 * daily count. SetPrice reads the cooldown from the data table. When the cooldown is nonzero,
 * SetPrice decides _isFree from the purchase manager's event checks, its purchase record and the
 * elapsed time. While the slot is not free, Update redraws the countdown every frame and reruns
 * SetInfo once the countdown runs out. OnClickBuy confirms paid draws in a popup, and doBuyAction
 * registers OnClickRetry so the result screen can repeat the draw.
 */
using UnityEngine;
using OBTARIX;

public class UICashShopSummonSlotBase : UICashShopSlotBase
{
    private const float LevelHeight = 44f;
    private static readonly Color[] _TitleColors = new Color[] {
        Color.white,
        new Color(59f / 255f, 1f, 54f / 255f),
        new Color(254f / 255f, 233f / 255f, 1f / 255f)
    };

    /// <summary>
    /// Cooldown read from free_gacha_cooltime; it is multiplied by 60 before being compared with
    /// the purchase manager's pass time.
    /// </summary>
    private int _coolTime = 0;
    /// <summary>
    /// Label placed above the countdown; it is loaded only on the paid path of SetPrice, so it
    /// stays null until then.
    /// </summary>
    private string _freeMent = null;
    private bool _zeroCoolTime = false;

    /// <summary>
    /// Zeroes the code, buy count and price after the base constructor has run, so any values the
    /// base set there are replaced.
    /// </summary>
    public UICashShopSummonSlotBase(string name, UILItemRoot itemRoot, Vector3 position)
        : base(name, itemRoot, position)
        {
            _tableCode = 0;
            _buyCount = 0;
            _price = 0;
        }

    /// <summary>
    /// SetPriceState and SetMileage read _isFree as it stands after the earlier steps, so they run
    /// last.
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
        _coolTime = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(_tableCode, "free_gacha_cooltime");
        _zeroCoolTime = _coolTime == 0;

        // A zero cooldown means no free-draw handling, and pricing is left entirely to the base
        // class.
        if (_zeroCoolTime)
        {
            base.SetPrice();
            return;
        }
        else
        {
            bool limitTime = SingletonBase<InGamePurchaseManager>.Instance.IsUseAbleEventTimeLimit(_tableCode);
            bool eventTime = SingletonBase<InGamePurchaseManager>.Instance.IsUseAbleEventTime(_tableCode);
            // Free when the purchase manager has no record for this code and both event checks
            // pass.
            _isFree = !SingletonBase<InGamePurchaseManager>.Instance.IsExistCode(_tableCode) && limitTime && eventTime;

            // A draw that has already been used can become free again once its cooldown has
            // passed, but only while the limit check holds. Example: cooltime 30 gives 1800; with
            // 1900 passed, remainSecond is -100 and the draw is free.
            if (!_isFree && !_zeroCoolTime && limitTime)
            {
                float diff = SingletonBase<InGamePurchaseManager>.Instance.GetPassTime(_tableCode);
                int remainSecond = (_coolTime * 60) - (int)diff;

                if (remainSecond < 0)
                {
                    _isFree = true;
                }
            }

            if (_isFree)
            {
                string ment = LocalizationUtil.GetMent(920254401);
                int count = SingletonBase<InGamePurchaseManager>.Instance.GetUseDailyCount(_tableCode);
                int limit = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(_tableCode, "free_gacha_daily_count");

                // Shows the free draws left out of the daily limit, and a count of -1 counts as
                // none used. Example: limit 3 with count 1 shows 2/3, and count -1 shows 3/3.
                _txtRemainTime.Text = ment + ' ' + (count == -1 ? limit : limit - count) + "/" + limit;
                SetFreeTicket();
            }
            else
            {
                // The label must be set before SetRemainTime, which puts it in front of the time.
                _freeMent = LocalizationUtil.GetMent(920254402);
                SetRemainTime(false);
                base.SetPrice();
            }
        }
    }

    private void SetTransform()
    {
        _imgItem.transform.localPosition = new Vector3(_imgItem.transform.localPosition.x, 11f, _imgItem.transform.localPosition.z);
    }

    public override void Update()
    {
        // Only paid slots tick. Once SetRemainTime sees the cooldown finished, it reruns SetInfo,
        // which can switch the slot to free.
        if (!_isFree)
        {
            SetRemainTime(true);
        }
    }

    private void SetRemainTime(bool isUpdate = false)
    {
        float diff = SingletonBase<InGamePurchaseManager>.Instance.GetPassTime(_tableCode);
        int remainSecond = (_coolTime * 60) - (int)diff;

        // When the cooldown is over, a call from Update re-evaluates the slot, while a call from
        // SetPrice on a paid slot leaves the label untouched.
        if ((diff <= 0) || (remainSecond <= 0))
        {
            if (isUpdate)
            {
                SetInfo();
                return;
            }
            else if (!_isFree)
            {
                return;
            }
        }

        // Splits the seconds into hours, minutes and seconds, and hours do not wrap at 24.
        // Example: 3725 gives 1, 2 and 5.
        string[] remainTime = new string[] 
        { 
            (remainSecond / 60 / 60).ToString(), 
            (remainSecond % (60 * 60) / 60).ToString(), 
            (remainSecond % 60).ToString() 
        };

        // Pads single digits with a leading zero (an int plus a string concatenates), so 3725 is
        // shown as 01:02:05.
        for (int i = 0; i < remainTime.Length; ++i)
        {
            if (remainTime[i].Length < 2)
            {
                remainTime[i] = 0 + remainTime[i];
            }
        }
        
        _txtRemainTime.Text = _freeMent + " \n" + remainTime[0] + ':' + remainTime[1] + ':' + remainTime[2];
    }

    private void SetFreeTicket()
    {
        _txtPrice.Text = LocalizationUtil.GetMent(920254403);
    }

    private void SetMileage()
    {
        // Mileage per draw comes from the data table, and it is shown as zero for free draws.
        int mileage = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(_tableCode, "get_gacha_mileage");

        if (_isFree)
        {
            mileage = 0;
        }

        string ment = LocalizationUtil.GetMent(920254409);
        ment = GameUtil.InsertName(ment, mileage.ToString());

        _txtDesc3.Text = ment;
    }

    public override void Refresh()
    {
        // Also refreshes the mileage container, found by its default name, whenever one currently
        // exists.
        base.Refresh();
        string uiName = UIBlackMarketMileage.GetDefaultName();

        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(uiName))
        {
            SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(uiName).Refresh();
        }
    }

    protected override void OnClickBuy()
    {	
        UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
        // Free draws are bought at once, while paid ones need confirmation. Gem and Gold pick
        // different popup texts, any other price type falls back to the Gold text, and the price
        // is passed into the text.
        if (_isFree)
        {
            doBuyAction(false);
        }
        else
        {
            int popupText = 920841002;
            switch (_priceType)
            {
                case PriceType.Gem: popupText = 920841001; break;
                case PriceType.Gold: popupText = 920841002; break;
            }
            UISystemPopUp.Show(new SystemPopupInfo(popupText, () => { doBuyAction(false); }, null, UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode.Cancel, null, _price.ToString()));
        }
    }

    private void doBuyAction(bool isRetry = false)
    {
        // Set before the request so the result screen's retry calls back into this slot.
        UIResultBuyPet._retryAction = OnClickRetry;

        // The second and third arguments flag a free draw and a retry as 1 or 0. BuyAction runs
        // only when the request reports success.
        ProtocolManager.Instance.shopProtocol.RequestPurchaseShopItem(_tableCode, _isFree ? 1 : 0, (isRetry) ? 1 : 0, 1,
            (isSuccess) => {
                if (isSuccess)
                {
                    BuyAction();
                }
        });
    }

    private void OnClickRetry()
    {
        // With a positive relay_discount, the retry repeats the draw. A paid retry is confirmed at
        // 90% of the price, cut to an int (333 becomes 299). Nothing happens here when
        // doCheckEnough fails, and without a discount the method falls back to doClickAction.
        if (relay_discount > 0)
        {
            if (doCheckEnough(true, 1))
            {
                if (_isFree)
                {
                    doBuyAction(true);
                }
                else
                {
                    int popupText = 920841002;
                    switch (_priceType)
                    {
                        case PriceType.Gem: popupText = 920841001; break;
                        case PriceType.Gold: popupText = 920841002; break;
                    }

                    UISystemPopUp.Show(new SystemPopupInfo(popupText, () => { doBuyAction(true); }, null, UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode.Cancel, null, ((int)(_price * 0.9)).ToString()));
                }
            }
        }
        else
        {
            doClickAction();
        }
    }
}
