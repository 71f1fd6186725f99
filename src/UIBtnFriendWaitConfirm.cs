using UnityEngine;

/// <summary>
/// The tab of friend requests waiting for the hero's answer: how many there are, and a row for each
/// (UIBtnFriendList's rows) with buttons to accept or refuse it.
/// </summary>
public class UIBtnFriendWaitConfirm : UIBtnFriendBase
{
    /// <summary>
    /// No view of its own is named in the path table; it is the friend list's panel (both are
    /// UIBtnFriendBase's hierarchy).
    /// </summary>
    public static UIBtnFriendWaitConfirm Create(UIFriend parent, Transform target)
    {
        UIBtnFriendWaitConfirm btn = CreateChild<UIBtnFriendWaitConfirm>(target, 351021, "UIBtnFriendWaitConfirm", Vector3.zero);
        btn._parent = parent;
        btn._target = target;
        return btn;
    }

    public override void Refresh()
    {
        System.Collections.Generic.List<FriendInfo> waiting = SingletonGameObjectBase<FriendManager>.Instance._WaitConfirmFirendList.GetList(FriendListBase.SortType.Name);
        _txtFriendValue.Text = waiting.Count.ToString();
        UIBtnFriendList.ListRows(_scrList, waiting, new[] { "_btnAccept", "_btnRefuse" }, (row, info) =>
        {
            AddInputDelegate<UIButton>(row, "_btnAccept", (ref POINTER_INFO ptr) =>
            {
                if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
                {
                    SingletonGameObjectBase<FriendManager>.Instance.ConfirmFriendship(info._CharSeq);
                }
            });
            AddInputDelegate<UIButton>(row, "_btnRefuse", (ref POINTER_INFO ptr) =>
            {
                if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
                {
                    SingletonGameObjectBase<FriendManager>.Instance.RefusalWaitFriendship(info._CharSeq);
                    Refresh();
                }
            });
        });
    }
}
