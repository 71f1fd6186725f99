/*
 * Offers a retry or a return to the village after a lost stage. Create stores the callback and
 * opens the popup, and SetChild fills the title, the message and both labels from localized
 * message codes. Either button's tap goes through Choose, which closes the popup and then reports
 * the choice.
 */
using System;

/// <summary>
/// Shown when a stage is lost: retry the stage or go back to the village. The choice goes to the
/// callback (true for retry).
/// </summary>
public class UIStageFailPopup : UIContainerBase
{
    protected UIButton _btnRetry;
    protected UIButton _btnVillage;

    private Action<bool> _complete;

    public static string GetDefaultName()
    {
        return "UIStageFailPopup";
    }

    public static UIStageFailPopup Create(Action<bool> complete)
    {
        UIStageFailPopup ui = Create<UIStageFailPopup>(GetDefaultName(), 351262, false);
        ui._complete = complete;
        ui.Open();
        return ui;
    }

    protected override void SetActivatedInputBack()
    {
        // Back input is turned off, leaving the two buttons as the way out.
        _IsActivatedInputBack = false;
    }

    protected override void SetChild()
    {
        _btnRetry = AddInputDelegate<UIButton>(transform, "_btnRetry", OnClickRetry);
        _btnVillage = AddInputDelegate<UIButton>(transform, "_btnVillage", OnClickVillage);
        FindChildComponent<SpriteText>(transform, "_txtTitle").Text = LocalizationUtil.GetMent(920207006);
        FindChildComponent<SpriteText>(transform, "_txtMent").Text = LocalizationUtil.GetMent(920207007);
        FindChildComponent<SpriteText>(_btnRetry.transform, "_txtRetry").Text = LocalizationUtil.GetMent(920207005);
        FindChildComponent<SpriteText>(_btnVillage.transform, "_txtVillage").Text = LocalizationUtil.GetMent(920207004);
    }

    protected override void CloseProccess()
    {
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
    }

    private void OnClickRetry(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            Choose(true);
        }
    }

    private void OnClickVillage(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            Choose(false);
        }
    }

    private void Choose(bool isRetry)
    {
        PlayUISound(UIConstants.UISound.button_basic);
        // The callback is taken and cleared before Close, so a second tap cannot report a choice
        // again; it runs after the container is destroyed.
        Action<bool> complete = _complete;
        _complete = null;
        Close();
        if (complete != null)
        {
            complete(isRetry);
        }
    }
}
