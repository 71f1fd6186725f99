/*
 * Shows a random box result. Create stores the box code, the items, the price type and both
 * callbacks, sets the title and opens the window. Closing destroys the container and runs the
 * close callback, and the retry button closes the window before it runs the retry callback.
 */
using System;

/// <summary>
/// The result of a random box bought in the black market: the items it gave, and a retry button
/// that buys again (paid in gem or gold as the first purchase was).
/// </summary>
public class UIRandomBox : UIContainerBase
{
    public enum PRICE_TYPE
    {
        GEM,
        GOLD
    }

    protected SpriteText _txtTitle;

    public int _tableCode;
    public TempItemInfo[] _items;
    public PRICE_TYPE _priceType;

    private Action _closeAction;
    private Action _retryAction;

    public static string GetDefaultName()
    {
        return "UIRandomBox";
    }

    public static UIRandomBox Create(int tableCode, TempItemInfo[] items, PRICE_TYPE priceType, Action closeAction, Action retryAction)
    {
        UIRandomBox ui = Create<UIRandomBox>(GetDefaultName(), 351166, false);
        ui._tableCode = tableCode;
        ui._items = items;
        ui._priceType = priceType;
        ui._closeAction = closeAction;
        ui._retryAction = retryAction;
        ui._txtTitle.Text = LocalizationUtil.GetName(tableCode);
        ui.Open();
        return ui;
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
        _txtTitle = FindChildComponent<SpriteText>(transform, "_txtTitle");
        AddInputDelegate<UIButton>(transform, "_btnRetry", OnClickRetry);
        AddInputDelegate<UIButton>(transform, "_btnClose", OnClickClose);
    }

    protected override void CloseProccess()
    {
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
        if (_closeAction != null)
        {
            _closeAction();
        }
    }

    private void OnClickRetry(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
        {
            return;
        }
        PlayUISound(UIConstants.UISound.button_basic);
        // The retry callback is copied before Close because Close destroys this container; the
        // close callback also runs during Close, so on retry it runs before the retry callback.
        Action retry = _retryAction;
        Close();
        if (retry != null)
        {
            retry();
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
