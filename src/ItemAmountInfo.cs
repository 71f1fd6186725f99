/// <summary>
/// Pairs an item sequence with an amount.
/// </summary>
public struct ItemAmountInfo
{
    public int _ItemSeq;
    public int _Amount;
    
    public ItemAmountInfo(int itemSeq, int amount)
    {
        _ItemSeq = itemSeq;
        _Amount = amount;
    }
}
