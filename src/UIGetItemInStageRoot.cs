/*
 * Builds a scroll-list row 560 wide and 100 high that holds one item slot at the row's origin,
 * with the row as the slot's owner. The row's EnableChildObject and ReleaseChildObject calls are
 * passed on to every entry of _itemSlots in array order, so each slot follows the row whenever the
 * list enables or releases it.
 */
using UnityEngine;

/// <summary>
/// One row of the list of items got in the stage (the revive popup shows it).
/// </summary>
public class UIGetItemInStageRoot : UILItemRoot
{
    public UIGetItemInStageSlotBase[] _itemSlots;

    public static string GetDefaultName()
    {
        return "UIGetItemInStageRoot";
    }

    public static UIGetItemInStageRoot Create(UIScrollList targetScroll)
    {
        UIGetItemInStageRoot root = UILItemRoot.Create<UIGetItemInStageRoot>(GetDefaultName(), targetScroll, 560f, 100f);
        // The array always has exactly one slot, so both loops below make one call.
        root._itemSlots = new UIGetItemInStageSlotBase[] { new UIGetItemInStageSlotBase("slot", root, Vector3.zero) };
        return root;
    }

    protected override void EnableChildObject()
    {
        for (int i = 0; i < _itemSlots.Length; ++i)
        {
            _itemSlots[i].EnableChildObject();
        }
    }

    protected override void ReleaseChildObject()
    {
        for (int i = 0; i < _itemSlots.Length; ++i)
        {
            _itemSlots[i].ReleaseChildObject();
        }
    }
}
