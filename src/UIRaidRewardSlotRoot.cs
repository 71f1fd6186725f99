/*
 * Holds one raid reward row in a scroll list: Create builds the root and its single slot, and
 * enabling or releasing the row's child object is passed straight to that slot.
 */
using UnityEngine;

/// <summary>
/// One row of the raid reward list.
/// </summary>
public class UIRaidRewardSlotRoot : UILItemRoot
{
    public UIRaidRewardSlotBase _itemSlot;

    public static string GetDefaultName()
    {
        return "UIRaidRewardSlotRoot";
    }

    public static UIRaidRewardSlotRoot Create(UIScrollList targetScroll)
    {
        UIRaidRewardSlotRoot root = UILItemRoot.Create<UIRaidRewardSlotRoot>(GetDefaultName(), targetScroll, 560f, 90f);
        root._itemSlot = new UIRaidRewardSlotBase("slot", root, Vector3.zero);
        return root;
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
