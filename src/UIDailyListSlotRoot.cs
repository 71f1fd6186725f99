/*
 * A daily-mission list row root holding one slot. The slot is built in _Awake, so Create needs no
 * setup step, and enable, release and per-frame update are passed straight on to it.
 */
using UnityEngine;

public class UIDailyListSlotRoot : UILItemRoot
{

    public UIDailyListSlotBase _itemSlot;

    #region  override method
    public static string GetDefaultName()
    {
        return "UIDailyListSlotRoot";
    }

    public static UIDailyListSlotRoot Create(UIScrollList targetScroll)
    {
        // Passes 1230 and 286 as fixed sizes to the base Create, not values taken from the
        // scroll's area.
        var uiRoot = UIDailyListSlotRoot.Create<UIDailyListSlotRoot>(
            GetDefaultName(),
            targetScroll,
            1230f,
            286f
        );
        return uiRoot;
    }
    #endregion

    #region  private method
    protected override void _Awake()
    {
        // The slot sits at z -10 relative to the row.
        _itemSlot = new UIDailyListSlotBase("slot", this, new Vector3(0f, 0f, -10f));
    }



    protected override void EnableChildObject()
    {
        _itemSlot.EnableChildObject();
    }
    protected override void ReleaseChildObject()
    {
        _itemSlot.ReleaseChildObject();
    }

    #endregion

    #region UILitemRoot
    protected override void _Upate()
    {
        _itemSlot.Update();
    }
    #endregion
}
