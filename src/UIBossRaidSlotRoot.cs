/*
 * A scroll-list item, 750 by 95, that owns a single UIBossRaidSlotBase. It forwards enable,
 * release and per-frame update calls to that slot, which _Awake creates at a z offset of -10.
 */
using UnityEngine;

public class UIBossRaidSlotRoot : UILItemRoot
{
    public UIBossRaidSlotBase _itemSlot;
    public static string GetDefaultName()
    {
        return "UIBossRaidSlotRoot";
    }

    public static UIBossRaidSlotRoot Create(UIScrollList targetScroll)
    {
        var newRoot = Create<UIBossRaidSlotRoot>(GetDefaultName(), targetScroll, 750, 95);
        return newRoot;
    }

    protected override void _Awake()
    {
        _itemSlot = new UIBossRaidSlotBase("slot", this, new Vector3(0, 0, -10));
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
