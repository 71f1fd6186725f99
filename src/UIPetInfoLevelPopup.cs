/// <summary>
/// Popup for feeding experience items to a pet: the item and count used, the pet and its
/// experience before; OK feeds them (the pet level request), Close does not.
/// </summary>
public class UIPetInfoLevelPopup : UIContainerBase
{
    protected SpriteText _txtItemName;
    protected SpriteText _txtExp;

    /// <summary>
    /// Set only in Create and sent unchanged in the pet level request when OK is tapped.
    /// </summary>
    public int _itemCode;
    public int _itemCount;
    public int _petCode;
    public int _petExp;

    public static string GetDefaultName()
    {
        return "UIPetInfoLevelPopup";
    }

    public static UIPetInfoLevelPopup Create(int itemCode, int itemCount, int petCode, int petExp)
    {
        UIPetInfoLevelPopup ui = Create<UIPetInfoLevelPopup>(GetDefaultName(), 351274, false);
        ui._itemCode = itemCode;
        ui._itemCount = itemCount;
        ui._petCode = petCode;
        ui._petExp = petExp;
        // Written right after Create<> returns, so this relies on SetChild having found the text.
        // With itemCount 3 the line reads "<name> x3".
        ui._txtItemName.Text = LocalizationUtil.FindName(itemCode) + " x" + itemCount;
        // Shows the petExp given to Create, grouped with N0, so 12500 reads 12,500.
        ui._txtExp.Text = petExp.ToString("N0");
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
        _txtItemName = FindChildComponent<SpriteText>(transform, "_txtItemName");
        _txtExp = FindChildComponent<SpriteText>(transform, "_txtExp");
        AddInputDelegate<UIButton>(transform, "_btnClose", OnClickClose);
        AddInputDelegate<UIButton>(transform, "_btnOk", OnClickOk);
    }

    protected override void CloseProccess()
    {
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
    }

    private void OnClickOk(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            PlayUISound(UIConstants.UISound.button_basic);
            // The request is sent and the popup closes at once, without waiting for the server's
            // answer, so no reply is handled here.
            ProtocolManager.Instance.petProtocol.RequestPetLevel(_petCode, _itemCode, _itemCount);
            Close();
        }
    }

    private void OnClickClose(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            PlayUISound(UIConstants.UISound.button_basic);
            // Closes with the same sound as OK.
            Close();
        }
    }
}
