/*
 * Root of one instant-complete item row, sized 78 by 78 in the scroll list. Its single slot is
 * built in Setup, which Create calls after the base Create returns, rather than in _Awake. For
 * that reason the enable and release loops skip null entries. _Slot and GetSlot give direct access
 * to the slot, and GetEmptySlot returns it only while its _isInit flag is false.
 */
using UnityEngine;

public class UIStageInstantCompleteItemSlotRoot : UILItemRoot
{
	private	static string TYPE_NAME = "UIStageInstantCompleteItemSlotRoot";
	
	UIStageInstantCompleteItemSlotBase[] _slot = new UIStageInstantCompleteItemSlotBase[1];

	public UIStageInstantCompleteItemSlotBase _Slot { get { return _slot[0]; } }

	public static string GetDefaultName()
	{
		return TYPE_NAME;
	}
	
	public static UIStageInstantCompleteItemSlotRoot Create(UIScrollList targetScroll)
	{	
		UIStageInstantCompleteItemSlotRoot root = UIStageInstantCompleteItemSlotRoot.Create<UIStageInstantCompleteItemSlotRoot>(GetDefaultName(), targetScroll
		                                                                                                                        ,78f, 78f);

		root.Setup();

		return root;
	}
	
	public void Setup()
	{
		_slot[0] = new UIStageInstantCompleteItemSlotBase("slot", this, Vector3.zero);
	}
	
	protected override void EnableChildObject()
	{
		for (int i = 0; i < _slot.Length; ++i)
		{
			if (_slot[i] != null)
				_slot[i].EnableChildObject();
		}
	}
	
	protected override void ReleaseChildObject()
	{
		for (int i = 0; i < _slot.Length; ++i)
		{
			if(_slot[i] != null)
				_slot[i].ReleaseChildObject();
		}
	}
	
	public UIStageInstantCompleteItemSlotBase GetEmptySlot()
	{
		for (int i = 0; i < _slot.Length; ++i)
		{
			if (_slot[i]._isInit == false)
				return _slot[i];
		}
		return null;
	}

	public UIStageInstantCompleteItemSlotBase GetSlot(int idx = 0)
	{
		// With a one-slot array, any index of 1 or higher returns null.
		if (_slot.Length <= idx)
			return null;
		
		return _slot[idx];
	}
	
	protected override void _Upate()
	{
		for (int i = 0; i < _slot.Length; ++i)
			_slot[i].Update();
	}

}
