/*
 * Provides one row of the large chat scroll list, holding a single slot that is created on wake.
 * The row is as wide as the list's viewable area and two units taller than a chat line. Enable,
 * release and per-frame update all pass straight to its slots. GetEmptySlot and GetSlot let
 * callers find a slot to fill. With the one slot, GetEmptySlot returns null as soon as that slot
 * is filled.
 */
using UnityEngine;

public class UIChatLargeSlotRoot : UILItemRoot
{
    /// <summary>
    /// One slot per list row; GetEmptySlot returns the first slot that has not yet been filled by
    /// InsertChatting.
    /// </summary>
    public UIChatLargeSlotBase[] _slot = new UIChatLargeSlotBase[1];

	public UIChatLargeSlotRoot()
	{
	
	}

    public static string GetDefaultName()
    {
        return "UIChatLargeSlotRoot";
    }

    public static UIChatLargeSlotRoot Create(UIScrollList targetScroll)
    {
        UIChatLargeSlotRoot itemRoot = UILItemRoot.Create<UIChatLargeSlotRoot>(GetDefaultName(),
                                                                            targetScroll,
                                                    targetScroll.viewableArea.x,
                                                    UIChatLargeBase._ChatHeight + 2f);
        return itemRoot;
    }

    protected override void _Awake()
    {
        // The only slot sits at the row's origin, and the array keeps length 1.
        _slot[0] = new UIChatLargeSlotBase("slot", this, new Vector3(0f, 0f, 0));
    }

    protected override void EnableChildObject()
    {
        for (int i = 0; i < _slot.Length; i++)
        {
            _slot[i].EnableChildObject();
        }
    }

    protected override void ReleaseChildObject()
    {
        for (int i = 0; i < _slot.Length; i++)
        {
            _slot[i].ReleaseChildObject();
        }
    }

    public UIChatLargeSlotBase GetEmptySlot()
    {
        for (int i = 0; i < _slot.Length; i++)
        {
            if (!(_slot[i]._isInit))
                return _slot[i];
        }
        return null;
    }

    public UIChatLargeSlotBase GetSlot(int idx = 0)
    {
        // An index at or past the end gives null; a negative index is not checked and makes the
        // array access throw.
        if (_slot.Length <= idx)
            return null;
        else
            return _slot[idx];
    }

    protected override void _Upate()
    {
        // Runs each slot's Update every frame the row updates.
        for (int i = 0; i < _slot.Length; ++i)
            _slot[i].Update();
    }
}
