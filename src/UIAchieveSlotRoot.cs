/*
 * A list row that owns one UIAchieveSlotBase, created in _Awake at a small negative z offset, and
 * passes its enable and release calls straight on to that slot.
 */
using UnityEngine;

/// <summary>
/// One row of the achievement window's list, holding one achievement's slot.
/// </summary>
public class UIAchieveSlotRoot : UILItemRoot
{
    public UIAchieveSlotBase _itemSlot;

    public static string GetDefaultName()
    {
        return "UIAchieveSlotRoot";
    }

    public static UIAchieveSlotRoot Create(UIScrollList targetScroll)
    {
        return UIAchieveSlotRoot.Create<UIAchieveSlotRoot>(GetDefaultName(), targetScroll, 1230f, 140f);
    }

    protected override void _Awake()
    {
        _itemSlot = new UIAchieveSlotBase("slot", this, new Vector3(0f, 0f, -10f));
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
