/*
 * A single-slot scroll row, 95 high and as wide as the list's viewable area, whose slot is built
 * by Setup inside Create rather than in _Awake. Enable, release and update pass to that slot once
 * it exists.
 */
using UnityEngine;

public class UIRuneScrollSlotRoot : UILItemRoot
{
    public UIRuneScrollSlotBase _slot;

    public UIRuneScrollSlotRoot()
    {
    }

    public static string GetDefaultName()
    {
        return "UIRuneScrollSlotRoot";
    }

    public static UIRuneScrollSlotRoot Create(UIScrollList targetScroll)
    {
        UIRuneScrollSlotRoot root = UILItemRoot.Create<UIRuneScrollSlotRoot>(GetDefaultName(), targetScroll, targetScroll.viewableArea.x, 95);
        root.Setup();

        return root;
    }

    public void Setup()
    {
        _slot = new UIRuneScrollSlotBase("slot", this, new Vector3(0.0f, 0.0f, 0.0f));
    }

    protected override void EnableChildObject()
    {
        if (_slot != null)
        {
            _slot.EnableChildObject();
        }
    }

    protected override void ReleaseChildObject()
    {
        if (_slot != null)
        {
            _slot.ReleaseChildObject();
        }
    }

    public UIRuneScrollSlotBase GetEmptySlot()
    {
        // Returns the slot only while it is not yet filled; after InsertSlot it returns null.
        return _slot._isInit == false ? _slot : null;
    }

    protected override void _Upate()
    {
        if (_slot != null)
        {
            _slot.Update();
        }
    }
}
