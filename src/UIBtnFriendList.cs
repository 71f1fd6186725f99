using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The friend tab of the friend window: how many friends the hero has and a row for each (view
/// UIFriendListSlot) whose delete button ends the friendship; the send-all button gives stamina to
/// every friend; sending friendship points to a friend goes through the server.
/// </summary>
public class UIBtnFriendList : UIBtnFriendBase
{
    private const int FriendListSlotPathKey = 351222;

    public static UIBtnFriendList Create(UIFriend parent, Transform target)
    {
        UIBtnFriendList btn = CreateChild<UIBtnFriendList>(target, 351021, "UIBtnFriendList", Vector3.zero);
        btn._parent = parent;
        btn._target = target;
        return btn;
    }

    protected override void SetChild()
    {
        base.SetChild();
        AddInputDelegate<UIButton>(_btnBg.transform, "_btnSendAll", OnClickSendAll);
    }

    public override void Refresh()
    {
        List<FriendInfo> friends = SingletonGameObjectBase<FriendManager>.Instance._MyFriendList.GetList(FriendListBase.SortType.Name);
        _txtFriendValue.Text = friends.Count.ToString();
        ListRows(_scrList, friends, new[] { "_btnDelete" }, (row, info) =>
        {
            AddInputDelegate<UIButton>(row, "_btnDelete", (ref POINTER_INFO ptr) =>
            {
                if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
                {
                    SingletonGameObjectBase<FriendManager>.Instance.DelFirend(info._CharSeq);
                    Refresh();
                }
            });
        });
    }

    /// <summary>
    /// One row per friend under the list, named after the friend, with its name and level; of the
    /// row's buttons only those named stay, and setButtons gives them their actions. The empty-list
    /// text shows when there is none.
    /// </summary>
    internal static void ListRows(UIScrollList list, List<FriendInfo> friends, string[] buttons, System.Action<Transform, FriendInfo> setButtons)
    {
        for (int i = list.transform.childCount - 1; i >= 0; i--)
        {
            Transform old = list.transform.GetChild(i);
            if (old.name != "_txtEmptyList")
            {
                old.parent = null;
                Destroy(old.gameObject);
            }
        }
        FindChildComponent<SpriteText>(list.transform, "_txtEmptyList").gameObject.SetActive(friends.Count == 0);
        foreach (FriendInfo info in friends)
        {
            Transform row = CreateChild(list.transform, FriendListSlotPathKey, info._Name, Vector3.zero).transform;
            FindChildComponent<SpriteText>(row, "_txtName").Text = info._Name;
            FindChildComponent<SpriteText>(row, "_txtLevel").Text = "Lv. " + info._Levels[0];
            foreach (string name in new[] { "_btnDelete", "_btnAccept", "_btnRefuse" })
            {
                row.Find(name).gameObject.SetActive(System.Array.IndexOf(buttons, name) >= 0);
            }
            setButtons(row, info);
        }
    }

    private void OnClickSendAll(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            PlayUISound(UIConstants.UISound.button_basic);
            SingletonGameObjectBase<FriendManager>.Instance.SendStaminaAll();
        }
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
