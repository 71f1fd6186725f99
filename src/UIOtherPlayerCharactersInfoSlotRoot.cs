using UnityEngine;

/// <summary>
/// One row of another player's character list.
/// </summary>
public class UIOtherPlayerCharactersInfoSlotRoot : UILItemRoot
{
    public UIOtherPlayerCharactersInfoSlotBase _itemSlot;

    public static string GetDefaultName()
    {
        return "UIOtherPlayerCharactersInfoSlotRoot";
    }

    public static UIOtherPlayerCharactersInfoSlotRoot Create(UIScrollList targetScroll)
    {
        UIOtherPlayerCharactersInfoSlotRoot root = UILItemRoot.Create<UIOtherPlayerCharactersInfoSlotRoot>(GetDefaultName(), targetScroll, 400f, 100f);
        root._itemSlot = new UIOtherPlayerCharactersInfoSlotBase("slot", root, Vector3.zero);
        return root;
    }

    /// <summary>
    /// The row's slot while it holds nothing yet; null once it is filled.
    /// </summary>
    public UIOtherPlayerCharactersInfoSlotBase GetEmptySlot()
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
