/// <summary>
/// The awaken window: first the equipment is picked (TargetSelect), then it is shown with what it
/// becomes (TargetSet). EquipAwakenController sets the pick through CallSetTargetEquip.
/// </summary>
public class UIEquipAwaken : UIContainerBase
{
    public enum AwakenState
    {
        TargetSelect,
        TargetSet
    }

    public AwakenState _curState = AwakenState.TargetSelect;

    public string _targetItemSerial = string.Empty;

    public static string GetDefaultName()
    {
        return "UIEquipAwaken";
    }

    /// <summary>
    /// Sets the picked equipment on the open window, if any.
    /// </summary>
    public static void CallSetTargetEquip(string itemSerial)
    {
        UIEquipAwaken ui = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName()) as UIEquipAwaken;
        if (ui != null)
        {
            ui.SetTargetEquip(itemSerial);
        }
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

    public void SetTargetEquip(string itemSerial)
    {
        _targetItemSerial = itemSerial;
        _curState = string.IsNullOrEmpty(itemSerial) ? AwakenState.TargetSelect : AwakenState.TargetSet;
        Refresh();
    }
}
