using System;
using System.Collections;
using System.Collections.Generic;
using Constants;

/// <summary>
/// The items of every character the client knows, by character sequence: the player's own
/// characters (CharacterInventory) and other players', party members' and statues' gear
/// (Inventory). Also the new-item badges and the equipment upgrade controllers.
/// </summary>
public class ItemManager : SingletonBase<ItemManager>
{
    private Dictionary<int, Inventory> _inventories = new Dictionary<int, Inventory>();

    /// <summary>
    /// Characters whose inventories are other players' and are dropped by ClearExcludeInven.
    /// </summary>
    private List<int> _excludeInvens = new List<int>();

    private List<int> _newItemSeqList = new List<int>();
    private List<string> _capturedSerials = new List<string>();

    public EvolveEquipController _EvolveEquipController = new EvolveEquipController();
    public EquipAwakenController _EquipAwakenController = new EquipAwakenController();
    public ReinforceEquipController _ReinforceEquipController = new ReinforceEquipController();
    public DecomposeEquipController _DecomposeEquipController = new DecomposeEquipController();
    public EquipOptionChangeController _EquipOptionChangeController = new EquipOptionChangeController();
    public EquipCraftController _EquipCraftController = new EquipCraftController();
    public EquipExtractController _EquipExtractController = new EquipExtractController();

    #region sort
    /// <summary>
    /// Orders for the bag lists: by grade, then parts or code, then level.
    /// </summary>
    public class ItemSort
    {
        private static int Level(ItemBase item)
        {
            EquipmentItem equip = item as EquipmentItem;
            return equip != null ? equip._Level : 0;
        }

        public class SortGradePartsClassLevelUp : IComparer<ItemBase>
        {
            public int Compare(ItemBase x, ItemBase y)
            {
                int c = x._ItemTableInfo.GradeInt.CompareTo(y._ItemTableInfo.GradeInt);
                if (c == 0) c = ((int)x._ItemTableInfo.EquipParts).CompareTo((int)y._ItemTableInfo.EquipParts);
                if (c == 0) c = x._ItemTableInfo.NeedClassInt.CompareTo(y._ItemTableInfo.NeedClassInt);
                if (c == 0) c = Level(x).CompareTo(Level(y));
                return c;
            }
        }

        public class SortGradePartsClassLevelDown : IComparer<ItemBase>
        {
            public int Compare(ItemBase x, ItemBase y)
            {
                return new SortGradePartsClassLevelUp().Compare(y, x);
            }
        }

        public class SortGradeCodeLevelUp : IComparer<ItemBase>
        {
            public int Compare(ItemBase x, ItemBase y)
            {
                int c = x._ItemTableInfo.GradeInt.CompareTo(y._ItemTableInfo.GradeInt);
                if (c == 0) c = x._ItemCode.CompareTo(y._ItemCode);
                if (c == 0) c = Level(x).CompareTo(Level(y));
                return c;
            }
        }

        public class SortGradeCodeLevelDown : IComparer<ItemBase>
        {
            public int Compare(ItemBase x, ItemBase y)
            {
                return new SortGradeCodeLevelUp().Compare(y, x);
            }
        }
    }
    #endregion

    #region inventories
    private static int HeroSeq
    {
        get { return SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq; }
    }

    /// <summary>
    /// The character's inventory, made on first use: the player's own characters get a
    /// CharacterInventory, the excluded (other players') a plain one.
    /// </summary>
    public Inventory GetInventory(int charSeq)
    {
        Inventory inventory;
        if (!_inventories.TryGetValue(charSeq, out inventory))
        {
            inventory = _excludeInvens.Contains(charSeq) || charSeq < 0 ? new Inventory() : new CharacterInventory();
            _inventories.Add(charSeq, inventory);
        }
        return inventory;
    }

    public T GetInventory<T>(int charSeq) where T : Inventory
    {
        return GetInventory(charSeq) as T;
    }

    public bool IsExistInventory(int charSeq)
    {
        return _inventories.ContainsKey(charSeq);
    }

