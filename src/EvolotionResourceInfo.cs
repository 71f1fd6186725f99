/// <summary>
/// One evolution material slot: the table code, the required count, and the matching inventory item
/// or null.
/// </summary>
public struct EvolotionResourceInfo
{
    public int _ItemCode;
    public int _NeedCount;
    public ItemBase _ResourceItem;

    public EvolotionResourceInfo(int itemCode, int needCount, ItemBase resourceItem)
    {
        _ItemCode = itemCode;
        _NeedCount = needCount;
        _ResourceItem = resourceItem;
    }
}
