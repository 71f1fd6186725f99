using UnityEngine;

/// <summary>
/// One row of the purchase result list, holding one result slot.
/// </summary>
public class UIResultBuyItemRoot : UILItemRoot
{
    public UIResultBuyItemBase _itemSlot;

    public static string GetDefaultName()
    {
        return "UIResultBuyItemRoot";
    }

    public static UIResultBuyItemRoot Create(UIScrollList targetScroll)
    {
        UIResultBuyItemRoot root = UILItemRoot.Create<UIResultBuyItemRoot>(GetDefaultName(), targetScroll, 120f, 140f);
        root._itemSlot = new UIResultBuyItemBase("slot", root, Vector3.zero);
        return root;
    }

    /// <summary>
    /// The row's slot while it holds nothing yet; null once it is filled.
    /// </summary>
    public UIResultBuyItemBase GetEmptySlot()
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