    public void RemoveInven(int charSeq)
    {
        _inventories.Remove(charSeq);
    }

    public void ClearInven(int charSeq)
    {
        if (_inventories.ContainsKey(charSeq))
            _inventories[charSeq].Clear();
    }

    public void ClearAllInven()
    {
        _inventories.Clear();
        _excludeInvens.Clear();
        _newItemSeqList.Clear();
    }

    public void ClearTabItemList(int charSeq, InventoryCategory category)
    {
        GetInventory(charSeq).ClearCategory(category);
    }

    public void AddExcludeInven(int charSeq)
    {
        if (!_excludeInvens.Contains(charSeq))
            _excludeInvens.Add(charSeq);
    }

    public void RemoveExcludeInven(int charSeq)
    {
        _excludeInvens.Remove(charSeq);
    }

    /// <summary>
    /// Drops the inventories of all other players' characters.
    /// </summary>
    public void ClearExcludeInven()
    {
        for (int i = 0; i < _excludeInvens.Count; i++)
            _inventories.Remove(_excludeInvens[i]);
        _excludeInvens.Clear();
    }
    #endregion

    #region items
    public ItemBase AddItem(int charSeq, ItemBase item, InventoryCategory category)
    {
        return GetInventory(charSeq).Add(item, category);
    }

    public void AddItems(int charSeq, List<ItemBase> items, InventoryCategory category)
    {
        for (int i = 0; i < items.Count; i++)
            AddItem(charSeq, items[i], category);
    }

    public void DelItem(int charSeq, string serial)
    {
        GetInventory(charSeq).Remove(serial);
    }

    public ItemBase GetItem(int charSeq, string serial)
    {
        return GetInventory(charSeq).Find(serial);
    }

    public bool IsExistItem(int charSeq, string serial)
    {
        return GetItem(charSeq, serial) != null;
    }

    /// <summary>
    /// First item of the code the character holds, worn or in the bag.
    /// </summary>
    public ItemBase FindItem(int charSeq, int itemCode)
    {
        return GetInventory(charSeq).GetItemList().Find(i => i._ItemCode == itemCode);
    }

    public List<ItemBase> GetItemList(InventoryCategory category, int charSeq)
    {
        return GetInventory(charSeq).GetItemList(category);
    }

    /// <summary>
    /// The hero's bag items (not the worn ones).
    /// </summary>
    public List<ItemBase> GetInvenItemList()
    {
        return GetInvenItemList(HeroSeq);
    }

    public List<ItemBase> GetInvenItemList(int charSeq)
    {
        Inventory inventory = GetInventory(charSeq);
        return inventory.GetItemList().FindAll(i => inventory.GetCategory(i) != InventoryCategory.CharacterEquip);
    }

    /// <summary>
    /// How many of the code the character holds, stacks summed.
    /// </summary>
    public int GetInvenItemCount(int charSeq, int itemCode)
    {
        int count = 0;
        List<ItemBase> items = GetInventory(charSeq).GetItemList();
        for (int i = 0; i < items.Count; i++)
        {
            if (items[i]._ItemCode == itemCode)
                count += items[i]._Amount;
        }
        return count;
    }

    public Dictionary<EquipmentParts, EquipmentItem> GetCharacterEquipItems(int charSeq)
    {
        return GetInventory(charSeq).GetEquipItems();
    }

    public EquipmentItem GetCharacterEquipItem(int charSeq, EquipmentParts parts)
    {
        EquipmentItem item;
        return GetCharacterEquipItems(charSeq).TryGetValue(parts, out item) ? item : null;
    }

    public EquipmentItem GetEquipParts(int charSeq, EquipmentParts parts)
    {
        return GetCharacterEquipItem(charSeq, parts);
    }

    /// <summary>
    /// Bag equipment (not worn) of the hero whose grade is checked in grades (index = grade - 1).
    /// </summary>
    public List<ItemBase> GetUnEquipListByGrade(bool[] grades)
    {
        List<ItemBase> list = GetItemList(InventoryCategory.Equip, HeroSeq);
        return list.FindAll(i =>
        {
            int grade = i._ItemTableInfo.GradeInt;
            return grade >= 1 && grade <= grades.Length && grades[grade - 1];
        });
    }

