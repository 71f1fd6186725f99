/*
 * Root of one stage rank reward row, whose width and height are chosen by the caller of Create.
 * Its single slot is built in _Awake at the origin. Enable, release and update calls are forwarded
 * to that slot.
 */
using UnityEngine;

public class UIStageRankRewardSlotRoot : UILItemRoot
{
	public UIStageRankRewardSlotBase[] _itemSlots = new UIStageRankRewardSlotBase[1];
	
	public static string	GetDefaultName()
	{
		return "UIStageRankRewardSlotRoot";
	}
	
	public static UIStageRankRewardSlotRoot	Create(UIScrollList targetScroll, float w, float h)
	{
		UIStageRankRewardSlotRoot root = UIStageRankRewardSlotRoot.Create<UIStageRankRewardSlotRoot>(GetDefaultName(), targetScroll, w, h);
		
		return root;
	}
	
	protected override	void _Awake()
	{
		_itemSlots[0] = new UIStageRankRewardSlotBase("slot", this, new Vector3(0, 0, 0));
	}
	
	protected override void EnableChildObject()
	{
		for (int i = 0; i < _itemSlots.Length; ++i)
			_itemSlots[i].EnableChildObject();
	}
	
	protected override void ReleaseChildObject()
	{
		for (int i = 0; i < _itemSlots.Length; ++i)
			_itemSlots[i].ReleaseChildObject();
	}

	/// <summary>
	/// Returns null once InsertSlot has set the slot's _isInit flag.
	/// </summary>
	public UIStageRankRewardSlotBase GetEmptySlot()
	{
		for (int i = 0; i < _itemSlots.Length; ++i)
		{
			if (_itemSlots[i]._isInit == false)
				return _itemSlots[i];
		}
		return null;
	}

	public UIStageRankRewardSlotBase GetSlot(int idx = 0)
	{
		// Since the array holds one slot, any index of 1 or higher returns null.
		if (_itemSlots.Length <= idx)
			return null;
		
		return _itemSlots[idx];
	}
	
	protected override void _Upate()
	{
		for (int i = 0; i < _itemSlots.Length; ++i)
			_itemSlots[i].Update();
	}
}
