/*
 * Builds a scroll-list row 120 wide and 130 high holding exactly one pet slot at the row's origin,
 * and forwards the row's EnableChildObject and ReleaseChildObject calls to that slot.
 */
using UnityEngine;

/// <summary>
/// One row of the pet list.
/// </summary>
public class UIPetInfoSlotRoot : UILItemRoot
{
    public UIPetInfoSlotBase _itemSlot;

    public static string GetDefaultName()
    {
        return "UIPetInfoSlotRoot";
    }

    public static UIPetInfoSlotRoot Create(UIScrollList targetScroll)
    {
        UIPetInfoSlotRoot root = UILItemRoot.Create<UIPetInfoSlotRoot>(GetDefaultName(), targetScroll, 120f, 130f);
        root._itemSlot = new UIPetInfoSlotBase("slot", root, Vector3.zero);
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
