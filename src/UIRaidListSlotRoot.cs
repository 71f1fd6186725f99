/*
 * A 310×520 scroll-list row that creates one UIRaidListSlotBase in _Awake. It forwards enable,
 * release and per-frame update calls to that slot.
 */
using UnityEngine;

public class UIRaidListSlotRoot : UILItemRoot
{
	public UIRaidListSlotBase _itemSlot;

	public static string GetDefaultName()
	{
		return "UIRaidListSlotRoot";
	}

	public static UIRaidListSlotRoot Create(UIScrollList targetScroll)
	{
		UIRaidListSlotRoot itemRoot = UILItemRoot.Create<UIRaidListSlotRoot>(GetDefaultName (), targetScroll, 310f, 520f);

		return itemRoot;
	}

	protected override void _Awake()
	{
		_itemSlot = new UIRaidListSlotBase("slot", this, new Vector3(0f,0f,-10f));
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
		// UI 관련 Update
		_itemSlot.Update();
	}
}
