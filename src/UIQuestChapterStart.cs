/*
 * Shows a chapter's localized name in a popup that Create builds and opens straight away. With
 * back input off, the tapped close button ends it, and closing destroys the container before
 * control goes back to the caller's callback.
 */
using System;

/// <summary>
/// The chapter intro shown when a quest chapter opens: the chapter's name, closed by a tap; the callback runs when it closes.
/// </summary>
public class UIQuestChapterStart : UIContainerBase
{
    protected SpriteText _txtName;
    protected UIButton _btnClose;

    public int _code;

    private Action _complete;

    public static string GetDefaultName()
    {
        return "UIQuestChapterStart";
    }

    public static UIQuestChapterStart Create(int chapterCode, Action complete)
    {
        UIQuestChapterStart ui = Create<UIQuestChapterStart>(GetDefaultName(), 567896, false);
        ui.Setup(chapterCode, complete);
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
        // Clearing _complete before calling it means the callback runs at most once, even if Close
        // is reached again while it runs.
        Action complete = _complete;
        _complete = null;
        if (complete != null)
        {
            complete();
        }
    }

    public void Setup(int chapterCode, Action complete)
    {
        _code = chapterCode;
        _complete = complete;
        _txtName.Text = LocalizationUtil.FindName(chapterCode);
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
