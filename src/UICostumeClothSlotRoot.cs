/*
 * Holds one cloth slot inside a scroll-list row and passes the row's enable, release and per-frame
 * update calls on to it. Create builds the row through the base Create with 149 and the scroll's
 * viewable-area y, then calls Setup to fill the single slot, so _Slot and the loops rely on Setup
 * having run.
 */
using UnityEngine;

public class UICostumeClothSlotRoot : UILItemRoot
{
    /// <summary>
    /// A one-element array, so _Slot reads index 0 and each loop runs once.
    /// </summary>
    private UICostumeClothSlotBase[] _slot = new UICostumeClothSlotBase[1];
    public UICostumeClothSlotBase _Slot
    {
        get
        {
            return _slot[0];
        }
    }
    #region  override method
    public static string GetDefaultName()
    {
        return "UICostumeClothSlotRoot";
    }

    public static UICostumeClothSlotRoot Create(UIScrollList targetScroll)
    {
        var uiRoot = UICostumeClothSlotRoot.Create<UICostumeClothSlotRoot>(
            GetDefaultName(),
            targetScroll,
            149f,
            targetScroll.viewableArea.y
        );
        uiRoot.Setup();
        return uiRoot;
    }
    #endregion

    #region  private method
    public void Setup()
    {
        _slot[0] = new UICostumeClothSlotBase("slot", this, Vector3.zero);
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
    /// Returns the first slot whose _isInit is still false, or null once the slot has been filled.
    /// </summary>
    public UICostumeClothSlotBase GetEmptySlot()
    {
        for (int i=0; i<_slot.Length; i++)
        {
            if (_slot[i]._isInit == false)
            {
                return _slot[i];
            }
        }
        return null;
    }

    /// <summary>
    /// An index at or past the array length returns null instead of throwing; with one element,
    /// only 0 returns a slot.
    /// </summary>
    public UICostumeClothSlotBase GetSlot(int idx = 0)
    {
        if(_slot.Length <= idx)
        {
            return null;
        }
        return _slot[idx];
    }
    #endregion

    #region UILitemRoot
    protected override void _Upate()
    {
        for (int i=0; i<_slot.Length; i++)
        {
            _slot[i].Update();
        }
    }
    #endregion
}
