using UnityEngine;

/// <summary>
/// One row of the equipped runes' option list.
/// </summary>
public class UIRuneEquipInfoSlotRoot : UILItemRoot
{
    public UIRuneEquipInfoSlotBase _itemSlot;

    public static string GetDefaultName()
    {
        return "UIRuneEquipInfoSlotRoot";
    }

    public static UIRuneEquipInfoSlotRoot Create(UIScrollList targetScroll)
    {
        UIRuneEquipInfoSlotRoot root = UILItemRoot.Create<UIRuneEquipInfoSlotRoot>(GetDefaultName(), targetScroll, 400f, 40f);
        root._itemSlot = new UIRuneEquipInfoSlotBase("slot", root, Vector3.zero);
        return root;
    }

    /// <summary>
    /// The row's slot while it holds nothing yet; null once it is filled.
    /// </summary>
    public UIRuneEquipInfoSlotBase GetEmptySlot()
    {
        return _itemSlot._isInit ? null : _itemSlot;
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
