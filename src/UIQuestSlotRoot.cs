/*
 * A 620×128 scroll-list row that creates one UIQuestSlotBase in _Awake. It forwards enable,
 * release and per-frame update calls to that slot.
 */
using UnityEngine;

public class UIQuestSlotRoot : UILItemRoot
{
	public UIQuestSlotBase _itemSlot;

	public static string GetDefaultName()
	{
		return "UIQuestSlotRoot";
	}

	public static UIQuestSlotRoot Create(UIScrollList targetScroll)
	{
		UIQuestSlotRoot itemRoot = UILItemRoot.Create<UIQuestSlotRoot>(GetDefaultName (), targetScroll, 620f, 128f);

		return itemRoot;
	}

	protected override void _Awake()
	{
		_itemSlot = new UIQuestSlotBase("slot", this, new Vector3(0f,0f,-10f));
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
