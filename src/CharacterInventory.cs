using System.Collections.Generic;

/// <summary>
/// The inventory of the player's own character: its items plus the bag pages (equipment, pieces,
/// materials, consumables) with their open slot counts.
/// </summary>
public class CharacterInventory : Inventory
{
    private Dictionary<InventoryCategory, InventoryInfo> _invenInfos = new Dictionary<InventoryCategory, InventoryInfo>();

    public CharacterInventory()
    {
        SetInvenCode();
    }

    /// <summary>
    /// Gives every bag page its info, keeping pages already set.
    /// </summary>
    public void SetInvenCode()
    {
        for (InventoryCategory category = InventoryCategory.Equip; category <= InventoryCategory.Consumable; category++)
        {
            if (!_invenInfos.ContainsKey(category))
                _invenInfos.Add(category, new InventoryInfo(category));
        }
    }

    public InventoryInfo GetInvenInfo(InventoryCategory category)
    {
        InventoryInfo info;
        return _invenInfos.TryGetValue(category, out info) ? info : null;
    }

    /// <summary>
    /// Open slots of the page not taken by an item.
    /// </summary>
    public int GetRemainItemSlotCount(InventoryCategory category)
    {
        InventoryInfo info = GetInvenInfo(category);
        if (info == null)
            return 0;
        return info._openSlot - GetItemList(category).Count;
    }
}
