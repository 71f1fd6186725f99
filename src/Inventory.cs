using System.Collections.Generic;

/// <summary>
/// The items of one character: the bag items and the worn ones (category CharacterEquip).
/// </summary>
public class Inventory
{
    protected List<ItemBase> _itemList = new List<ItemBase>();
    protected Dictionary<string, InventoryCategory> _categories = new Dictionary<string, InventoryCategory>();

    public List<ItemBase> GetItemList()
    {
        return _itemList;
    }

    public InventoryCategory GetCategory(ItemBase item)
    {
        InventoryCategory category;
        if (item._ItemSerialCode != null && _categories.TryGetValue(item._ItemSerialCode, out category))
            return category;
        return InventoryInfo.GetTypeByIndex(item._ItemCode);
    }

    /// <summary>
    /// Adds the item under the category; None puts worn gear (equipment items) among the worn and
    /// everything else in its bag. A stackable item joins the stack of the same code in the same
    /// category.
    /// </summary>
    public ItemBase Add(ItemBase item, InventoryCategory category)
    {
        if (category == InventoryCategory.None)
        {
            category = (item is EquipmentItem) ? InventoryCategory.CharacterEquip : InventoryInfo.GetTypeByIndex(item._ItemCode);
        }

        if (category != InventoryCategory.CharacterEquip && item._ItemTableInfo.IsAccumulateItem)
        {
            for (int i = 0; i < _itemList.Count; i++)
            {
                if (_itemList[i]._ItemCode == item._ItemCode && GetCategory(_itemList[i]) == category)
                {
                    _itemList[i].AddAmount(item._Amount);
                    return _itemList[i];
                }
            }
        }

        Remove(item._ItemSerialCode);
        if (string.IsNullOrEmpty(item._ItemSerialCode))
            item._ItemSerialCode = "temp_" + item._ItemCode + "_" + _itemList.Count;
        _itemList.Add(item);
        _categories[item._ItemSerialCode] = category;
        return item;
    }

    public bool Remove(string serial)
    {
        if (string.IsNullOrEmpty(serial))
            return false;
        int index = _itemList.FindIndex(i => i._ItemSerialCode == serial);
        if (index < 0)
            return false;
        _itemList.RemoveAt(index);
        _categories.Remove(serial);
        return true;
    }

    public void Clear()
    {
        _itemList.Clear();
        _categories.Clear();
    }

    public void ClearCategory(InventoryCategory category)
    {
        _itemList.RemoveAll(i => GetCategory(i) == category);
    }

    public List<ItemBase> GetItemList(InventoryCategory category)
    {
        return _itemList.FindAll(i => GetCategory(i) == category);
    }

    public ItemBase Find(string serial)
    {
        return _itemList.Find(i => i._ItemSerialCode == serial);
    }

    /// <summary>
    /// Worn equipment by the part it is worn on.
    /// </summary>
    public Dictionary<Constants.EquipmentParts, EquipmentItem> GetEquipItems()
    {
        Dictionary<Constants.EquipmentParts, EquipmentItem> equips = new Dictionary<Constants.EquipmentParts, EquipmentItem>();
        for (int i = 0; i < _itemList.Count; i++)
        {
            EquipmentItem equip = _itemList[i] as EquipmentItem;
            if (equip != null && GetCategory(equip) == InventoryCategory.CharacterEquip)
            {
                Constants.EquipmentParts parts = equip._ItemTableInfo.EquipParts;
                if (!equips.ContainsKey(parts))
                    equips.Add(parts, equip);
            }
        }
        return equips;
    }

    /// <summary>
    /// The worn item takes off to the bag; the bag item is worn. Each one's worn flag follows.
    /// </summary>
    public void SwapEquip(string unequipSerial, string wearSerial)
    {
        EquipmentItem unequip = Find(unequipSerial) as EquipmentItem;
        if (unequip != null)
        {
            _categories[unequipSerial] = InventoryInfo.GetTypeByIndex(unequip._ItemCode);
            unequip._ofWearing = 0;
        }
        EquipmentItem wear = Find(wearSerial) as EquipmentItem;
        if (wear != null)
        {
            _categories[wearSerial] = InventoryCategory.CharacterEquip;
            wear._ofWearing = 1;
        }
        RefreshHeroEquipment();
    }

    /// <summary>
    /// Puts the worn gear on the hero's model when this is the hero's inventory.
    /// </summary>
    public void RefreshHeroEquipment()
    {
        CharacterManager characterManager = SingletonGameObjectBase<CharacterManager>.Instance;
        if (characterManager._Hero != null && characterManager._Hero._ActorRoot != null
            && ReferenceEquals(SingletonBase<ItemManager>.Instance.GetInventory(characterManager._HeroSeq), this))
        {
            characterManager._Hero._ActorRoot.Setup(characterManager._Hero);
        }
    }
}