    /// <summary>
    /// Sum of the rank bonus of the worn items whose status is the buff.
    /// </summary>
    public float GetEquipedItemRankOptionValue(int charSeq, BuffCode buffCode)
    {
        float value = 0f;
        foreach (EquipmentItem equip in GetCharacterEquipItems(charSeq).Values)
        {
            if (equip._ItemTableInfo.StatusCode != buffCode)
                continue;
            ItemRank rank = equip._ItemTableInfo.GetRank;
            if (rank != null)
                value += buffCode == BuffCode.NormalDef ? rank.BuffValueDef : rank.BuffValueAtk;
        }
        return value;
    }

    public List<EquipmentItem> GetEquipedItemByStatusOption(int charSeq, BuffCode buffCode)
    {
        List<EquipmentItem> list = new List<EquipmentItem>();
        foreach (EquipmentItem equip in GetCharacterEquipItems(charSeq).Values)
        {
            if (equip._ItemTableInfo.StatusCode == buffCode)
                list.Add(equip);
        }
        return list;
    }
    #endregion

    #region create and parse
    /// <summary>
    /// Makes an item from its server record: item_idx, item_seq, item_serial, item_code,
    /// item_amount, and for equipment item_exp, item_level, item_enchant_code, item_option1-3,
    /// option_change_count and item_wearing.
    /// </summary>
    public ItemBase CreateItem(Dictionary<string, object> dict)
    {
        int code = GameUtil.GetInt(dict, "item_code");
        int idx = GameUtil.GetInt(dict, "item_idx");
        int seq = GameUtil.GetInt(dict, "item_seq");
        string serial = dict.ContainsKey("item_serial") ? Convert.ToString(dict["item_serial"]) : idx.ToString();
        int amount = dict.ContainsKey("item_amount") ? GameUtil.GetInt(dict, "item_amount") : 1;

        ItemTableInfo info = new ItemTableInfo(code);
        if (info.IsEquipmentItem)
        {
            int[] options = new int[] { GameUtil.GetInt(dict, "item_option1"), GameUtil.GetInt(dict, "item_option2"), GameUtil.GetInt(dict, "item_option3") };
            return new EquipmentItem(idx, seq, serial, code, amount, GameUtil.GetInt(dict, "item_exp"), GameUtil.GetInt(dict, "item_level"),
                GameUtil.GetInt(dict, "item_enchant_code"), options, GameUtil.GetInt(dict, "option_change_count"), GameUtil.GetInt(dict, "item_wearing"));
        }
        ItemBase item = new ItemBase(idx, seq, serial, code, amount);
        if (info.UseType != ConsumableType.NotUsed)
            item.SetCmdUseItem(new ConsumableItem());
        return item;
    }

    public ItemBase CreateItem(TempItemInfo info)
    {
        if (info._ItemTableInfo.IsEquipmentItem)
            return new EquipmentItem(info);
        return new ItemBase(info._ItemIdx, info._ItemSequence, info._ItemSerialCode, info._ItemCode, info._Amount);
    }

    public ItemBase CreateAndAddItem(int charSeq, Dictionary<string, object> dict, InventoryCategory category)
    {
        return AddItem(charSeq, CreateItem(dict), category);
    }

    /// <summary>
    /// Adds an item from a reply's record (sequence, code, amount, ...) to the character's bag; a
    /// record without a sequence or code gives null.
    /// </summary>
    public ItemBase CreateAndAddItem(int charSeq, ArrayList record)
    {
        if (record == null || record.Count < 2)
            return null;
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict["item_seq"] = record[0];
        dict["item_code"] = record[1];
        dict["item_amount"] = record.Count > 2 ? record[2] : 1;
        ItemBase item = CreateItem(dict);
        if (item._ItemSequence <= 0 || item._ItemCode <= 0)
            return null;
        return AddItem(charSeq, item, CategoryOf(item));
    }

