using UnityEngine;

/// <summary>
/// The friend tab of the friend window: how many friends the hero has; sending friendship points to a friend goes through the server.
/// </summary>
public class UIBtnFriendList : UIBtnFriendBase
{
    public static UIBtnFriendList Create(UIFriend parent, Transform target)
    {
        UIBtnFriendList btn = CreateChild<UIBtnFriendList>(target, 351021, "UIBtnFriendList", Vector3.zero);
        btn._parent = parent;
        btn._target = target;
        return btn;
    }

    public override void Refresh()
    {
        int count = SingletonGameObjectBase<FriendManager>.Instance._MyFriendList._friendCount;
        _txtFriendValue.Text = count.ToString();
        _txtEmptyList.gameObject.SetActive(count == 0);
    }

    /// <summary>
    /// Sends friendship points to the friend and counts the send once the server agrees.
    /// </summary>
    public void SendCoin(FriendInfo targetFriend)
    {
        FriendManager manager = SingletonGameObjectBase<FriendManager>.Instance;
        if (manager._CurSendFriendCount >= manager._MaxSendFriendCount)
        {
            return;
        }
        ProtocolManager.Instance.friendProtocol.RequestSendFriendship(targetFriend._UserSeq, (isSuccess) =>
        {
            if (isSuccess)
            {
                Refresh();
            }
        });
    }
}
