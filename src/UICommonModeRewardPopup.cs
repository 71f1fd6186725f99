/// <summary>
/// The reward list of a mode window, in tabs: ranking rewards, special ranking rewards, grade
/// rewards and guild rewards. The arena lists its grades (the codes of its last reply's grade
/// flags), each with its gems and whether it is taken.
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

    protected UIScrollList _scrList;

    public static string GetDefaultName()
    {
        return "UICommonModeRewardPopup";
    }

    public static UICommonModeRewardPopup Create(ModeInfoManager.ModeType modeType)
    {
        UICommonModeRewardPopup ui = Create<UICommonModeRewardPopup>(GetDefaultName(), 351078, false);
        ui._modeType = modeType;
        ui.SetList();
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
        _scrList = FindChildComponent<UIScrollList>(transform, "_scrList");
        AddInputDelegate<UIButton>(transform, "_btnClose", OnClickClose);
    }

    protected override void CloseProccess()
    {
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
    }

    private void SetList()
    {
        if (_modeType != ModeInfoManager.ModeType.Pvp || PVPSystem.Self._gradeRewardDic == null)
        {
            return;
        }
        _curTab = TabIndex.Grade;
        foreach (int gradeCode in PVPSystem.Self._gradeRewardDic.Keys)
        {
            UICommonModeRewardSlotRoot.Create(_scrList)._itemSlot.InsertItem(this, gradeCode, _modeType, _curTab);
        }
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
