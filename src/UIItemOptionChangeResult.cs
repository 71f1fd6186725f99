using UnityEngine;

/// <summary>
/// The result of an option reroll: the options before (TARGET) beside the options after (RESULT).
/// The locks chosen for the reroll are copied onto the TARGET side; toggling a lock there is
/// passed back to the reroll window.
/// </summary>
public class UIItemOptionChangeResult : UIContainerBase
{
    public enum eGROUP
    {
        TARGET,
        RESULT,
        MAX
    }

    protected UIOptionListContainer[] _optionLists = new UIOptionListContainer[(int)eGROUP.MAX];

    public static string GetDefaultName()
    {
        return "UIItemOptionChangeResult";
    }

    public static UIItemOptionChangeResult Create()
    {
        UIItemOptionChangeResult ui = Create<UIItemOptionChangeResult>(GetDefaultName(), 568315, false);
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
        _optionLists[(int)eGROUP.TARGET] = UIOptionListContainer.Create(FindChildComponent<Transform>(transform, "_targetOption"), Vector2.zero);
        _optionLists[(int)eGROUP.RESULT] = UIOptionListContainer.Create(FindChildComponent<Transform>(transform, "_resultOption"), Vector2.zero);
        AddInputDelegate<UIButton>(transform, "_btnClose", OnClickClose);
    }

    protected override void CloseProccess()
    {
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
    }

    public void CmdOptionLockStateNoti(UIOptionListContainer.CmdLockStateNoti cmd)
    {
        _optionLists[(int)eGROUP.TARGET].SetCmdLockStateNoti(cmd);
    }

    public void SetData(eGROUP group, EquipmentItem item)
    {
        _optionLists[(int)group].SetData(item);
    }

    /// <summary>
    /// Copies which options are locked in source onto the group's list.
    /// </summary>
    public void CloneLockState(UIOptionListContainer source, eGROUP group)
    {
        UIOptionListContainer target = _optionLists[(int)group];
        for (int i = 0; i < target.OPTION_MAX; ++i)
        {
            target.UnLock(i, !source.IsLock(i));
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
