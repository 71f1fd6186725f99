using UnityEngine;

/// <summary>
/// The tab of friend requests waiting for the hero's answer: how many there are.
/// </summary>
public class UIBtnFriendWaitConfirm : UIBtnFriendBase
{
    public static UIBtnFriendWaitConfirm Create(UIFriend parent, Transform target)
    {
        UIBtnFriendWaitConfirm btn = CreateChild<UIBtnFriendWaitConfirm>(target, SingletonGameObjectBase<ResourcePathManager>.Instance.FindKey("UI/Prefabs/Button/UIBtnFriendWaitConfirm"), "UIBtnFriendWaitConfirm", Vector3.zero);
        btn._parent = parent;
        btn._target = target;
        return btn;
    }

    public override void Refresh()
    {
        int count = SingletonGameObjectBase<FriendManager>.Instance._WaitConfirmFirendList._friendCount;
        _txtFriendValue.Text = count.ToString();
        _txtEmptyList.gameObject.SetActive(count == 0);
    }
}
