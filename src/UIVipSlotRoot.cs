/*
 * A scroll-list row of fixed size 1060 by 520 that owns a single UIVipSlotBase and forwards
 * enabling, releasing and per-frame updates to it.
 */
using UnityEngine;

public class UIVipSlotRoot : UILItemRoot
{

	public UIVipSlotBase               			_itemSlot;

    public UIVipSlotRoot()
    {
    }

	
    public static string GetDefaultName()
    {
        return "UIVipSlotRoot";
    }

    public static UIVipSlotRoot Create(UIScrollList targetScroll)
    {
        UIVipSlotRoot retObj = UILItemRoot.Create<UIVipSlotRoot>(GetDefaultName(), targetScroll, 1060f, 520f);

		

        return retObj;
    }

    protected override void _Awake()
    {
		// The slot is created in _Awake, so _itemSlot is null until that has run.
		_itemSlot			= new UIVipSlotBase("slot", this, new Vector3(0, 0, -10));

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
