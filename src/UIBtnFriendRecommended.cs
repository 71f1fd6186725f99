using UnityEngine;

/// <summary>
/// The level-up recommendation panel of the friend window: the friends found for the hero.
/// </summary>
public class UIBtnFriendRecommended : UIBtnFriendBase
{
    public override void Refresh()
    {
        int count = SingletonGameObjectBase<FriendManager>.Instance._SearchCharacterList._friendCount;
        _txtFriendValue.Text = count.ToString();
        _txtEmptyList.gameObject.SetActive(count == 0);
    }
}