    public ItemBase CreateAndAddTempItem(int charSeq, InventoryCategory category, int itemCode, int amount)
    {
        return AddItem(charSeq, CreateItem(new TempItemInfo(itemCode, amount)), category);
    }

    private static InventoryCategory CategoryOf(ItemBase item)
    {
        EquipmentItem equip = item as EquipmentItem;
        if (equip != null && equip._ofWearing > 0)
            return InventoryCategory.CharacterEquip;
        return InventoryInfo.GetTypeByIndex(item._ItemCode);
    }

    private List<ItemBase> AddRecords(int charSeq, object records, bool replaceAmount)
    {
        List<ItemBase> added = new List<ItemBase>();
        ArrayList list = records as ArrayList;
        if (list == null)
            return added;
        Inventory inventory = GetInventory(charSeq);
        for (int i = 0; i < list.Count; i++)
        {
            Dictionary<string, object> dict = list[i] as Dictionary<string, object>;
            if (dict == null)
                continue;
            ItemBase item = CreateItem(dict);
            if (replaceAmount)
            {
                inventory.Remove(item._ItemSerialCode);
                if (item._Amount <= 0)
                    continue;
            }
            added.Add(inventory.Add(item, CategoryOf(item)));
        }
        return added;
    }

    /// <summary>
    /// The hero's whole item list ("items", worn ones flagged item_wearing) replaces what was held.
    /// </summary>
    public void ParseItemData(Dictionary<string, object> data)
    {
        if (!data.ContainsKey("items"))
            return;
        GetInventory(HeroSeq).Clear();
        AddRecords(HeroSeq, data["items"], false);
    }

    /// <summary>
    /// Changed items ("items": a record replaces the one with its serial, an amount of 0 removes
    /// it) and removed ones ("item_remove": serials).
    /// </summary>
    public void ParseUpdateItemData(Dictionary<string, object> data)
    {
        ParseChangeItemDatas(data);
    }

    public List<ItemBase> ParseChangeItemDatas(Dictionary<string, object> data)
    {
        List<ItemBase> changed = new List<ItemBase>();
        if (data.ContainsKey("item_remove"))
        {
            ArrayList serials = data["item_remove"] as ArrayList;
            if (serials != null)
            {
                for (int i = 0; i < serials.Count; i++)
                    DelItem(HeroSeq, Convert.ToString(serials[i]));
            }
        }
        if (data.ContainsKey("items"))
            changed = AddRecords(HeroSeq, data["items"], true);
        return changed;
    }

    public TempItemInfo GetTempItemInfo(string serial, int itemCode, int amount, bool isEquip)
    {
        TempItemInfo info = new TempItemInfo(itemCode, amount);
        info._ItemSerialCode = serial;
        if (isEquip)
            info._Parts = info._ItemTableInfo.EquipParts;
        return info;
    }

    /// <summary>
    /// A temp item of the code; a stackable one the hero holds keeps that stack's serial, so a
    /// request adds to it.
    /// </summary>
    public TempItemInfo GetTempItemInfo_SerchInven(int itemCode, int amount, bool isEquip = false)
    {
        ItemBase owned = FindItem(HeroSeq, itemCode);
        string serial = (owned != null && owned._ItemTableInfo.IsAccumulateItem) ? owned._ItemSerialCode : string.Empty;
        return GetTempItemInfo(serial, itemCode, amount, isEquip);
    }

    /// <summary>
    /// A temp item of a code between minCode and maxCode.
    /// </summary>
    public TempItemInfo GetRandomItemInfo(string serial, int minCode, int maxCode, int amount, bool isEquip)
    {
        int code = UnityEngine.Random.Range(minCode, maxCode + 1);
        return GetTempItemInfo(serial, code, amount, isEquip);
    }
    #endregion

    #region slots
    /// <summary>
    /// True when the hero's bag page of the item lacks room for it (the take or reward stops): a
    /// stackable item already held always fits.
    /// </summary>
    public bool CheckExpendInven(int itemCode)
    {
        if (new ItemTableInfo(itemCode).IsAccumulateItem && FindItem(HeroSeq, itemCode) != null)
            return false;
        return !IsRemainSlot(InventoryInfo.GetTypeByIndex(itemCode));
    }

