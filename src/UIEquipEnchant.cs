/// <summary>
/// The enchant window: opens on the equipment whose serial it is given, or on the bag to pick one
/// when it has none.
/// </summary>
public class UIEquipEnchant : UIContainerBase
{
    protected UICommonBase _uiTitle;

    /// <summary>
    /// Serial of the equipment being enchanted; empty while none is picked.
    /// </summary>
    public string _targetItemSerial = string.Empty;

    protected bool _isSelectFromBag;

    public static string GetDefaultName()
    {
        return "UIEquipEnchant";
    }

    public static UIEquipEnchant Create(string itemSerial, bool isSelectFromBag)
    {
        UIEquipEnchant ui = Create<UIEquipEnchant>(GetDefaultName(), 568307, false);
        ui.Setup(itemSerial, isSelectFromBag);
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

    protected override void CloseProccess()
    {
        if (_uiTitle != null)
        {
            _uiTitle.Close();
        }
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
    }

    public void Setup(string itemSerial, bool isSelectFromBag)
    {
        _targetItemSerial = itemSerial;
        _isSelectFromBag = isSelectFromBag;
        if (_uiTitle == null)
        {
            _uiTitle = UICommonBase.Create(UIConstants.TitleUI.UIEquipEnchant, UIConstants.Property.Gold, UIConstants.Property.Gem, UIConstants.Property.None, UIConstants.Property.None, Close);
        }
        Open();
    }
}
