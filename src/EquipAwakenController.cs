/*
 * Drives equipment awakening. It checks whether an item in the hero's inventory may awaken and
 * finds the awakening recipe that consumes it. It then builds a preview of the resulting
 * equipment, verifies that the hero holds every required material and sends the awaken request.
 * SetTargetEquip fills the preview state for the UI, TryAwaken asks for confirmation and Awaken
 * builds the request. Each of them re-runs CheckAwaken and re-fetches the item by serial instead
 * of relying on earlier results. Recipes are parsed by EquipAwakenInfo from data-table rows and
 * matched by scanning every row, so each recipe lookup reparses the whole set.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class EquipAwakenController
{
    /// <summary>
    /// Cache of item codes allowed to awaken, filled lazily by EnableAwaken and kept for the
    /// lifetime of this controller instance.
    /// </summary>
    List<int> _awakeEnableCodeList;

    /// <summary>
    /// Preview state for the UI, set by SetTargetEquip and cleared by InitEquip.
    /// </summary>
    EquipmentItem _targetEquip = null;
    public EquipmentItem _TargetEquip { get { return _targetEquip; } }

    EquipmentItem _resultEquip = null;
    public EquipmentItem _ResultEquip { get { return _resultEquip; } }

    public EquipAwakenController()
    {

    }

    public void SetTargetEquip(string itemSerial)
    {
        if (CheckAwaken(itemSerial))
        {
            ItemBase itemBase = SingletonBase<ItemManager>.Instance.GetItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, itemSerial);
            if (itemBase == null) return;

            EquipmentItem targetEquip = itemBase as EquipmentItem;
            if (targetEquip == null) return;
            // _targetEquip must be assigned before GetResultEquip runs, because the preview
            // constructor reads _targetEquip._ItemSequence. If no result can be built, the target
            // stays set while the previous result and the UI are left unchanged.
            _targetEquip = targetEquip;

            EquipmentItem resultEquip = GetResultEquip(itemSerial);
            if (resultEquip == null) return;
            _resultEquip = resultEquip;

            UIEquipAwaken.CallSetTargetEquip(itemSerial);
        }
    }

    /// <summary>
    /// Builds a preview object rather than an inventory item: its sequence comes from the current
    /// target, its item code from the matched recipe's _EquipCode, and the other constructor values
    /// are fixed. Returns null when the serial does not resolve to equipment or no recipe consumes
    /// its code.
    /// </summary>
    public EquipmentItem GetResultEquip(string itemSerial)
    {
        ItemBase itemBase = SingletonBase<ItemManager>.Instance.GetItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, itemSerial);
        if (itemBase == null) return null;

        EquipmentItem awakenEquip = itemBase as EquipmentItem;
        if (awakenEquip == null) return null;

        EquipAwakenInfo eai = GetAwakeInfoFromEquipCode(awakenEquip._ItemCode);
        if (eai != null)
        {
            EquipmentItem resultEquip = new EquipmentItem(0, _targetEquip._ItemSequence, string.Empty, eai._EquipCode, 1, 0, 0, 0, null, 0, 0);
            if (resultEquip != null) return resultEquip;
        }

        return null;
    }

    /// <summary>
    /// True only when the serial resolves to an item of the hero and that item's code is in the
    /// awaken-enabled list.
    /// </summary>
    public bool CheckAwaken(string itemSerial)
    {
        ItemBase itemBase = SingletonBase<ItemManager>.Instance.GetItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, itemSerial);
        if (itemBase != null && EnableAwaken(itemBase._ItemCode))
            return true;

        return false;
    }

    public bool EnableAwaken(int itemCode)
    {
        // The list is refetched whenever the cache is null or empty, so an empty list from
        // ItemManager is requested again on every call.
        if (_awakeEnableCodeList == null || _awakeEnableCodeList.Count == 0)
            _awakeEnableCodeList = SingletonBase<ItemManager>.Instance.GetEnableAwakenEquipCodeList();

        if (_awakeEnableCodeList != null && _awakeEnableCodeList.Count > 0)
        {
            int awakeEnableCount = _awakeEnableCodeList.Count;
            for (int i = 0; i < awakeEnableCount; ++i)
            {
                if (itemCode == _awakeEnableCodeList[i])
                    return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Only shows popups. The confirm callback reaches Awaken through ItemManager's controller
    /// instance, and Awaken repeats every check because the inventory can change while the popup is
    /// open.
    /// </summary>
    public void TryAwaken(string itemSerial)
    {
        if (CheckAwaken(itemSerial))
        {
            ItemBase itemBase = SingletonBase<ItemManager>.Instance.GetItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, itemSerial);
            if (itemBase == null) return;

            EquipmentItem awakenEquip = itemBase as EquipmentItem;
            if (awakenEquip == null) return;

            if (CheckAmountFromAwakeInfo(awakenEquip._ItemCode, GetAwakeInfoFromEquipCode(awakenEquip._ItemCode)))
            {
                UISystemPopUp.Show(new SystemPopupInfo(920883002, () =>
                {
                    SingletonBase<ItemManager>.Instance._EquipAwakenController.Awaken(itemSerial);
                }), false);
            }
            else
                UISystemPopUp.Show(new SystemPopupInfo(920883001), false);
        }
    }

    public void Awaken(string itemSerial)
    {
        if (CheckAwaken(itemSerial))
        {
            ItemBase itemBase = SingletonBase<ItemManager>.Instance.GetItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, itemSerial);
            if (itemBase == null) return;

            EquipmentItem awakenEquip = itemBase as EquipmentItem;
            if (awakenEquip == null) return;

            if (CheckAmountFromAwakeInfo(awakenEquip._ItemCode, GetAwakeInfoFromEquipCode(awakenEquip._ItemCode)))
            {
                // When the recipe has no need entry with code 120820001, GetNeedAwakenStone
                // returns a zero code and zero amount, and the two checks below stop the request.
                NeedItemInfo neededItemInfo = GetNeedAwakenStone(itemSerial);
                if (!SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode(neededItemInfo._NeedItemCode)) return;
                if (neededItemInfo._NeedAmount <= 0) return;

                ItemBase conditionItem = SingletonBase<ItemManager>.Instance.FindItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, neededItemInfo._NeedItemCode);

                // The material request is a list of [item sequence, amount] pairs; here it holds a
                // single pair for that need entry.
                ArrayList matReqArr = new ArrayList();
                ArrayList matReqInfo = new ArrayList();
                matReqInfo.Add(conditionItem._ItemSequence);
                matReqInfo.Add(neededItemInfo._NeedAmount);
                matReqArr.Add(matReqInfo);

                EquipmentItem RealTimeItem = GetResultEquip(itemSerial);


                // The request reads these eight entries by position, so their order must not
                // change. RealTimeItem is the preview from GetResultEquip and supplies the result
                // code and amount.
                ArrayList itemInfo = new ArrayList();
                itemInfo.Add(itemSerial);               //itemInfo[0]
                itemInfo.Add(RealTimeItem._ItemCode);   //itemInfo[1]
                itemInfo.Add(1);
                itemInfo.Add(0);
                itemInfo.Add((int)awakenEquip._EquipedParts);
                itemInfo.Add(0);
                itemInfo.Add(RealTimeItem._Amount);
                itemInfo.Add(0);    // statMaxScale

                ProtocolManager.Instance.itemProtocol.RequestEquipAwaken(matReqArr, itemInfo);
            }
        }
    }

    /// <summary>
    /// Maps an equipment code to the recipe that consumes it. Every row returned for 750 is parsed,
    /// and for each valid need entry the evolution code list of the needed code is searched for
    /// equipCode. The first match wins, so if two rows accept the same code, the one earlier in
    /// GetCodes order is used. Codes that are not equipment return null without scanning.
    /// </summary>
    public EquipAwakenInfo GetAwakeInfoFromEquipCode(int equipCode)
    {
        ItemTableInfo iti = new ItemTableInfo(equipCode);
        if (iti == null || !iti.IsEquipmentItem) return null;

        List<int> awakenCodes = SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetCodes(750);
        if (awakenCodes != null && awakenCodes.Count > 0)
        {
            for (int i = 0, iCount = awakenCodes.Count; i < iCount; i++)
            {
                EquipAwakenInfo eai = new EquipAwakenInfo(awakenCodes[i]);
                if (eai != null && eai._IsValid && eai._NeedItems != null && eai._NeedItems.Length > 0)
                {
                    for (int j = 0, jCount = eai._NeedItems.Length; j < jCount; j++)
                    {
                        List<int> equipCodes = SingletonBase<ItemManager>.Instance.GetEvolutionCodeList(eai._NeedItems[j]._NeedItemCode, true);
                        if (equipCodes != null && equipCodes.Count > 0)
                        {
                            for (int k = 0, kCount = equipCodes.Count; k < kCount; k++)
                            {
                                if (equipCode == equipCodes[k])
                                    return eai;
                            }
                        }
                    }
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Every need entry must be met, otherwise the result is false; an invalid or empty recipe also
    /// gives false. An equipment entry counts only if the target code is among that entry's
    /// evolution codes, and its amount is then checked on the hero's item with targetEquipCode.
    /// Other entries are looked up by their own code. Example: an entry needing 3 of a material
    /// while the hero holds 2 returns false.
    /// </summary>
    public bool CheckAmountFromAwakeInfo(int targetEquipCode, EquipAwakenInfo awakenInfo)
    {
        if (awakenInfo != null && awakenInfo._IsValid && awakenInfo._NeedItems != null && awakenInfo._NeedItems.Length > 0)
        {
            for (int j = 0, jCount = awakenInfo._NeedItems.Length; j < jCount; j++)
            {
                ItemBase itemBase;

                ItemTableInfo iti = new ItemTableInfo(awakenInfo._NeedItems[j]._NeedItemCode);
                if (iti.IsEquipmentItem)
                {
                    List<int> equipCodes = SingletonBase<ItemManager>.Instance.GetEvolutionCodeList(awakenInfo._NeedItems[j]._NeedItemCode, true);
                    int equipCodeCount = equipCodes.Count;
                    bool hasEquipCode = false;
                    for (int k = 0; k < equipCodeCount; k++)
                    {
                        if (targetEquipCode == equipCodes[k])
                        {
                            hasEquipCode = true;
                            break;
                        }
                    }

                    if (hasEquipCode)
                        itemBase = SingletonBase<ItemManager>.Instance.FindItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, targetEquipCode);
                    else
                        return false;
                }
                else
                    itemBase = SingletonBase<ItemManager>.Instance.FindItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, awakenInfo._NeedItems[j]._NeedItemCode);

                if (itemBase == null) return false;

                if (itemBase._Amount < awakenInfo._NeedItems[j]._NeedAmount)
                    return false;
            }
        }
        else
            return false;

        return true;
    }

    /// <summary>
    /// Returns the need entry whose code is 120820001 from the recipe matched to this item's code.
    /// </summary>
    public NeedItemInfo GetNeedAwakenStone(string itemSerial)
    {
        ItemBase itemBase = SingletonBase<ItemManager>.Instance.GetItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, itemSerial);
        if (itemBase != null)
        {
            EquipmentItem awakenEquip = itemBase as EquipmentItem;
            if (awakenEquip != null)
            {
                EquipAwakenInfo eai = GetAwakeInfoFromEquipCode(awakenEquip._ItemCode);
                if (eai != null && eai._NeedItems != null && eai._NeedItems.Length > 0)
                {
                    for (int j = 0, jCount = eai._NeedItems.Length; j < jCount; j++)
                    {
                        if (eai._NeedItems[j]._NeedItemCode == 120820001)
                            return eai._NeedItems[j];
                    }
                }
            }
        }

        // A zero code and zero amount mean no entry was found; Awaken treats them as a signal to
        // stop.
        return new NeedItemInfo(0, 0);
    }

    /// <summary>
    /// Clears the preview state so a later SetTargetEquip starts fresh; the awaken-enabled code
    /// cache is kept.
    /// </summary>
    public void InitEquip()
    {
        _targetEquip = null;
        _resultEquip = null;
    }
}

/// <summary>
/// One awakening recipe built from a data-table row: the parsed material list, a validity flag and
/// the result codes.
/// </summary>
public class EquipAwakenInfo
{
    public int _AwakenCode;

    public bool _IsValid;

    public NeedItemInfo[] _NeedItems;

    public int _EquipCode;

    public int _EquipInfoCode;

    public EquipAwakenInfo() { }

    /// <summary>
    /// Parses "craft_item" as entries separated by '/', each in the form "code,amount". Example:
    /// "1001,2/1002,5" gives need entries (1001,2) and (1002,5). A malformed entry, a non-numeric
    /// field or a non-positive value clears _IsValid, but parsing continues and that slot is left
    /// unset. An empty string returns early, before the equip codes are read, so they stay 0.
    /// </summary>
    public EquipAwakenInfo(int awakenCode)
    {
        _AwakenCode = awakenCode;
        _IsValid = true;

        string itemStr = (string)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(awakenCode, "craft_item");
        if (string.IsNullOrEmpty(itemStr))
        {
            ReturnInValid();
            return;
        }

        // Split returns at least one element for a non-empty string, so the need array is
        // allocated here.
        string[] itemList = itemStr.Split(new char[] { '/' });
        if (itemList.Length > 0)
        {
            int itemListLength = itemList.Length;
            _NeedItems = new NeedItemInfo[itemListLength];

            for (int i = 0; i < itemListLength; i++)
            {
                string[] costInfo = itemList[i].Split(new char[] { ',' });
                if (costInfo == null || costInfo.Length != 2)
                {
                    ReturnInValid();
                    continue;
                }

                int itemCode;
                int.TryParse(costInfo[0], out itemCode);
                int amount;
                int.TryParse(costInfo[1], out amount);

                if (itemCode > 0 && amount > 0)
                    _NeedItems[i] = new NeedItemInfo(itemCode, amount);
                else
                    ReturnInValid();
            }
        }

        // These are unboxing casts, so a stored value that is not a boxed int throws
        // InvalidCastException. They run even when an entry above marked the recipe invalid.
        _EquipCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(awakenCode, "get_equip_code");
        _EquipInfoCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(awakenCode, "get_equip_info");
    }

    private void ReturnInValid()
    {
        _IsValid = false;
    }
}
