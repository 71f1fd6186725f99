/*
 * Creates a 560 by 120 row in the given scroll list and attaches its slot at the row's origin
 * right after creation. Enable and release are passed straight to that slot.
 */
using UnityEngine;

/// <summary>
/// One row of the alchemy list, holding a slot of two items.
/// </summary>
public class UIEquipAlchemySlotRoot : UILItemRoot
{
    public UIEquipAlchemySlotBase _itemSlot;

    public static string GetDefaultName()
    {
        return "UIEquipAlchemySlotRoot";
    }

    public static UIEquipAlchemySlotRoot Create(UIScrollList targetScroll)
    {
        UIEquipAlchemySlotRoot root = UILItemRoot.Create<UIEquipAlchemySlotRoot>(GetDefaultName(), targetScroll, 560f, 120f);
        // _itemSlot is set only here, after UILItemRoot.Create returns, so it stays null on a root
        // made any other way.
        root._itemSlot = new UIEquipAlchemySlotBase("slot", root, Vector3.zero);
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
