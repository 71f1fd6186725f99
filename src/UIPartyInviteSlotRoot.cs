using UnityEngine;

/// <summary>
/// One row of the party invite list.
/// </summary>
public class UIPartyInviteSlotRoot : UILItemRoot
{
    public UIPartyInviteSlotBase _itemSlot;

    public static string GetDefaultName()
    {
        return "UIPartyInviteSlotRoot";
    }

    public static UIPartyInviteSlotRoot Create(UIScrollList targetScroll)
    {
        UIPartyInviteSlotRoot root = UILItemRoot.Create<UIPartyInviteSlotRoot>(GetDefaultName(), targetScroll, 560f, 100f);
        root._itemSlot = new UIPartyInviteSlotBase("slot", root, Vector3.zero);
        return root;
    }

    /// <summary>
    /// The row's slot while it holds nothing yet; null once it is filled.
    /// </summary>
    public UIPartyInviteSlotBase GetEmptySlot()
    {
        return _itemSlot._isInit ? null : _itemSlot;
    }

    protected override void EnableChildObject()
    {
        _itemSlot.EnableChildObject();
    }

    protected override void ReleaseChildObject()
    {
        _itemSlot.ReleaseChildObject();
    }
}
