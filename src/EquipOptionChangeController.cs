using System;

/// <summary>
/// Option change of an equipment item: the material it takes and the request with the locked
/// option slots.
/// </summary>
public class EquipOptionChangeController
{
    /// <summary>
    /// Item code of the option change material.
    /// </summary>
    public const int OPTION_CHANGE_MAT = 110720001;

    /// <summary>
    /// True when the change can go ahead at once; an item already at its most options asks again
    /// first, and the popup's OK runs sendAction.
    /// </summary>
    public bool CheckCondition(EquipmentItem item, int lockCount, Action sendAction)
    {
        if (item == null)
            return false;
        if (item.GetOptionCount() >= item._ItemTableInfo.MaxOptionCount)
        {
            UISystemPopUp.Show(new SystemPopupInfo(920890020, sendAction, null, UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode.Cancel));
            return false;
        }
        return true;
    }

    public void SendOptionChange(int itemIdx, bool lock1, bool lock2, bool lock3, Action<bool> afterEvent)
    {
        ProtocolManager.Instance.itemProtocol.RequestItemOptionChange(itemIdx, lock1, lock2, lock3, afterEvent);
    }
}
