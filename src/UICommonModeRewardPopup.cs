/// <summary>
/// The reward list of a mode window, in tabs: ranking rewards, special ranking rewards, grade
/// rewards and guild rewards.
/// </summary>
public class UICommonModeRewardPopup : UIContainerBase
{
    public enum TabIndex
    {
        Reward,
        Special,
        Grade,
        Guild
    }

    public TabIndex _curTab = TabIndex.Reward;

    public ModeInfoManager.ModeType _modeType;

    public static string GetDefaultName()
    {
        return "UICommonModeRewardPopup";
    }

    public static UICommonModeRewardPopup Create(ModeInfoManager.ModeType modeType)
    {
        UICommonModeRewardPopup ui = Create<UICommonModeRewardPopup>(GetDefaultName(), 351078, false);
        ui._modeType = modeType;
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

    protected override void CloseProccess()
    {
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
    }
}
