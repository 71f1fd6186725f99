/*
 * Shows a reward code's localized name in a popup that Create builds and opens at once through
 * Setup. Back input is switched off, which leaves the close button's tap as the way out, and
 * closing destroys the container and then runs the caller's callback.
 */
using System;

/// <summary>
/// The chapter reward popup shown when a quest chapter ends: the reward's name, closed by a tap; the callback runs when it closes.
/// </summary>
public class UIQuestChapterEnd : UIContainerBase
{
    protected SpriteText _txtName;
    protected UIButton _btnClose;

    public int _code;

    private Action _complete;

    public static string GetDefaultName()
    {
        return "UIQuestChapterEnd";
    }

    public static UIQuestChapterEnd Create(int rewardCode, Action complete)
    {
        UIQuestChapterEnd ui = Create<UIQuestChapterEnd>(GetDefaultName(), 567897, false);
        ui.Setup(rewardCode, complete);
        return ui;
    }

    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = false;
    }

    protected override void SetChild()
    {
        _txtName = FindChildComponent<SpriteText>(transform, "_txtName");
        _btnClose = AddInputDelegate<UIButton>(transform, "_btnClose", OnClickClose);
    }

    protected override void CloseProccess()
    {
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
        // The callback is taken out and the field is cleared before it runs, so a second close,
        // even one caused by the callback itself, never runs it again.
        Action complete = _complete;
        _complete = null;
        if (complete != null)
        {
            complete();
        }
    }

    public void Setup(int rewardCode, Action complete)
    {
        _code = rewardCode;
        _complete = complete;
        _txtName.Text = LocalizationUtil.FindName(rewardCode);
        Open();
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
