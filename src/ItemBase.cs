/// <summary>
/// Holds the record common to all items: index, sequence, code, serial and an amount kept in a
/// ProtectedInt. Table info is built lazily from the code, use is delegated to an optional
/// UseableItemBase command, and items match by serial.
/// </summary>
public class ItemBase
{
    public int _ItemIdx;
    public int _ItemSequence;
    public int _ItemCode;
    public string _ItemSerialCode;

    Constants.ProtectedInt _amount = new Constants.ProtectedInt();

    public int _Amount
    {
        get { return _amount._Value; }
        protected set { _amount._Value = value; }
    }

    private UseableItemBase _useItem;

    private ItemTableInfo _itemTableInfo;
    public ItemTableInfo _ItemTableInfo
    {
        get
        {
            // Built from _ItemCode on first read and then kept, so a later code change through
            // InitBaseInfo does not rebuild it.
            if (_itemTableInfo == null)
                _itemTableInfo = new ItemTableInfo(_ItemCode);

            return _itemTableInfo;
        }
    }

    public ItemBase()
    { }

    public ItemBase(int itemCode, int amount)
    {
        InitBaseInfo(0, 0, string.Empty, itemCode, amount);
    }
	
    public ItemBase(ItemBase target)
        : this(target._ItemIdx, target._ItemSequence, target._ItemSerialCode, target._ItemCode, target._Amount)
    { }

    public ItemBase(int itemIdx, int itemSeq, string itemSerialCode, int itemCode, int amount)
    {
        InitBaseInfo(itemIdx, itemSeq, itemSerialCode, itemCode, amount);
    }

    public void SetCmdUseItem(UseableItemBase cmd)
    {
        _useItem = cmd;
    }

    public void UseItem(Actor actor)
    {
        // If no command was set through SetCmdUseItem, using the item does nothing.
        if (_useItem == null)
            return;

        _useItem.Use(actor, this);
    }

    public virtual void InitBaseInfo(int itemIdx, int itemSeq, string itemSerialCode, int itemCode, int amount)
    {
        _ItemIdx = itemIdx;
        _ItemSequence = itemSeq;
        _ItemSerialCode = itemSerialCode;
        _ItemCode = itemCode;
        _Amount = amount;
    }

    public void AddAmount(int deltaAmount)
    {
        // A negative delta lowers the stored amount.
        _Amount += deltaAmount;
    }

    public void SetAmount(int amount)
    {
        _Amount = amount;
    }

    public virtual ItemBase Clone()
    {
        ItemBase target = new ItemBase(this);
        return target;
    }

	public bool Compare(ItemBase item)
	{
		if (item == null) return false;

		return Compare(item._ItemSerialCode);
	}

	public bool Compare(string serial)
	{
		// Only serials are compared, so code and amount play no part.
		return (string.Compare(_ItemSerialCode, serial) == 0 ? true : false);
	}

}
