/// <summary>
/// Names a held material by serial, with the amount an evolution consumes.
/// </summary>
public struct ResourceItemInfo
{
    public string _MaterialSerial;
    public int _NeedAmount;
    
    public ResourceItemInfo(string serial, int amount)
    {
        _MaterialSerial = serial;
        _NeedAmount = amount;
    }
}

/// <summary>
/// Pairs an item code with a required amount.
/// </summary>
public struct NeedItemInfo
{
	public int _NeedItemCode;
	public int _NeedAmount;

	public NeedItemInfo(int itemCode, int amount)
	{
		_NeedItemCode = itemCode;
		_NeedAmount = amount;
	}
}
