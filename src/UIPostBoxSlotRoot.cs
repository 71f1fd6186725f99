/*
 * Scroll-list row that holds exactly one post box slot, created in _Awake. Enable, release and
 * per-frame update calls are forwarded to every slot.
 */
using UnityEngine;

public class UIPostBoxSlotRoot : UILItemRoot
{

    public UIPostBoxSlotBase[] _itemSlots;

    public UIPostBoxSlotRoot()
        : base()
    {
		_itemSlots = new UIPostBoxSlotBase[1];
    }

    public static string GetDefaultName()
    {
        return "UIPostBoxSlotRoot";
    }

    public static UIPostBoxSlotRoot Create(UIScrollList targetScroll, float w, float h)
    {
        UIPostBoxSlotRoot ret = UILItemRoot.Create<UIPostBoxSlotRoot>(GetDefaultName(), targetScroll, w, h);
        return ret;
    }

    protected override void _Awake()
    {
        _itemSlots[0] = new UIPostBoxSlotBase("slot", this, new Vector3(0, 0, 0));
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

    /// <summary>
    /// InsertSlot sets _isInit, so once a post fills the only slot this returns null.
    /// </summary>
    public UIPostBoxSlotBase GetEmptySlot()
    {
        for (int i = 0; i < _itemSlots.Length; ++i)
        {
            if (!_itemSlots[i]._isInit)
            {
                return _itemSlots[i];
            }
        }

        return null;
    }

    /// <summary>
    /// An index past the end gives null; with one slot, GetSlot(1) returns null.
    /// </summary>
    public UIPostBoxSlotBase GetSlot(int idx = 0) {
        if(_itemSlots.Length <= idx) {
            return null;
        }

        return _itemSlots[idx];
    }

    protected override void _Upate()
    {
        for (int i = 0; i < _itemSlots.Length; ++i)
        {
            _itemSlots[i].Update();
        }
    }
}
