/*
 * One row of a costume scroll list. The SlotType chosen at creation decides which slot object
 * fills its single-entry array. Only Costume fills the array, with an assortment slot, so every
 * loop and lookup here has to allow for a null entry. Enable, release and per-frame update calls
 * from the base root are passed on to the slot when it exists.
 */
using UnityEngine;

public class UICostumeSlotRoot : UILItemRoot
{
    public enum SlotType
    {
        Costume,
        Clothes,
        Core,

        End,
    }

    /// <summary>
    /// A one-element array; _Slot reads index 0 and each loop runs once.
    /// </summary>
    private UICostumeSlotBase[] _slot = new UICostumeSlotBase[1];
    public UICostumeSlotBase _Slot
    {
        get
        {
            return _slot[0];
        }
    }
    #region  override method
    public static string GetDefaultName()
    {
        return "UICostumeSlotRoot";
    }

    /// <summary>
    /// Rows are 244 units tall. Only the Costume type creates a slot; the others leave it null, so
    /// _Slot would return null.
    /// </summary>
    public static UICostumeSlotRoot Create(UIScrollList targetScroll, SlotType slotType)
    {
        var uiRoot = UICostumeSlotRoot.Create<UICostumeSlotRoot>(
            GetDefaultName(),
            targetScroll,
            244f,
            targetScroll.viewableArea.y
        );
        uiRoot.Setup(slotType);
        return uiRoot;
    }
    #endregion

    #region  private method
    /// <summary>
    /// Costume creates a UICostumeAssortmentSlotBase in the single entry. Clothes and Core leave it
    /// null, and End has no case, so it also leaves it null.
    /// </summary>
    public void Setup(SlotType slotType)
    {
        switch (slotType)
        {
            case SlotType.Costume:
                _slot[0] = new UICostumeAssortmentSlotBase("slot", this, Vector3.zero);
                break;
            case SlotType.Clothes:
                break;
            case SlotType.Core:
                break;
        }
    }
    protected override void EnableChildObject()
    {
        for (int i=0; i<_slot.Length; i++)
        {
            if (_slot[i] != null)
            {
                _slot[i].EnableChildObject();
            }
        }
    }
    protected override void ReleaseChildObject()
    {
        for (int i=0; i<_slot.Length; i++)
        {
            if (_slot[i] != null)
            {
                _slot[i].ReleaseChildObject();
            }
        }
    }

    /// <summary>
    /// Skips null slots, which happen for types other than Costume.
    /// </summary>
    public UICostumeSlotBase GetEmptySlot()
    {
        for (int i=0; i<_slot.Length; i++)
        {
            if (_slot[i] != null && _slot[i]._isInit == false)
            {
                return _slot[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Returns null for an index at or past the array length, and for index 0 when the type left
    /// the slot unfilled.
    /// </summary>
    public UICostumeSlotBase GetSlot(int idx = 0)
    {
        if (_slot.Length <= idx)
        {
            return null;
        }
        return _slot[idx];
    }
    #endregion

    #region UILitemRoot
    /// <summary>
    /// Skips null slots, like the enable and release loops.
    /// </summary>
    protected override void _Upate()
    {
        for (int i=0; i<_slot.Length; i++)
        {
            if (_slot[i] != null)
                _slot[i].Update();
        }
    }
    #endregion
}
