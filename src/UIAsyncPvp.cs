/// <summary>
/// The asynchronous arena window: opens on a list tab (challenge ...) under its title bar.
/// </summary>
public class UIAsyncPvp : UIContainerBase
{
    protected UICommonBase _uiTitle;

    protected AsyncPvpInfo.InfoType _curInfoType;

    public static string GetDefaultName()
    {
        return "UIAsyncPvp";
    }

    public static UIAsyncPvp Create(AsyncPvpInfo.InfoType infoType)
    {
        UIAsyncPvp ui = Create<UIAsyncPvp>(GetDefaultName(), 4673, false);
        ui.Setup(infoType);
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

    public void Setup(AsyncPvpInfo.InfoType infoType)
    {
        _curInfoType = infoType;
        if (_uiTitle == null)
        {
            _uiTitle = UICommonBase.Create(UIConstants.TitleUI.UIAsyncPvp, UIConstants.Property.Gold, UIConstants.Property.Gem, UIConstants.Property.AsyncLeagueCoin, UIConstants.Property.None, Close);
        }
        Open();
    }
}
