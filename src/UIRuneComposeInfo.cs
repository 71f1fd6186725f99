/// <summary>
/// The help panel of the rune compose window, closed by a tap.
/// </summary>
public class UIRuneComposeInfo : UIContainerBase
{
    public static string GetDefaultName()
    {
        return "UIRuneComposeInfo";
    }

    public static UIRuneComposeInfo Create()
    {
        // The panel is opened as soon as it is built, so callers need no further step.
        UIRuneComposeInfo ui = Create<UIRuneComposeInfo>(GetDefaultName(), 351276, false);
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
        AddInputDelegate<UIButton>(transform, "_btnClose", OnClickClose);
    }

    /// <summary>
    /// Closing destroys the container, so each Create builds the panel anew.
    /// </summary>
    protected override void CloseProccess()
    {
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
    }

    /// <summary>
    /// Pointer events other than a tap on the close button are ignored.
    /// </summary>
    private void OnClickClose(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            PlayUISound(UIConstants.UISound.button_basic);
            Close();
        }
    }
}
