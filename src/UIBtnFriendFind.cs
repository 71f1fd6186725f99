/*
 * A tab whose view is driven by FriendManager's search list. Find sends the trimmed name to the
 * friend protocol and redraws when the reply comes, Refresh shows the number found and the first
 * result only, and Invite asks for friendship with that first result. The list, the typed text and
 * the page number are the state that Reset clears.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The find tab of the friend window: a hero is looked up on the server by the name typed, shown
/// when found, and invited from there; Reset clears the last search.
/// </summary>
public class UIBtnFriendFind : UIBtnFriendBase
{
    protected UITextField _txtFind;
    protected UIButton _btnFind;
    protected BTButton _btnFound;
    protected SpriteText _txtName;
    protected UIButton _btnInvite;

    public static UIBtnFriendFind Create(UIFriend parent, Transform target)
    {
        UIBtnFriendFind btn = CreateChild<UIBtnFriendFind>(target, 567749, "UIBtnFriendFind", Vector3.zero);
        btn._parent = parent;
        btn._target = target;
        return btn;
    }

    protected override void SetChild()
    {
        base.SetChild();
        _txtFind = FindChildComponent<UITextField>(_btnBg.transform, "_txtFind");
        _btnFind = AddInputDelegate<UIButton>(_btnBg.transform, "_btnFind", OnClickFind);
        _btnFound = FindChildComponent<BTButton>(_btnBg.transform, "_btnFound");
        // The name label and the invite button sit under _btnFound, so hiding _btnFound hides both
        // of them.
        _txtName = FindChildComponent<SpriteText>(_btnFound.transform, "_txtName");
        _btnInvite = AddInputDelegate<UIButton>(_btnFound.transform, "_btnInvite", OnClickInvite);
    }

    public override void Refresh()
    {
        List<FriendInfo> found = SingletonGameObjectBase<FriendManager>.Instance._SearchCharacterList.GetList(FriendListBase.SortType.None);
        // The count covers every result, but only found[0] gets a name and an invite button.
        _txtFriendValue.Text = found.Count.ToString();
        _txtEmptyList.gameObject.SetActive(found.Count == 0);
        _btnFound.gameObject.SetActive(found.Count > 0);
        _txtName.Text = found.Count > 0 ? found[0]._Name : string.Empty;
    }

    public void Reset()
    {
        SingletonGameObjectBase<FriendManager>.Instance._SearchCharacterList.ClearList();
        _txtFind.Text = string.Empty;
        // Reset does not call Refresh, so the old result stays on screen until the next Refresh.
        _pageNum = 1;
    }

    protected void OnClickFind(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
            UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
            string name = _txtFind.Text.Trim();
            // A name that is empty after trimming sends no request.
            if (name.Length == 0)
            {
                return;
            }
            ProtocolManager.Instance.friendProtocol.RequestFindFriend(name, (isSuccess) =>
            {
                // Refresh runs whether or not the search succeeded, so after a failed search the
                // tab shows whatever the list then holds.
                Refresh();
            });
        }
    }

    protected void OnClickInvite(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
            UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
            // The list is read again at tap time, and with no result the tap does nothing.
            List<FriendInfo> found = SingletonGameObjectBase<FriendManager>.Instance._SearchCharacterList.GetList(FriendListBase.SortType.None);
            if (found.Count > 0)
            {
                SingletonGameObjectBase<FriendManager>.Instance.RequestFriendship(found[0]._CharSeq);
            }
        }
    }
}
