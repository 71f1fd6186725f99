/// <summary>
/// A popup with a text field for one particular input; the coupon popup sends the typed coupon
/// code to the server.
/// </summary>
public class UIParticularPopup : UIContainerBase
{
    public enum PopupType
    {
        Coupon
    }

    protected UITextField _txtFieldInput;

    public PopupType _popupType;

    public static string GetDefaultName()
    {
        return "UIParticularPopup";
    }

    public static UIParticularPopup Create(PopupType popupType)
    {
        // The type is set after Create<> returns, so it is already in place by the time the OK
        // button can be tapped.
        UIParticularPopup ui = Create<UIParticularPopup>(GetDefaultName(), 351081, false);
        ui._popupType = popupType;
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
        _txtFieldInput = FindChildComponent<UITextField>(transform, "_txtFieldInput");
        AddInputDelegate<UIButton>(transform, "_btnOk", OnClickOk);
        AddInputDelegate<UIButton>(transform, "_btnClose", OnClickClose);
    }

    protected override void CloseProccess()
    {
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
    }

    private void OnClickOk(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
        {
            return;
        }
        PlayUISound(UIConstants.UISound.button_basic);
        // An empty or null input returns before any request is sent, so the popup stays open even
        // though the button sound has already played.
        string input = _txtFieldInput.Text;
        if (string.IsNullOrEmpty(input))
        {
            return;
        }
        // Coupon is the only type, and no other type sends anything on OK.
        if (_popupType == PopupType.Coupon)
        {
            // The popup closes only when the callback reports success; on failure it stays open
            // with the typed code still in the field.
            ProtocolManager.Instance.couponProtocol.RequestUse(input, (isSuccess) =>
            {
                if (isSuccess)
                {
                    Close();
                }
            });
        }
    }

    private void OnClickClose(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            PlayUISound(UIConstants.UISound.button_basic);
            // Close sends nothing and leaves any coupon request already sent to finish on its own.
            Close();
        }
    }
}
