using System;

/// <summary>
/// The count popup: how many to buy (each at a price in gem, gold or hero coin) or to sell of an
/// item. The arrows change the count between 1 and the most allowed; OK hands the count on.
/// </summary>
public class UICount : UIContainerBase
{
    public enum PriceType
    {
        Gem,
        Gold,
        HeroCoin
    }

    /// <summary>
    /// Most that can be bought at once.
    /// </summary>
    public const int MaxBuyCount = 99;

    protected SpriteText _txtCount;
    protected SpriteText _txtPrice;

    public PriceType _priceType;
    public int _unitPrice;
    public int _count = 1;
    public int _maxCount = MaxBuyCount;

    private Action<int> _complete;

    public static string GetDefaultName()
    {
        return "UICount";
    }

    private static UICount Show(int unitPrice, int maxCount, Action<int> complete)
    {
        UICount ui = Create<UICount>(GetDefaultName(), 351080, false);
        ui._unitPrice = unitPrice;
        ui._maxCount = maxCount < 1 ? 1 : maxCount;
        ui._complete = complete;
        ui.SetCount(1);
        ui.Open();
        return ui;
    }

    /// <summary>
    /// Asks how many to buy; complete gets the count chosen.
    /// </summary>
    public static void BuyCashItem(PriceType priceType, int unitPrice, Action<int> complete)
    {
        UICount ui = Show(unitPrice, MaxBuyCount, complete);
        ui._priceType = priceType;
    }

    /// <summary>
    /// Asks how many of item to sell and sells them; complete, if any, gets the count sold.
    /// </summary>
    public static void Sell(ItemBase item, Action<int> complete)
    {
        Show(item._ItemTableInfo.SellPrice, item._Amount, (count) =>
        {
            ProtocolManager.Instance.itemProtocol.RequestSellItem(item._ItemIdx, item._ItemCode, count, (isSuccess) =>
            {
                if (isSuccess && complete != null)
                {
                    complete(count);
                }
            });
        });
    }

    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = true;
    }

    protected override void _Awake()
    {
        BackStepUI();
    }

    protected override void SetChild()
    {
        _txtCount = FindChildComponent<SpriteText>(transform, "_txtCount");
        _txtPrice = FindChildComponent<SpriteText>(transform, "_txtPrice");
        AddInputDelegate<UIButton>(transform, "_btnMinus", OnClickMinus);
        AddInputDelegate<UIButton>(transform, "_btnPlus", OnClickPlus);
        AddInputDelegate<UIButton>(transform, "_btnOk", OnClickOk);
        AddInputDelegate<UIButton>(transform, "_btnClose", OnClickClose);
    }

    protected override void CloseProccess()
    {
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
    }

    public void SetCount(int count)
    {
        _count = Math.Max(1, Math.Min(_maxCount, count));
        _txtCount.Text = _count.ToString();
        _txtPrice.Text = (_unitPrice * _count).ToString("N0");
    }

    private void OnClickMinus(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SetCount(_count - 1);
        }
    }

    private void OnClickPlus(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SetCount(_count + 1);
        }
    }

    private void OnClickOk(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
        {
            return;
        }
        PlayUISound(UIConstants.UISound.button_basic);
        Action<int> complete = _complete;
        _complete = null;
        int count = _count;
        Close();
        if (complete != null)
        {
            complete(count);
        }
    }

    private void OnClickClose(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            PlayUISound(UIConstants.UISound.button_basic);
            Close();
        }
    }
}
