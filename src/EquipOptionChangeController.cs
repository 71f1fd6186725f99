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
    /// True when the change can go ahead at once; too little gold (the not-enough-gold popup) or
    /// too few materials (a warning) refuses it, as the window counts them (one material more than
    /// the changes made so far, 100 gold each); an item already at its most options asks again
    /// first, and the popup's OK runs sendAction.
    /// </summary>
    public bool CheckCondition(EquipmentItem item, int lockCount, Action sendAction)
    {
        if (item == null)
            return false;
        int needCount = item._optionChangeCount + 1;
        if (!SingletonBase<GameInfo>.Instance.IsPossiblePurchase(needCount * 100))
            return false;
        if (SingletonBase<ItemManager>.Instance.GetInvenItemCount(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, OPTION_CHANGE_MAT) < needCount)
        {
            UISystemFadeOutPopUp.Warning(920845012);
            return false;
        }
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
