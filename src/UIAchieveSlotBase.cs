/*
 * A scroll-list slot whose child object is filled from the AchievementInfo held in _info.
 * InsertItem stores the achievement and enables the child, SetChildObject finds the labels and the
 * reward button, and Initialize writes the text from the achievement table. Tapping reward sends a
 * reward request for this one achievement.
 */
using UnityEngine;
using Constants;
using OBTARIX;

/// <summary>
/// One achievement in the achievement window: its name, its progress against the table's complete
/// value, and the reward button, shown only while the achievement is complete and not yet rewarded.
/// </summary>
public class UIAchieveSlotBase : UILItemChildContainerBase
{
    public AchievementInfo _info;

    protected SpriteText _txtName;
    protected SpriteText _txtProgress;
    protected UIButton _btnReward;

    public UIAchieveSlotBase(string name, UILItemRoot itemRoot, Vector3 position) : base(name, itemRoot, position)
    {
    }

    protected override int GetChildObjectPathKey()
    {
        return 351213;
    }

    protected override void SetChildObject()
    {
        _txtName = UIContainerRoot.FindChildComponent<SpriteText>(_child.transform, "_txtName");
        _txtProgress = UIContainerRoot.FindChildComponent<SpriteText>(_child.transform, "_txtProgress");
        _btnReward = UIContainerRoot.AddInputDelegate<UIButton>(_child.transform, "_btnReward", new EZInputDelegate(OnClickReward));
    }

    protected override void Initialize()
    {
        int completeValue = GenericTable<AchieveColum>.GetTable<int>(_info._tableCode, AchieveColum.complete_value);
        // Only the Progress state shows the live value, and any other state shows the full target.
        // Example: complete_value 10 and progress 3 give "3/10", while a complete achievement
        // shows "10/10".
        int progressValue = _info._state == AchieveState.Progress ? _info._progressValue : completeValue;
        _txtName.Text = LocalizationUtil.GetName(GenericTable<AchieveColum>.GetTable<int>(_info._tableCode, AchieveColum.text_code));
        _txtProgress.Text = progressValue + "/" + completeValue;
        _btnReward.gameObject.SetActive(_info._state == AchieveState.Complete);
    }

    public void InsertItem(AchievementInfo info)
    {
        // _info is set first because Initialize reads every value it shows from it.
        _info = info;
        _isInit = true;
        EnableChildObject();
        if (_uiLitemRoot != null)
        {
            _uiLitemRoot.RefreshClipedRect();
        }
    }

    private void OnClickReward(ref POINTER_INFO ptr)
    {
        // The state is checked again at tap time, so a slot that is no longer complete sends
        // nothing.
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP && _info._state == AchieveState.Complete)
        {
            UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
            ProtocolManager.Instance.achievementProtocol.RequestReward(new AchievementInfo[] { _info });
        }
    }
}