    public bool CheckExpendInvenAndFullAmount(int itemCode, int amount)
    {
        return CheckExpendInven(itemCode);
    }

    public bool IsRemainSlot(InventoryCategory category)
    {
        CharacterInventory inventory = GetInventory<CharacterInventory>(HeroSeq);
        return inventory == null || inventory.GetRemainItemSlotCount(category) > 0;
    }

    public bool IsRemainSlot(int category)
    {
        return IsRemainSlot((InventoryCategory)category);
    }

    /// <summary>
    /// True when the hero's equipment bag lacks room for count more items: the buy or take stops.
    /// </summary>
    public bool CheckEquipInvenAmount(int count)
    {
        CharacterInventory inventory = GetInventory<CharacterInventory>(HeroSeq);
        return inventory != null && inventory.GetRemainItemSlotCount(InventoryCategory.Equip) < count;
    }

    /// <summary>
    /// Tells whether every bag page of the hero has room before a stage; a full one shows the
    /// warning popup and answers false.
    /// </summary>
    public void InvenCheckBeforeStage(Action<bool> afterEvent)
    {
        for (InventoryCategory category = InventoryCategory.Equip; category <= InventoryCategory.Consumable; category++)
        {
            if (!IsRemainSlot(category))
            {
                UISystemFadeOutPopUp.Warning(920848101);
                if (afterEvent != null)
                    afterEvent(false);
                return;
            }
        }
        if (afterEvent != null)
            afterEvent(true);
    }
    #endregion

    #region new items
    /// <summary>
    /// Remembers the serials the hero holds now, so that later items count as new.
    /// </summary>
    public void CaptureMyInventoryItem()
    {
        _capturedSerials = GetInventory(HeroSeq).GetItemList().ConvertAll(i => i._ItemSerialCode);
        _newItemSeqList.Clear();
    }

    public void AddNewItemSeqList(List<int> seqs)
    {
        for (int i = 0; i < seqs.Count; i++)
        {
            if (!_newItemSeqList.Contains(seqs[i]))
                _newItemSeqList.Add(seqs[i]);
        }
    }

    public List<int> GetNewItemSeq()
    {
        return _newItemSeqList;
    }

    public bool IsGetNewItem()
    {
        return _newItemSeqList.Count > 0;
    }
    #endregion

    #region options
    public int GetActiveOptionCode()
    {
        foreach (EquipmentItem equip in GetCharacterEquipItems(HeroSeq).Values)
        {
            List<int> codes = equip._ItemTableInfo.ActivePieceOptionCodes;
            if (codes.Count > 0)
                return codes[0];
        }
        return 0;
    }

    public List<PassiveOptionInfo> GetPassiveOptionInfo(EquipmentItem equip)
    {
        return new List<PassiveOptionInfo>();
    }

    public List<ActiveOptionInfo> GetActiveOptionInfo(EquipmentItem equip)
    {
        return new List<ActiveOptionInfo>();
    }

    public void SetupOption()
    {
    }

    /// <summary>
    /// Items whose option change the server has not confirmed yet.
    /// </summary>
    public bool IsExistUnsafetyItem()
    {
        return false;
    }

    public void RequestChangeOption_UnsafetyItems()
    {
    }
    #endregion

    #region codes
    /// <summary>
    /// Evolution chain of the code: the code and each code it evolves into, when withSelf.
    /// </summary>
    public List<int> GetEvolutionCodeList(int itemCode, bool withSelf)
    {
        List<int> codes = new List<int>();
        if (withSelf)
            codes.Add(itemCode);
        int next = new ItemTableInfo(itemCode).EvolutionItemCode;
        while (next > 0 && !codes.Contains(next))
        {
            codes.Add(next);
            next = new ItemTableInfo(next).EvolutionItemCode;
        }
        return codes;
    }

