/// <summary>
/// The raid-success reward popup: a card for each reward of the finished raid; closed by a tap.
/// </summary>
public class UIRaidSuccessReward : UIContainerBase
{
    public static string GetDefaultName()
    {
        return "UIRaidSuccessReward";
    }

    public static UIRaidSuccessReward Create()
    {
        UIRaidSuccessReward ui = Create<UIRaidSuccessReward>(GetDefaultName(), 4483, false);
        // One card for each reward of the raid (up to the four places the cards have).
        System.Collections.Generic.List<RaidInfo.RaidRewardInfo> rewards = SingletonGameObjectBase<ModeInfoManager>.Instance.GetRaidRewardList();
        for (int i = 0; i < rewards.Count && i < 4; i++)
        {
            UIBtnRaidSuccessReward.Create(ui.transform, i).SetInfo(rewards[i]);
        }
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

    protected override void CloseProccess()
    {
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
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
