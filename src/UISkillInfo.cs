using System;

/// <summary>
/// The skill list of the skill window. In change mode a learned skill is being put on the skill
/// bar: the bar's slots light up and the pick is handed to the callback as (done, slot index).
/// </summary>
public class UISkillInfo : UIContainerBase
{
    public const int SkillSlotCount = 4;

    /// <summary>
    /// Whether a skill is being put on the bar.
    /// </summary>
    public bool _isChangeMode;

    private Action<bool, int> _changeCallback;

    /// <summary>
    /// Lit state of each bar slot while in change mode.
    /// </summary>
    public bool[] _skillSlotStates = new bool[SkillSlotCount];

    /// <summary>
    /// Skill whose detail popup is showing; 0 while none is.
    /// </summary>
    public int _popupSkillCode;

    public static string GetDefaultName()
    {
        return "UISkillInfo";
    }

    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = false;
    }

    public void ChangeMode(bool isChangeMode, Action<bool, int> callback)
    {
        // Leaving change mode tells the waiting pick that it was not done.
        if (_isChangeMode && !isChangeMode && _changeCallback != null)
        {
            Action<bool, int> waiting = _changeCallback;
            _changeCallback = null;
            _isChangeMode = false;
            waiting(false, -1);
        }
        _isChangeMode = isChangeMode;
        _changeCallback = isChangeMode ? callback : null;
        for (int i = 0; i < _skillSlotStates.Length; ++i)
        {
            _skillSlotStates[i] = isChangeMode;
        }
    }

    public void ChangeSkillSlotState(int slotIndex, bool isOn)
    {
        if (slotIndex < 0 || slotIndex >= _skillSlotStates.Length)
        {
            return;
        }
        _skillSlotStates[slotIndex] = isOn;
    }

    public void ShowSkillInfoPopup(int skillCode)
    {
        _popupSkillCode = skillCode;
    }
}
