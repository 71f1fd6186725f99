using System;

/// <summary>
/// One costume item: its table row (models, image, collection slot, set, rental time) and, for an
/// owned item, its sequence on the server and how long it has left. A preview item is one tried
/// on in the costume shop without owning it (sequence 0).
/// </summary>
public class CostumeItemBase
{
	private Constants.ProtectedInt _itemCode = new Constants.ProtectedInt();

	public CostumeItemBase(int itemCode)
	{
		_ItemCode = itemCode;
		_remainTime = -1;
	}

	public CostumeItemBase(int itemSequence, int itemCode, bool preview) : this(itemCode)
	{
		_ItemSequence = itemSequence;
		_preview = preview;
	}

	public int _ItemCode
	{
		get { return _itemCode._Value; }
		protected set { _itemCode._Value = value; }
	}

	/// <summary>
	/// The owned costume's sequence, which equip and unequip requests name.
	/// </summary>
	public int _ItemSequence { get; protected set; }

	public bool _preview;

	/// <summary>
	/// Seconds of rental left; -1 for an item owned for good.
	/// </summary>
	public int _remainTime;

	public void SetRemainTime(int remainTime)
	{
		_remainTime = remainTime;
	}

	private int GetTableInt(string column)
	{
		if (_ItemCode <= 0)
		{
			return 0;
		}
		return Convert.ToInt32(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ItemCode, column));
	}

	/// <summary>
	/// Path key of the main model (0 when the costume has none).
	/// </summary>
	public int PrefabName
	{
		get { return GetTableInt("prefab_key"); }
	}

	/// <summary>
	/// Path key of the second model, the off-hand weapon of a weapon costume.
	/// </summary>
	public int PrefabName2
	{
		get { return GetTableInt("prefab_key2"); }
	}

	public int ItemImg
	{
		get { return GetTableInt("item_img_key"); }
	}

	/// <summary>
	/// The collection slot the costume shows in (1 or 2), 0 for none.
	/// </summary>
	public int SlotNum
	{
		get { return GetTableInt("slot_num"); }
	}

	/// <summary>
	/// Code of the costume set the item belongs to.
	/// </summary>
	public int SetCode
	{
		get { return GetTableInt("set_code"); }
	}

	/// <summary>
	/// Rental time in seconds that buying the costume gives.
	/// </summary>
	public int AbleTime
	{
		get { return GetTableInt("able_time"); }
	}

	/// <summary>
	/// One item per code; a code of 0 or less leaves its slot empty.
	/// </summary>
	public static CostumeItemBase[] MakeCostumeItems(int[] itemCodes)
	{
		if (itemCodes == null)
		{
			return new CostumeItemBase[0];
		}
		CostumeItemBase[] items = new CostumeItemBase[itemCodes.Length];
		for (int i = 0; i < itemCodes.Length; i++)
		{
			items[i] = (itemCodes[i] > 0) ? new CostumeItemBase(itemCodes[i]) : null;
		}
		return items;
	}
}
