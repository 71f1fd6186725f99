/*
 * A single-slot server list row with a fixed size of 250 by 75, not tied to the list's width. Its
 * slot is built in _Awake, and enable, release and update are forwarded to it with no null check.
 */
using UnityEngine;

public class UIServerListSlotRoot : UILItemRoot
{
    public UIServerListSlotBase _itemSlot;

    public UIServerListSlotRoot()
    {
    }

    public static string GetDefaultName()
    {
        return "UIServerListSlotRoot";
    }

    public static UIServerListSlotRoot Create(UIScrollList targetScroll)
    {
        UIServerListSlotRoot root = UILItemRoot.Create<UIServerListSlotRoot>(GetDefaultName(), targetScroll, 250.0f, 75.0f);

        return root;
    }

    protected override void _Awake()
    {
        _itemSlot = new UIServerListSlotBase("slot", this, new Vector3(0.0f, 0.0f, -10.0f));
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
