/*
 * Lays out one scroll-list row of four rune inventory slots at x -150, -50, 50 and 150, as wide as
 * the list's viewable area, and forwards enable, release and update to each. Callers fill a row
 * through GetEmptySlot, which returns the first slot not yet marked _isInit, or null once all four
 * are taken.
 */
using UnityEngine;

public class UIRuneInvenSlotRoot : UILItemRoot
{
    /// <summary>
    /// Sized for four; _Awake fills every index, and the loops below index each entry without a
    /// null check.
    /// </summary>
    public UIRuneInvenSlotBase[] _slot = new UIRuneInvenSlotBase[4];

    public UIRuneInvenSlotRoot()
    {
    }

    public static string GetDefaultName()
    {
        return "UIRuneInvenSlotRoot";
    }

    public static UIRuneInvenSlotRoot Create(UIScrollList targetScroll, float height)
    {
        UIRuneInvenSlotRoot root = UILItemRoot.Create<UIRuneInvenSlotRoot>(GetDefaultName(), targetScroll, targetScroll.viewableArea.x, height);
        return root;
    }

    protected override void _Awake()
    {
        _slot[0] = new UIRuneInvenSlotBase("slot1", this, new Vector3(-150.0f, 0.0f, -10.0f));
        _slot[1] = new UIRuneInvenSlotBase("slot2", this, new Vector3(-50.0f, 0.0f, -10.0f));
        _slot[2] = new UIRuneInvenSlotBase("slot3", this, new Vector3(50.0f, 0.0f, -10.0f));
        _slot[3] = new UIRuneInvenSlotBase("slot4", this, new Vector3(150.0f, 0.0f, -10.0f));
    }

    protected override void EnableChildObject()
    {
        for (int i = 0; i < _slot.Length; ++i)
            _slot[i].EnableChildObject();
    }

    protected override void ReleaseChildObject()
    {
        for (int i = 0; i < _slot.Length; ++i)
            _slot[i].ReleaseChildObject();
    }

    public UIRuneInvenSlotBase GetEmptySlot()
    {
        for(int i = 0; i < _slot.Length; ++i)
        {
            if (_slot[i]._isInit == false)
                return _slot[i];
        }

        return null;
    }

    /// <summary>
    /// Indexes at or past the length return null; idx must not be negative.
    /// </summary>
    public UIRuneInvenSlotBase GetSlot(int idx = 0)
    {
        if (_slot.Length <= idx)
            return null;

        return _slot[idx];
    }
    
    protected override void _Upate()
    {
        for (int i = 0; i < _slot.Length; ++i)
            _slot[i].Update();
    }
}
