using System;
using System.Collections.Generic;

/// <summary>
/// The rune purchase result, on the rune box view UIResultBuyPet shares: the runes got, listed, and a retry button that runs the shop slot's retry (_retryAction, set by the slot before buying).
/// </summary>
public class UIResultBuyRune : UIContainerBase
{
    /// <summary>
    /// Buys again; the shop slot sets it before its purchase and clears it when cancelled.
    /// </summary>
    public static Action _retryAction;

    protected SpriteText _txtTitle;
    protected UIScrollList _scrList;

    public int _tableCode;
    public List<Rune> _runes;

    public static string GetDefaultName()
    {
        return "UIResultBuyRune";
    }

    public static UIResultBuyRune Create(int tableCode, List<Rune> runes)
    {
        UIResultBuyRune ui = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName()) as UIResultBuyRune;
        if (ui == null)
        {
            ui = Create<UIResultBuyRune>(GetDefaultName(), 351167, false);
        }
        ui._tableCode = tableCode;
        ui._runes = runes;
        ui._txtTitle.Text = LocalizationUtil.FindName(tableCode);
        ui._scrList.ClearList(true);
        for (int i = 0; i < runes.Count; i++)
        {
            UIResultBuyItemRoot.Create(ui._scrList).GetEmptySlot().InsertResultItemSlot(runes[i]);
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
        UnityEngine.Transform frame = FindChildComponent<UnityEngine.Transform>(transform, "_imgBg/_btnFrame");
        _txtTitle = FindChildComponent<SpriteText>(frame, "_imgTitle");
        _scrList = FindChildComponent<UIScrollList>(frame, "_scrList1");
        AddInputDelegate<UIButton>(transform, "_imgBg/_btnRetry", OnClickRetry);
        AddInputDelegate<UIButton>(transform, "_imgBg/_btnOK", OnClickClose);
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
