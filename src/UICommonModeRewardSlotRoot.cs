/*
 * Provides one fixed-size row of a reward scroll list. The row holds a single reward slot that is
 * built on wake. Enable, release and per-frame update pass straight to that slot.
 */
using UnityEngine;

public class UICommonModeRewardSlotRoot : UILItemRoot
{
    public UICommonModeRewardSlotBase _itemSlot;

	public UICommonModeRewardSlotRoot()
	{
	
	}

    public static string GetDefaultName()
    {
        return "UICommonModeRewardSlotRoot";
    }

    public static UICommonModeRewardSlotRoot Create(UIScrollList targetScroll)
    {
        UICommonModeRewardSlotRoot itemRoot = UILItemRoot.Create<UICommonModeRewardSlotRoot>(GetDefaultName(),
                                                                            targetScroll,
                                                    670f,
                                                    100f);
        return itemRoot;
    }

    protected override void _Awake()
    {
        // The slot is placed 10 units toward the camera so it draws in front of the row
        // background.
        _itemSlot = new UICommonModeRewardSlotBase("slot", this, new Vector3(0f, 0f, -10));
    }

    protected override void EnableChildObject()
    {
        _itemSlot.EnableChildObject();
    }

    protected override void ReleaseChildObject()
    {
        _itemSlot.ReleaseChildObject();
    }

    protected override void _Upate()
    {
        _itemSlot.Update();
    }
}
