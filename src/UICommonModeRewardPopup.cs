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

    public static string GetDefaultName()
    {
        return "UICommonModeRewardPopup";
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
