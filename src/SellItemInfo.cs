/// <summary>
/// Sale entry holding the item sequence, amount and gold and gem values.
/// </summary>
public struct SellItemInfo
{
    public int _ItemSeq;
    public int _Amount;
    public int _Gold;
    public int _Gem;

    public SellItemInfo(int itemSeq, int amount, int gold, int gem)
    {
        _ItemSeq = itemSeq;
        _Amount = amount;
        _Gold = gold;
        _Gem = gem;
    }
}