    public int GetNextRankCode(int itemCode)
    {
        int next = new ItemTableInfo(itemCode).EvolutionItemCode;
        return next > 0 ? next : itemCode;
    }

    public List<int> GetEnableExtractCodeList()
    {
        List<int> codes = new List<int>();
        foreach (ItemBase item in GetItemList(InventoryCategory.Equip, HeroSeq))
        {
            if (item._ItemTableInfo.GetItem > 0 && !codes.Contains(item._ItemCode))
                codes.Add(item._ItemCode);
        }
        return codes;
    }

    public List<int> GetEnableAwakenEquipCodeList()
    {
        return new List<int>();
    }

    public bool IsConvertItem(ArrayList items)
    {
        return false;
    }
    #endregion

    #region vip and boxes
    public List<TempItemInfo> GetVipRewardItems(int boxCode)
    {
        List<TempItemInfo> items = new List<TempItemInfo>();
        OBTARIX.DataTable table = SingletonGameObjectBase<OBTARIX.DataTable>.Instance;
        for (int i = 1; i <= 4; i++)
        {
            if (!table.HasData(boxCode, "item" + i))
                break;
            int code = Convert.ToInt32(table.GetData(boxCode, "item" + i));
            if (code > 0)
                items.Add(new TempItemInfo(code, Convert.ToInt32(table.GetData(boxCode, "item" + i + "_count"))));
        }
        return items;
    }

    public bool IsExistVipReward(int boxCode)
    {
        return boxCode > 0 && GetVipRewardItems(boxCode).Count > 0;
    }

    /// <summary>
    /// 1 when the box fits the bag; else 3, 4 or 5 for the equipment, material or consumable page
    /// that has no room (UIVipSlotBase's cases).
    /// </summary>
    public int CheckVipRewardAcceptable(int boxCode)
    {
        List<TempItemInfo> items = GetVipRewardItems(boxCode);
        for (int i = 0; i < items.Count; i++)
        {
            if (CheckExpendInven(items[i]._ItemCode))
            {
                InventoryCategory category = InventoryInfo.GetTypeByIndex(items[i]._ItemCode);
                return category == InventoryCategory.Equip ? 3 : (category == InventoryCategory.Consumable ? 5 : 4);
            }
        }
        return 1;
    }

    public TempItemInfo[] GetRandomBoxItems(int tableCode, int count, int price)
    {
        TempItemInfo[] items = new TempItemInfo[count];
        List<int> codes = SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetCodes(tableCode);
        for (int i = 0; i < count; i++)
        {
            int code = codes.Count > 0 ? codes[UnityEngine.Random.Range(0, codes.Count)] : tableCode;
            items[i] = new TempItemInfo(code, 1);
        }
        return items;
    }

    public void BuyCashItem(int itemCode, int count, int gold, int gem, int heroCoin, bool isWear, Action<bool> afterEvent)
    {
        TempItemInfo[] items = new TempItemInfo[] { new TempItemInfo(itemCode, count) };
        ProtocolManager.Instance.itemProtocol.RequestBuyItems(items, gem, gold, heroCoin, 0, ItemProtocol.BuyType.Normal, 0, 0, afterEvent);
    }
    #endregion

    /// <summary>
    /// Drinks the potion of the quick slot index; false when the hero has none.
    /// </summary>
    public bool UsePotion(int index)
    {
        List<ItemBase> potions = GetItemList(InventoryCategory.Consumable, HeroSeq);
        if (index < 0 || index >= potions.Count || potions[index]._Amount <= 0)
            return false;
        ProtocolManager.Instance.itemProtocol.RequestUseItem(potions[index]._ItemIdx, potions[index]._ItemCode, 1);
        return true;
    }

    #region controllers
    public void ReleaseEquipCraftController()
    {
        _EquipCraftController = new EquipCraftController();
    }

    public void ReleaseDecomposeEquipController()
    {
        _DecomposeEquipController = new DecomposeEquipController();
    }

    public void ReleaseEquipExtractController()
    {
        _EquipExtractController = new EquipExtractController();
    }
    #endregion
}
