/*
 * Converts an equipment item to and from a string of fields joined by '_' and indexed by
 * ProtocolItemStatus. An instance is initialised once, either from an item or from a string. An
 * item is kept and serialised on demand. A string's fields fill the status list, which GetItem
 * turns into an item lazily. Clear returns the instance to the uninitialised state.
 */
using UnityEngine;
using System;

//프로토콜로 주고 받는 item의 정보 담는 클래스.
public class ProtocolItemInfo
{
    private static readonly char _token = '_';
    private string[] _statusList;
    private bool _isInit = false;
    private EquipmentItem _item = null;

    public ProtocolItemInfo(EquipmentItem item)
    {
        if (item != null)
            InitStatusInfo(item);
    }

    public ProtocolItemInfo(string statusInfoString)
    {
        if (!string.IsNullOrEmpty(statusInfoString))
        {
            InitStatusList();
            InitStatusInfo(statusInfoString);
        }
    }

    public void Clear()
    {
        _statusList = null;
        _isInit = false;
        _item = null;
    }

    /// <summary>
    /// Reads one field from a joined string without building an instance; a string with too few
    /// fields throws IndexOutOfRangeException.
    /// </summary>
    public static string GetStatus(string status, ProtocolItemStatus type)
    {
        string[] statusInfoSplit = status.Split(_token);
        return statusInfoSplit[(int)type];
    }
    
    private void InitStatusInfo(string statusInfo)
    {
        if (InitChecker())
        {
            return;
        }

        // A string with no '_' yields a single field, so the list is dropped and the instance
        // stays uninitialised, and GetItem then returns null. Fields beyond Count are ignored, and
        // missing ones keep their default "0".
        string[] statusInfoSplit = statusInfo.Split('_');
        if (statusInfoSplit.Length <= 1)
        {
            _statusList = null;
            return;
        }

        int tempCount = statusInfoSplit.Length;
        for (int i = 0 ; i < (int)ProtocolItemStatus.Count ; i ++)
        {
            if (i < tempCount)
            {
                _statusList[i] = statusInfoSplit[i];
            }
        }

        _isInit = true;
    }
    
    public void InitStatusInfo(EquipmentItem item)
    {
        if (item == null)
        {
            Debug.LogError(item);
            return;
        }

        _item = item;
        _isInit = true;
    }

    private void InitStatusList()
    {
        //이니셜라이저 돌았었는지 체크.
        if (_statusList != null)
        {
            return;
        }

        // Every slot starts as "0" so that fields the string leaves out still parse as numbers.
        _statusList = new string[(int)ProtocolItemStatus.Count];
        for (int i = 0; i < (int)ProtocolItemStatus.Count; ++i)
        {
            _statusList[i] = "0";
        }
    }


    /// <summary>
    /// Returns true and logs when the instance is already initialised, so the string path fills the
    /// list at most once.
    /// </summary>
    private bool InitChecker()
    {
        if (_isInit)
        {
            Debug.LogError("ChattingItemInfo : " + _isInit);
            return true;
        }

        return false;
    }
    
    public EquipmentItem GetItem()
    {
        if (!_isInit)
            return null;

        if(_item == null)
        {
            // Empty fields become 0, but non-numeric text makes Convert.ToInt32 throw
            // FormatException.
            int itemSequence = string.IsNullOrEmpty(_statusList[(int)ProtocolItemStatus.ItemSequence]) ? 0 : Convert.ToInt32(_statusList[(int)ProtocolItemStatus.ItemSequence]);
            int itemCode = string.IsNullOrEmpty(_statusList[(int)ProtocolItemStatus.ItemCode]) ? 0 : Convert.ToInt32(_statusList[(int)ProtocolItemStatus.ItemCode]);
            int enchant = string.IsNullOrEmpty(_statusList[(int)ProtocolItemStatus.Amount]) ? 0 : Convert.ToInt32(_statusList[(int)ProtocolItemStatus.Amount]);

            int prefixCount = Convert.ToInt32(_statusList[(int)ProtocolItemStatus.OptionCount]);
            int[] prefix = null;
            // Option codes are read only for counts 1 to 4, starting at Option_1; any other count
            // leaves prefix null.
            if (0 < prefixCount && prefixCount < 5)
            {
                prefix = new int[prefixCount];
                for (int i = 0; i < prefixCount; ++i)
                {
                    prefix[i] = Convert.ToInt32(_statusList[(int)ProtocolItemStatus.Option_1 + i]);
                }
            }

            _item = new EquipmentItem(0, itemSequence, string.Empty, itemCode, enchant,
                0, DB_ItemInfomation.eInvenType.Preset, 0, prefix, 0, 0);
        }

        return _item;
    }
    
    //채팅 방식을 위한 변환.
    public string GetStatusListString()
    {
        if (!_isInit)
        {
            Debug.LogError(_isInit);
            return null;
        }
        string statusList = string.Empty;
        if (_statusList != null)
        {
            char token = ProtocolItemInfo._token;

            // Fields are joined with '_' between them and none after the last.
            for (int i = 0; i < (int)ProtocolItemStatus.Count; i++)
            {
                statusList += _statusList[i];
                if (i < (int)ProtocolItemStatus.Count - 1)
                {
                    statusList += token;
                }
            }
        }
        else
        {
            // An instance built from an item has no list yet, so the list is filled from the item,
            // with unused slots among the three options set to "0". The method then calls itself
            // once to join the list, which is now non-null.
            InitStatusList();
            _statusList[(int)ProtocolItemStatus.ItemSequence] = _item._ItemSequence.ToString();
            _statusList[(int)ProtocolItemStatus.ItemCode] = _item._ItemCode.ToString();
            _statusList[(int)ProtocolItemStatus.PartsNum] = Convert.ToInt32(_item._EquipedParts).ToString();
            _statusList[(int)ProtocolItemStatus.Forge] = _item._EnchantLevel.ToString();
            _statusList[(int)ProtocolItemStatus.Amount] = _item._Amount.ToString();

            int prefixCount = _item.GetOptionCount();
            _statusList[(int)ProtocolItemStatus.OptionCount] = prefixCount.ToString();
            for (int i = 0; i < 3; ++i)
            {
                if (i < prefixCount)
                {
                    _statusList[(int)ProtocolItemStatus.Option_1 + i] = _item.GetOptionCode(i).ToString();
                }
                else
                {
                    _statusList[(int)ProtocolItemStatus.Option_1 + i] = "0";
                }
            }

            return GetStatusListString();
        }

        return statusList;
    }

    public string GetStatus(ProtocolItemStatus status)
    {
        return _statusList[(int)status];
    }
}
