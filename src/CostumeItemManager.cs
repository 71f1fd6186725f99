/*
 * Tracks the local hero's costume items, their per-part visibility flags and the costume code
 * arrays of remote characters. The hero's weapon, head and body slots are three-element arrays
 * indexed by HeroCostumePartsType. SetInformItem and SetEquipItem write each server item into both
 * the current and the original slot. The cheat methods write only the current slot, so
 * EquipRestore can copy the originals back and push them to the hero's parts controller. Remote
 * entries are keyed by character sequence, with statues stored under the negated sequence, and are
 * replaced whole because RemoteCostume is a struct.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Constants;

public class CostumeItemManager : SingletonBase<CostumeItemManager>
{
    /// <summary>
    /// Value type held in _remoteCostumes, so every change to an entry builds a new struct and
    /// stores it again under the same key.
    /// </summary>
    private struct RemoteCostume
    {
        public int[] _EquipedCostumes;
        public int[] _VisibleCostumes;
        /// <summary>
        /// Carried over by AddRemoteCostume when an entry is replaced, and checked by
        /// RemoveRemoteCostume, which keeps the entry while this is true.
        /// </summary>
        public bool _IsDontDestroy;

        public RemoteCostume(int[] equipedCostumes, int[] visibleCostumes, bool isDontDestroy)
        {
            _EquipedCostumes = equipedCostumes;
            _VisibleCostumes = visibleCostumes;
            _IsDontDestroy = isDontDestroy;
        }
    } // end struct

    // 원격 캐릭터의 코스튬을 Remote Char Seq 와 함께 보관하는 곳
    private Dictionary<int, RemoteCostume> _remoteCostumes = new Dictionary<int, RemoteCostume>();

    // 각 파츠별 장착 가능한 아이템만 모아 놓을 List
    private List<CostumeItemBase> _weaponList = new List<CostumeItemBase>();
    /// <summary>
    /// Returns the live list, so callers see later AddItemInList and AllListSort changes and can
    /// change its contents.
    /// </summary>
    public List<CostumeItemBase> WeaponList
    {
        get { return this._weaponList; }
    }
    private List<CostumeItemBase> _headList = new List<CostumeItemBase>();
    public List<CostumeItemBase> HeadList
    {
        get { return this._headList; }
    }
    private List<CostumeItemBase> _armorList = new List<CostumeItemBase>();
    public List<CostumeItemBase> ArmorList
    {
        get { return this._armorList; }
    }

    // 각 파츠별 visible 하단 선택 여부 - 1 , 0 / 무기 머리 갑옷
    private int[] _equipVisible = new int[3];

    // 현재 장착중인 코스튬 아이템 리스트
    private CostumeItemBase[] _oriEquipList = new CostumeItemBase[3];
    // 현태 장착중인 코스튬 아이템 리스트 (3칸)
    private CostumeItemBase[] _costumeEquipList = new CostumeItemBase[3];

    // 장착 요청한 파츠별 아이템 코드
    public Dictionary<EquipmentParts, int> _requestEquipList = new Dictionary<EquipmentParts, int>();

    /// <summary>
    /// Reads the current slot, which may hold a cheat-attached item that differs from the original
    /// slot; null means nothing is equipped in that part.
    /// </summary>
    public CostumeItemBase GetEquipItem(Constants.HeroCostumePartsType type)
    {
        return _costumeEquipList[(int)type];
    }

    /// <summary>
    /// Returns the internal array itself, not a copy, so writes through it change the equipped
    /// state directly.
    /// </summary>
    public CostumeItemBase[] GetAllEquipItem()
    {
        return _costumeEquipList;
    }

    /// <summary>
    /// Original slot, written only by SetInformItem, SetEquipItem and AllListClear; EquipRestore
    /// copies it back into the current slot.
    /// </summary>
    public CostumeItemBase GetOriEquipItem(Constants.HeroCostumePartsType type)
    {
        return _oriEquipList[(int)type];
    }

    public CostumeItemBase[] GetAllOriEquipItem()
    {
        return _oriEquipList;
    }

    /// <summary>
    /// 파츠별 코스튬 표시 여부 설정
    /// </summary>
    /// <param name="part"></param>
    /// <param name="isOn"></param>
    public void SetEquipVisible(Constants.EquipmentParts part, int isOn)
    {
        // Each part maps to its own slot only when the stored value differs from isOn; an
        // unchanged value for a valid part reaches the else branch and writes the part error log
        // line.
        if (part == Constants.EquipmentParts.Armor && _equipVisible[(int)Constants.HeroCostumePartsType.Body] != isOn)
        {
            _equipVisible[(int)Constants.HeroCostumePartsType.Body] = isOn;
        }
        else if (part == Constants.EquipmentParts.Helmet && _equipVisible[(int)Constants.HeroCostumePartsType.Head] != isOn)
        {
            _equipVisible[(int)Constants.HeroCostumePartsType.Head] = isOn;
        }
        else if (part == Constants.EquipmentParts.Weapon && _equipVisible[(int)Constants.HeroCostumePartsType.Weapon] != isOn)
        {
            _equipVisible[(int)Constants.HeroCostumePartsType.Weapon] = isOn;
        }
        else
        {
            GameUtil.LogInDebugMode("SetEquipVisible - partError!");
        }
    }

    /// <summary>
    /// Expects the order weapon, head, body; for example {1, 0, 1} shows the weapon, hides the head
    /// and shows the body.
    /// </summary>
    public void SetEquipVisible(int[] list)
    {
        // Any array whose length is not three is ignored, leaving the current flags untouched.
        if (list.Length != this._equipVisible.Length )
            return;

        _equipVisible[(int)Constants.HeroCostumePartsType.Weapon] = list[0];
        _equipVisible[(int)Constants.HeroCostumePartsType.Head] = list[1];
        _equipVisible[(int)Constants.HeroCostumePartsType.Body] = list[2];
    }

    /// <summary>
    /// Maps EquipmentParts to the visibility slot; Convert.ToInt32 on an int returns the same
    /// value.
    /// </summary>
    public int GetEquipVisible(Constants.EquipmentParts part)
    {
         if (part == Constants.EquipmentParts.Armor)
        {
           return Convert.ToInt32(_equipVisible[(int)Constants.HeroCostumePartsType.Body] );
        }
        else if (part == Constants.EquipmentParts.Helmet)
        {
            return Convert.ToInt32(_equipVisible[(int)Constants.HeroCostumePartsType.Head]);
        }
        else if (part == Constants.EquipmentParts.Weapon)
        {
            return Convert.ToInt32(_equipVisible[(int)Constants.HeroCostumePartsType.Weapon]);
        }

        GameUtil.LogInDebugMode("GetEquipVisible - partError!");
        // Parts other than Armor, Helmet and Weapon, such as SubWeapon or Unequip, give -1 after
        // the debug log.
        return -1;
    }

    /// <summary>
    /// Builds a new array so that callers cannot change the stored flags through the result.
    /// </summary>
    public int[] GetEquipVisible()
    {
        int[] getCotumsList = new int[3];
        //  ,무기 머리 갑옷 순서
        for (int i = 0; i < this._equipVisible.Length; ++i)
        {
            getCotumsList[i] = _equipVisible[i];
        }
        return getCotumsList;
    }

    /// <summary>
    /// 장착중인 아이템의 코드를 리턴한다.
    /// </summary>
    /// <returns></returns>
    public List<int> GetEquipedItemCodes()
    {
        if(_costumeEquipList == null)
        {
            Debug.LogError("_costumeEquipList is null");
            return new List<int>();
        }

        // Always yields three codes in slot order, with 0 for an empty slot; for example, a weapon
        // and body only give {code, 0, code} if those slots sit at indexes 0 and 2.
        List<int> equipedCostumeCodes = new List<int>();
        for(int i = 0; i < _costumeEquipList.Length; ++ i)
        {
            if( _costumeEquipList[i] == null )
            {
                equipedCostumeCodes.Add(0);
            }
            else
            {
                equipedCostumeCodes.Add(_costumeEquipList[i]._ItemCode);
            }
        }

        return equipedCostumeCodes;
    }

    /// <summary>
    /// 현재 장착중인 코스튬 아아템의 prefabName을 iEquipParts key로 dictionary를 리턴한다.
    /// </summary>
    /// <returns></returns>
    public Dictionary<EquipmentParts, int> GetAllEquipItemDic()
    {
        // A new dictionary is built on each call, so the Add calls below cannot meet duplicate
        // keys; slots with no item or with a prefab value of zero or less are left out.
        Dictionary<EquipmentParts, int> itemPrefabName = new Dictionary<EquipmentParts, int>();
        // The weapon slot can add two entries, Weapon from PrefabName and SubWeapon from
        // PrefabName2, each only when positive.
        if (_costumeEquipList[0] != null)
        {
            if (_costumeEquipList[0].PrefabName > 0)
            {
                itemPrefabName.Add(EquipmentParts.Weapon, _costumeEquipList[0].PrefabName);
            }
            if (_costumeEquipList[0].PrefabName2 > 0)
            {
                itemPrefabName.Add(EquipmentParts.SubWeapon, _costumeEquipList[0].PrefabName2);
            }
        }
        if (_costumeEquipList[1] != null && _costumeEquipList[1].PrefabName > 0)
        {
            itemPrefabName.Add(EquipmentParts.Helmet, _costumeEquipList[1].PrefabName);
        }
        if (_costumeEquipList[2] != null && _costumeEquipList[2].PrefabName > 0)
        {
            itemPrefabName.Add(EquipmentParts.Armor, _costumeEquipList[2].PrefabName);
        }
        return itemPrefabName;
    }

    // character information에서 받아온 장착 아이템 정보를 업데이트한다
    public void SetInformItem(ArrayList itemInfo)
    {
        // Reads the server row positionally: index 0 is the character sequence, 2 the item code, 3
        // the part and 6 the remaining time; other indexes are not read here.
        int charSeq = Convert.ToInt32(itemInfo[0]);
        int itemCode = Convert.ToInt32(itemInfo[2]);
        EquipmentParts type = (EquipmentParts)Convert.ToInt32(itemInfo[3]);
        int remain_time = Convert.ToInt32(itemInfo[6]);

        CostumeItemBase item = new CostumeItemBase(charSeq, itemCode, false);
        item.SetRemainTime(remain_time);

        // The same item object goes into both the current and original slot, so a later
        // EquipRestore keeps it.
        if (type == EquipmentParts.Armor)
        {
            _costumeEquipList[(int)HeroCostumePartsType.Body] = item;
            _oriEquipList[(int)HeroCostumePartsType.Body] = item;
        }
        else if (type == EquipmentParts.Helmet)
        {
            _costumeEquipList[(int)HeroCostumePartsType.Head] = item;
            _oriEquipList[(int)HeroCostumePartsType.Head] = item;
        }
        else if (type == EquipmentParts.Weapon)
        {
            _costumeEquipList[(int)HeroCostumePartsType.Weapon] = item;
            _oriEquipList[(int)HeroCostumePartsType.Weapon] = item;
        }
        else if (type == EquipmentParts.Unequip)
        {

        }
        else
        {
            GameUtil.LogInDebugMode("SetEquipItem - partError!");
        }
        // Runs for every part, including Unequip and unknown parts; the owned list is chosen from
        // the item table's part, not from the type sent by the server.
        AddItem_InHaveList_ByPart(item);
    }

    // update에서 받은 장착 아이템 정보를 업데이트한다.
    // 원격 캐릭터는 asset to char seq의 표를 참조해서 원격 코스튬 정보를 업데이트한다
    public void SetEquipItem(ArrayList itemInfo)
    {
        // Same row layout as SetInformItem, but a slot is written only when _requestEquipList
        // holds this exact code for the part; nothing is added to the owned lists.
        int charSeq = Convert.ToInt32(itemInfo[0]);
        int itemCode = Convert.ToInt32(itemInfo[2]);
        EquipmentParts type = (EquipmentParts)Convert.ToInt32(itemInfo[3]);
        int remain_time = Convert.ToInt32(itemInfo[6]);


        CostumeItemBase item = new CostumeItemBase(charSeq, itemCode, false);
        item.SetRemainTime(remain_time);

        // Unrequested or mismatched codes fall through to the error log; for example, a requested
        // Armor code of 100 and a received 101 leaves the slots unchanged.
        if (type == EquipmentParts.Armor
            && SingletonBase<CostumeItemManager>.Instance._requestEquipList.ContainsKey(EquipmentParts.Armor)
            && SingletonBase<CostumeItemManager>.Instance._requestEquipList[EquipmentParts.Armor] == itemCode)
        {
            _costumeEquipList[(int)HeroCostumePartsType.Body] = item;
            _oriEquipList[(int)HeroCostumePartsType.Body] = item;
        }
        else if (type == EquipmentParts.Helmet
            && SingletonBase<CostumeItemManager>.Instance._requestEquipList.ContainsKey(EquipmentParts.Helmet)
            && SingletonBase<CostumeItemManager>.Instance._requestEquipList[EquipmentParts.Helmet] == itemCode)
        {
            _costumeEquipList[(int)HeroCostumePartsType.Head] = item;
            _oriEquipList[(int)HeroCostumePartsType.Head] = item;
        }
        else if (type == EquipmentParts.Weapon
            && SingletonBase<CostumeItemManager>.Instance._requestEquipList.ContainsKey(EquipmentParts.Weapon)
            && SingletonBase<CostumeItemManager>.Instance._requestEquipList[EquipmentParts.Weapon] == itemCode)
        {
            _costumeEquipList[(int)HeroCostumePartsType.Weapon] = item;
            _oriEquipList[(int)HeroCostumePartsType.Weapon] = item;
        }
        else if (type == EquipmentParts.Unequip
            && SingletonBase<CostumeItemManager>.Instance._requestEquipList.ContainsKey(EquipmentParts.Unequip)
            && SingletonBase<CostumeItemManager>.Instance._requestEquipList[EquipmentParts.Unequip] == itemCode)
        {
            // For Unequip, the item table's part for the received code decides which slot pair is
            // cleared; other parts clear nothing.
            EquipmentParts equipType = ItemTableInfo.GetItemInfo(item._ItemCode).EquipParts;
            if (equipType == EquipmentParts.Armor)
            {
                _costumeEquipList[(int)HeroCostumePartsType.Body] = null;
                _oriEquipList[(int)HeroCostumePartsType.Body] = null;
            }
            else if (equipType == EquipmentParts.Helmet)
            {
                _costumeEquipList[(int)HeroCostumePartsType.Head] = null;
                _oriEquipList[(int)HeroCostumePartsType.Head] = null;
            }
            else if (equipType == EquipmentParts.Weapon)
            {
                _costumeEquipList[(int)HeroCostumePartsType.Weapon] = null;
                _oriEquipList[(int)HeroCostumePartsType.Weapon] = null;
            }
        }
        else
        {
            GameUtil.LogInDebugMode("SetEquipItem - partError!");
        }
    }

    // Part에 따라 리스트에 추가한다.
    protected void AddItem_InHaveList_ByPart(CostumeItemBase item)
    {
        // Uses the item table's part, so the item lands in the weapon, head or armor list whatever
        // part the caller reported.
        EquipmentParts part = ItemTableInfo.GetItemInfo(item._ItemCode).EquipParts;

        if (part == EquipmentParts.Weapon)
        {
            AddItemInList(ref item, ref _weaponList);
        }
        else if (part == EquipmentParts.Helmet)
        {
            AddItemInList(ref item, ref _headList);
        }
        else if (part == EquipmentParts.Armor)
        {
            AddItemInList(ref item, ref _armorList);
        }
        else
        {
            GameUtil.LogInDebugMode("CostumeItemBase Part Error");
        }
    }

    // 리스트 초기화
    public void AllListClear()
    {
        // Empties the owned lists and both slot arrays; visibility is then reset so every part
        // starts shown.
        _weaponList.Clear();
        _headList.Clear();
        _armorList.Clear();
        // visible
        for (int i = 0; i < _costumeEquipList.Length; ++i)
        {
            _costumeEquipList[i] = null;
            _oriEquipList[i] = null;
        }

        for(int i = 0;i < _equipVisible.Length;i ++)
        {
            // 1 marks a part as visible, matching the 1/0 flags used by SetEquipVisible.
            _equipVisible[i] = 1;
        }
    }

    // 리스트 정렬
    public void AllListSort()
    {
        // Called separately from adding, because AddItemInList appends at the end or replaces in
        // place.
        _weaponList.Sort(new CostumeItemSort());
        _headList.Sort(new CostumeItemSort());
        _armorList.Sort(new CostumeItemSort());
    }
    /// <summary>
    /// Orders items by item code, highest first.
    /// </summary>
    private class CostumeItemSort : IComparer<CostumeItemBase>
    {
        public int Compare(CostumeItemBase x, CostumeItemBase y)
        {
            // Negating CompareTo reverses the order; codes 5, 9, 7 sort to 9, 7, 5.
            return (-x._ItemCode.CompareTo(y._ItemCode));
        }
    }

    // 리스트에 추가
    protected bool AddItemInList(ref CostumeItemBase item, ref List<CostumeItemBase> list)
    {
        // Returns true when an item with the same code already exists; that entry is replaced by
        // the new object at the same position. Otherwise the item is appended and false is
        // returned.
        for (int i = 0; i < list.Count; ++i)
        {
            if (list[i]._ItemCode == item._ItemCode)
            {
                list[i] = item;
                return true;
            }
        }

        list.Add(item);
        return false;
    }

    // 장착하고 있었던 아이템으로 복원
    public void EquipRestore()
    {
        // Undoes any cheat changes to the current slots by copying the originals back, which may
        // be null.
        _costumeEquipList[(int)HeroCostumePartsType.Weapon] = _oriEquipList[(int)HeroCostumePartsType.Weapon];
        _costumeEquipList[(int)HeroCostumePartsType.Head] = _oriEquipList[(int)HeroCostumePartsType.Head];
        _costumeEquipList[(int)HeroCostumePartsType.Body] = _oriEquipList[(int)HeroCostumePartsType.Body];

        // A separate array is handed to SetOptionCostume, while SetCostumeList receives the live
        // _costumeEquipList.
        CostumeItemBase[] costumeItemBase = new CostumeItemBase[3] ;
        for(int i = 0;i<  costumeItemBase.Length;++i)
        {
            costumeItemBase[i] = _costumeEquipList[i];
        }

        // The costume list, the visibility flags and the option costumes are all set before
        // SetMeshObject is called last.
        CharacterManager.Instance._Hero._ActorRoot._PartsController.SetCostumeList(_costumeEquipList);
        CharacterManager.Instance._Hero._ActorRoot._PartsController.SetCostumeVisibleList( _equipVisible);
        CharacterManager.Instance._Hero._ActorRoot._costumeEquipController.SetOptionCostume(costumeItemBase);
        CharacterManager.Instance._Hero._ActorRoot._PartsController.SetMeshObject();
    }

    public void Buy()
    {
    }

    /// <summary>
    /// 치트로 코스튬을 설정한다.
    /// </summary>
    /// <param name="list"></param>
    public void CheatAttachItemList(CostumeEquipInfo[] list )
    {
        // Changes only the current slots, so EquipRestore can undo them; entries with a code of
        // zero or less are skipped.
        for( int i = 0; i < list.Length; ++ i )
        {
            if (list[i]._code <= 0)
                continue;

            CostumeItemBase item = new CostumeItemBase(0, list[i]._code, true);

            // Entries whose _equip matches none of the three compared values create an item but
            // assign nothing.
            if (list[i]._equip == 120000001)
            {
                _costumeEquipList[(int) HeroCostumePartsType.Weapon]= item;
            }
            else if (list[i]._equip == 120000003)
            {
                _costumeEquipList[(int)HeroCostumePartsType.Head] = item;
            }
            else if (list[i]._equip == 120000004)
            {
                _costumeEquipList[(int)HeroCostumePartsType.Body] = item;
            }
        }
    }

    /// <summary>
    /// 치트로 코스튬을 설정한다.
    /// </summary>
    /// <param name="itemCode"></param>
    /// <param name="part"></param>
    public void CheatAttachItem(int itemCode, EquipmentParts part)
    {
        // Codes of zero or less are ignored; parts other than Weapon, Helmet and Armor are also
        // ignored, with no log, and the original slots stay as they were.
        if (itemCode <= 0)
            return;

        CostumeItemBase item = new CostumeItemBase(0, itemCode, true);

        if (part == EquipmentParts.Weapon)
        {
            _costumeEquipList[(int)HeroCostumePartsType.Weapon] = item;
        }
        else if (part == EquipmentParts.Helmet)
        {
            _costumeEquipList[(int)HeroCostumePartsType.Head] = item;
        }
        else if (part == EquipmentParts.Armor)
        {
            _costumeEquipList[(int)HeroCostumePartsType.Body] = item;
        }

    }

    /// <summary>
    /// 치트로 코스튬을 해제한다.
    /// </summary>
    /// <param name="part"></param>
    public void CheatDetachItem(EquipmentParts part)
    {
        // Clears only the current slot; EquipRestore brings the original item back.
        if (part == EquipmentParts.Armor)
        {
            _costumeEquipList[(int)HeroCostumePartsType.Body] = null;
        }
        else if (part == EquipmentParts.Helmet)
        {
            _costumeEquipList[(int)HeroCostumePartsType.Head] = null;
        }
        else if (part == EquipmentParts.Weapon)
        {
            _costumeEquipList[(int)HeroCostumePartsType.Weapon] = null;
        }
        else
        {
            GameUtil.LogInDebugMode("CheatDetachItem - partError!");
        }
    }

    /// <summary>
    /// 수호상에 코스튬 정보를 추가한다.
    /// </summary>
    /// <param name="charSeq"></param>
    /// <param name="receivedData"></param>
    public void AddStatueCostume(int charSeq, Dictionary<string, object> receivedData)
    {
        // Parses the received data into equipped and visible code arrays through
        // GameUtil.GetCostumeArray, as AddRemoteCostume does.
        int[] equipedCostumes = null; int[] visibleCostumes = null;
        GameUtil.GetCostumeArray(charSeq, receivedData, out equipedCostumes, out visibleCostumes);

        // Stored under the negated sequence so that a statue does not overwrite a remote character
        // with the same positive sequence; for example, sequence 42 is kept at key -42.
        AddRemoteCostume(-charSeq, equipedCostumes, visibleCostumes);
    }

    /// <summary>
    /// 원격 캐릭터의 코스튬 정보를 추가한다.
    /// </summary>
    /// <param name="charSeq"></param>
    /// <param name="receivedData"></param>
    public void AddRemoteCostume(int charSeq, Dictionary<string, object> receivedData)
    {
        int[] equipedCostumes = null; int[] visibleCostumes = null;
        GameUtil.GetCostumeArray(charSeq, receivedData, out equipedCostumes, out visibleCostumes);
        AddRemoteCostume(charSeq, equipedCostumes, visibleCostumes);
    }

    /// <summary>
    /// 원격 캐릭터의 코스튬 정보를 추가한다.
    /// </summary>
    /// <param name="charSeq"></param>
    /// <param name="equipedCostumes"></param>
    /// <param name="visibleCostumes"></param>
    public void AddRemoteCostume(int charSeq, int[] equipedCostumes, int[] visibleCostumes)
    {
        // Replacing an entry keeps its _IsDontDestroy flag; a new key starts with false.
        bool isDontDestroy = false;
        if( _remoteCostumes.ContainsKey(charSeq) )
        {
            isDontDestroy = _remoteCostumes[charSeq]._IsDontDestroy;
            _remoteCostumes.Remove( charSeq );
        }
        RemoteCostume  remoteCostume = new RemoteCostume(equipedCostumes, visibleCostumes, isDontDestroy) ;
        _remoteCostumes.Add(charSeq, remoteCostume);
    }

    /// <summary>
    /// 원격 캐릭터의 코스튬 정보를 가져온다.
    /// </summary>
    /// <param name="charSeq"></param>
    /// <param name="equipedCostumes"></param>
    /// <param name="visibleCostumes"></param>
    public void GetRemoteCostume(int charSeq , out int[] equipedCostumes, out int[] visibleCostumes)
    {
        // Returns the stored arrays themselves, so changes through the out arrays change the
        // stored entry.
        if(_remoteCostumes.ContainsKey(charSeq) )
        {
            equipedCostumes = _remoteCostumes[charSeq]._EquipedCostumes;
            visibleCostumes = _remoteCostumes[charSeq]._VisibleCostumes;
        }
        else
        {
            // An unknown sequence yields two new all-zero arrays of length three rather than null.
            equipedCostumes = new int[3];
            visibleCostumes = new int[3];
        }
    }


    /// <summary>
    /// 원격 캐릭터의 코스튬 정보를 제거한다.
    /// </summary>
    /// <param name="charSeq"></param>
    public void RemoveRemoteCostume(int charSeq)
    {
        // 착용 마법 상점에서는 remove하지 않는다.
        if (_remoteCostumes.ContainsKey(charSeq))
        {
            // Entries marked by SetDontDestroyRemoteCostume survive this call; only
            // ClearRemoteCostume drops them.
            if (!_remoteCostumes[charSeq]._IsDontDestroy)
            {
                _remoteCostumes.Remove(charSeq);
            }
        }
    }

    /// <summary>
    /// 원격 캐릭터의 코스튬 정보를 변경한다.
    /// </summary>
    /// <param name="charSeq"></param>
    /// <param name="equipedCostumes"></param>
    public void ChangeRemoteEquipedCostumes(int charSeq, int[] equipedCostumes)
    {
        // Does nothing for an unknown sequence; otherwise it rebuilds the struct, keeping the
        // visible codes and the flag.
        if (_remoteCostumes.ContainsKey(charSeq))
        {
            RemoteCostume originCostumes = _remoteCostumes[charSeq];
            _remoteCostumes.Remove(charSeq);
            _remoteCostumes.Add(charSeq, new RemoteCostume(equipedCostumes, originCostumes._VisibleCostumes, originCostumes._IsDontDestroy));
        }
    }

    /// <summary>
    /// 원격 캐릭터의 코스튬 정보를 변경한다.
    /// </summary>
    /// <param name="charSeq"></param>
    /// <param name="visibleCostumes"></param>
    public void ChangeRemoteVisibleCostumes(int charSeq, int[] visibleCostumes)
    {
        if (_remoteCostumes.ContainsKey(charSeq))
        {
            RemoteCostume originCostumes = _remoteCostumes[charSeq];
            _remoteCostumes.Remove(charSeq);
            _remoteCostumes.Add(charSeq, new RemoteCostume(originCostumes._EquipedCostumes, visibleCostumes, originCostumes._IsDontDestroy));
        }
    }

    /// <summary>
    /// 원격 캐릭터의 코스튬 정보를 변경한다.
    /// </summary>
    /// <param name="charSeq"></param>
    /// <param name="isSet"></param>
    public void SetDontDestroyRemoteCostume(int charSeq, bool isSet)
    {
        if (_remoteCostumes.ContainsKey(charSeq))
        {
            RemoteCostume originCostumes = _remoteCostumes[charSeq];
            _remoteCostumes.Remove(charSeq);
            _remoteCostumes.Add(charSeq, new RemoteCostume(originCostumes._EquipedCostumes, originCostumes._VisibleCostumes, isSet));
        }
    }

    /// <summary>
    /// 원격 캐릭터의 코스튬 정보를 비운다.
    /// </summary>
    public void ClearRemoteCostume()
    {
        // Drops every entry, including those marked with _IsDontDestroy.
        _remoteCostumes.Clear();
    }
}
