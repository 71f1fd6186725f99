/*
 * Root of one skill list row, sized 700 by 160 in the target scroll list. It holds exactly one
 * UISkillInfoSlotBase, built in _Awake at z of -10. Enable, release and update calls are forwarded
 * to it.
 */
using UnityEngine;

public class UISkillInfoSlotRoot : UILItemRoot 
{
	public UISkillInfoSlotBase[] _itemSlots = new UISkillInfoSlotBase[1];

	public static string	GetDefaultName()
	{
		return "UISkillInfoSlotRoot";
	}

	public static UISkillInfoSlotRoot	Create(UIScrollList targetScroll)
	{
		UISkillInfoSlotRoot root = UISkillInfoSlotRoot.Create<UISkillInfoSlotRoot>(GetDefaultName(), targetScroll, 700f, 160f);

		return root;
	}

	protected override	void _Awake()
	{
		_itemSlots[0] = new UISkillInfoSlotBase("slot", this, new Vector3(0, 0, -10));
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
	/// Returns the first slot whose _isInit is false. InsertItem sets that flag, so this returns
	/// null once the single slot is in use.
	/// </summary>
	public UISkillInfoSlotBase GetEmptySlot()
	{
		for (int i = 0; i < _itemSlots.Length; ++i)
		{
			if (_itemSlots[i]._isInit == false)
				return _itemSlots[i];
		}
		return null;
	}

	protected override void _Upate()
	{
		for (int i = 0; i < _itemSlots.Length; ++i)
			_itemSlots[i].Update();
	}
}
