/*
 * Lists the items a purchase gave. Create reuses the result window if UIControlManager already
 * holds one and builds it otherwise, then sets the title, clears the list and adds one row per
 * item before opening. Retry closes the window and then runs the shared static callback.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// The ten-draw equipment result: the items got, listed, and a retry button that runs the shop slot's retry (_retryAction, set by the slot before buying).
/// </summary>
public class UIResultBuyItem : UIContainerBase
{
    /// <summary>
    /// Buys again; the shop slot sets it before its purchase and clears it when cancelled.
    /// </summary>
    public static Action _retryAction;

    protected SpriteText _txtTitle;
    protected UIScrollList _scrList;

    public int _tableCode;
    public List<ItemBase> _items;

    public static string GetDefaultName()
    {
        return "UIResultBuyItem";
    }

    public static UIResultBuyItem Create(int tableCode, List<ItemBase> items)
    {
        // Reusing an existing window means a new result refills it instead of a second window
        // being created.
        UIResultBuyItem ui = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName()) as UIResultBuyItem;
        if (ui == null)
        {
            ui = Create<UIResultBuyItem>(GetDefaultName(), 351376, false);
        }
        ui._tableCode = tableCode;
        ui._items = items;
        ui._txtTitle.Text = LocalizationUtil.FindName(tableCode);
        // Rows left from an earlier result are removed first; with ten items the loop then adds
        // ten rows, one item each.
        ui._scrList.ClearList(true);
        for (int i = 0; i < items.Count; i++)
        {
            UIResultBuyItemRoot.Create(ui._scrList).GetEmptySlot().InsertResultItemSlot(items[i]);
        }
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
        _scrList = FindChildComponent<UIScrollList>(transform, "_scrList");
        AddInputDelegate<UIButton>(transform, "_btnRetry", OnClickRetry);
        AddInputDelegate<UIButton>(transform, "_btnClose", OnClickClose);
    }

    protected override void CloseProccess()
    {
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
    }

    private void OnClickRetry(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
        {
            return;
        }
        PlayUISound(UIConstants.UISound.button_basic);
        // _retryAction is static, so it is still reachable after Close destroys this container,
        // and nothing here clears it.
        Close();
        if (_retryAction != null)
        {
            _retryAction();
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
