/// <summary>
/// Another player's request (an arena challenge ...): who asks (name, class, levels) and the
/// accept and deny buttons, which run the request's OK and cancel events.
/// </summary>
public class UIOtherPlayerRequestPopup : UIContainerBase
{
    protected SpriteText _txtTitle;
    protected SpriteText _txtMent;
    protected SpriteText _txtName;

    public OtherPlayerRequestPopupInfo _info;

    public static string GetDefaultName()
    {
        return "UIOtherPlayerRequestPopup";
    }

    public static void Show(OtherPlayerRequestPopupInfo info)
    {
        // An open popup is reused, so a new request replaces the one on screen, and the earlier
        // request's events are dropped without being called.
        UIOtherPlayerRequestPopup ui = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName()) as UIOtherPlayerRequestPopup;
        if (ui == null)
        {
            ui = Create<UIOtherPlayerRequestPopup>(GetDefaultName(), 351240, false);
        }
        // Setup also opens the popup, so a freshly created popup is shown only once it holds the
        // request.
        ui.Setup(info);
    }

    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = false;
    }

    protected override void SetChild()
    {
        _txtTitle = FindChildComponent<SpriteText>(transform, "_txtTitle");
        _txtMent = FindChildComponent<SpriteText>(transform, "_txtMent");
        _txtName = FindChildComponent<SpriteText>(transform, "_txtName");
        AddInputDelegate<UIButton>(transform, "_btnOk", OnClickOk);
        AddInputDelegate<UIButton>(transform, "_btnCancel", OnClickCancel);
    }

    protected override void CloseProccess()
    {
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
    }

    public void Setup(OtherPlayerRequestPopupInfo info)
    {
        _info = info;
        _txtTitle.Text = info._title;
        _txtMent.Text = info._ment;
        // Reads like "Name Lv. 12"; only the first level is used, so _levels needs at least one
        // entry.
        _txtName.Text = info._name + " Lv. " + info._levels[0];
        // Open runs on every Setup, even when the popup is already open.
        Open();
    }

    private void OnClickOk(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            Answer(_info._okEnvent);
        }
    }

    private void OnClickCancel(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            Answer(_info._cancelEvent);
        }
    }

    /// <summary>
    /// Plays the sound and closes the popup first, then runs the event, so the event always runs
    /// after the popup has closed; a null event only closes it.
    /// </summary>
    private void Answer(System.Action answer)
    {
        PlayUISound(UIConstants.UISound.button_basic);
        Close();
        if (answer != null)
        {
            answer();
        }
    }
}
