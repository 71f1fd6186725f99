/*
 * A scroll-list item, 48 by 48, that owns one UIBuffSlotBase. It forwards enable, release and
 * per-frame update calls to that slot. Create builds the item through the base Create, and Insert
 * also passes an index into the list.
 */
using UnityEngine;

public class UIBuffSlotRoot : UILItemRoot
{
    public UIBuffSlotBase _itemSlot;
    public static string GetDefaultName()
    {
        return "UIBuffSlotRoot";
    }

    public static UIBuffSlotRoot Create(UIScrollList targetScroll)
    {
        var newRoot = Create<UIBuffSlotRoot>(GetDefaultName(), targetScroll, 48, 48);
        return newRoot;
    }

    public static UIBuffSlotRoot Insert(UIScrollList targetScroll, int index)
    {
        var newRoot = Insert<UIBuffSlotRoot>(GetDefaultName(), targetScroll, 48, 48, index);
        return newRoot;
    }

    protected override void _Awake()
    {
        _itemSlot = new UIBuffSlotBase("slot", this, new Vector3(0, 0, -10));
    }

    protected override void EnableChildObject()
    {
        _itemSlot.EnableChildObject();
    }

    protected override void ReleaseChildObject()
    {
        _itemSlot.ReleaseChildObject();
    }

    protected override void _Upate()
    {
        _itemSlot.Update();
    }
}
