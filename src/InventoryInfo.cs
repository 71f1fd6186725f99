using System;

/// <summary>
/// One bag page: its category and how many slots are open. A slot code from the server is an
/// inventory table row (its "slot_count") or, when no such row exists, the count itself.
/// </summary>
public class InventoryInfo
{
    public const int DefaultOpenSlot = 40;

    public InventoryCategory _category;
    public int _openSlotCode;
    public int _openSlot = DefaultOpenSlot;

    public InventoryInfo(InventoryCategory category)
    {
        _category = category;
    }

    public void SetOpenSlotCode(int code)
    {
        _openSlotCode = code;
        OBTARIX.DataTable table = SingletonGameObjectBase<OBTARIX.DataTable>.Instance;
        if (table.IsLoadedData && table.HasData(code, "slot_count"))
            _openSlot = Convert.ToInt32(table.GetData(code, "slot_count"));
        else
            _openSlot = code;
    }

    /// <summary>
    /// True when the page can be opened further: the inventory table has the next slot row.
    /// </summary>
    public bool _HasNextInven
    {
        get
        {
            OBTARIX.DataTable table = SingletonGameObjectBase<OBTARIX.DataTable>.Instance;
            return table.IsLoadedData && table.HasCode(_openSlotCode + 1);
        }
    }

    /// <summary>
    /// Asks the server to open the next slots of this page.
    /// </summary>
    public void BuyInven()
    {
        ProtocolManager.Instance.itemProtocol.RequestAddInven(_openSlotCode + 1);
    }

    /// <summary>
    /// Bag page of an item: its "inven_type" column.
    /// </summary>
    public static InventoryCategory GetTypeByIndex(int itemCode)
    {
        OBTARIX.DataTable table = SingletonGameObjectBase<OBTARIX.DataTable>.Instance;
        if (!table.IsLoadedData || !table.HasData(itemCode, "inven_type"))
            return InventoryCategory.None;
        return (InventoryCategory)Convert.ToInt32(table.GetData(itemCode, "inven_type"));
    }

    /// <summary>
    /// Bag page of an inventory table row.
    /// </summary>
    public static InventoryCategory GetInvenTypeByIndex(int invenCode)
    {
        return GetTypeByIndex(invenCode);
    }
}
