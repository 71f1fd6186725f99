/*
 * Holds one cash shop slot in a scroll list row. Create sizes the row to 230 wide and the scroll's
 * viewable height, and Setup creates the slot subclass that matches the SlotType. Enable, release
 * and per-frame update calls are passed on to each non-null slot in the single-element array.
 */
using UnityEngine;

public class UICashShopSlotRoot : UILItemRoot
{
	public enum SlotType
	{
		Gem,
		Gold,
        BattleTicket,
		Summon,
        Rune,
        EquipMent,
        HeroCoin,
        Expend,
        End
	}

	/// <summary>
	/// A fixed array of length one. Index 0 is the only valid slot.
	/// </summary>
	private UICashShopSlotBase[] _slot = new UICashShopSlotBase[1] { null };

	public UICashShopSlotBase _Slot
	{
		get
		{
			return _slot[0];
		}
	}

	public static new string GetDefaultName()
	{
		return "UICashShopSlotRoot";
	}


	public static UICashShopSlotRoot Create(UIScrollList targetScroll,UICashShopSlotRoot.SlotType slotType)
	{
		UICashShopSlotRoot ui = UILItemRoot.Create<UICashShopSlotRoot>(GetDefaultName(), targetScroll, 230f, targetScroll.viewableArea.y);

		ui.Setup(slotType);
		return ui;
	}

	/// <summary>
	/// BattleTicket and End create no slot, leaving it null; GetEmptySlot and _Upate skip
	/// null slots.
	/// </summary>
	public void Setup(UICashShopSlotRoot.SlotType slotType)
	{
		switch (slotType)
		{
		case SlotType.Gem:
			_slot[0] = new UICashShopGemSlotBase("slot", this, new Vector3(0f, 0f, 0f));
			break;
		case SlotType.Gold:
			_slot[0] = new UICashShopGoldSlotBase("slot", this, new Vector3(0f, 0f, 0f));
			break;
		case SlotType.Summon:
			_slot[0] = new UICashShopSummonSlotBase("slot", this, new Vector3(0f, 0f, 0f));
			break;
        case SlotType.Rune:
            _slot[0] = new UICashShopRuneSlotBase("slot", this, new Vector3(0f, 0f, 0f));
            break;
		case SlotType.EquipMent:
			_slot[0] = new UICashShopBlackMarcketSlotBase("slot", this, new Vector3(0f, 0f, 0f));
			break;
        case SlotType.HeroCoin:
            _slot[0] = new UICashShopHeroCoinSlotBase("slot", this, new Vector3(0f, 0f, 0f));
            break;
        case SlotType.Expend:
            _slot[0] = new UICashShopExpendSlotBase("slot", this, new Vector3(0f, 0f, 0f));
            break;
		}
	}

	protected override void EnableChildObject()
	{
		for (int i = 0; i < _slot.Length; i++)
		{
			if (_slot[i] != null)
			{
				_slot[i].EnableChildObject();
			}
		}
	}

	protected override void ReleaseChildObject()
	{
		for (int i = 0; i < _slot.Length; i++)
		{
			if (_slot[i] != null)
			{
				_slot[i].ReleaseChildObject();
			}
		}
	}

	/// <summary>
	/// Returns the slot only while InsertSlot has not yet set its _isInit flag.
	/// </summary>
	public UICashShopSlotBase GetEmptySlot()
	{
		for (int i = 0; i < _slot.Length; i++)
		{
			if (_slot[i] != null && _slot[i]._isInit == false)
			{
				return _slot[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Returns null for an index past the array length.
	/// </summary>
	public UICashShopSlotBase GetSlot(int idx = 0)
	{
		if (_slot.Length <= idx )
			return null;

		return _slot[idx];
	}

	protected override void _Upate()
	{
		for (int i = 0; i < _slot.Length; i++)
		{
			if (_slot[i] != null)
			{
				_slot[i].Update();
			}
		}
	}
}
