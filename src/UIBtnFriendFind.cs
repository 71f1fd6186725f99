using UnityEngine;

/// <summary>
/// The find tab of the friend window: the characters found by name; Reset clears the last search.
/// </summary>
public class UIBtnFriendFind : UIBtnFriendBase
{
    public static UIBtnFriendFind Create(UIFriend parent, Transform target)
    {
        UIBtnFriendFind btn = CreateChild<UIBtnFriendFind>(target, 567749, "UIBtnFriendFind", Vector3.zero);
        btn._parent = parent;
        btn._target = target;
        return btn;
    }

    public override void Refresh()
    {
        int count = SingletonGameObjectBase<FriendManager>.Instance._SearchCharacterList._friendCount;
        _txtFriendValue.Text = count.ToString();
        _txtEmptyList.gameObject.SetActive(count == 0);
    }

    public void Reset()
    {
        SingletonGameObjectBase<FriendManager>.Instance._SearchCharacterList.ClearList();
        _pageNum = 1;
    }
}
