/*
 * Holds fixed values and small data holders for a rune screen: a collision radius, preset local
 * positions for twelve slots, page and slot limits, a table of shape strings, two colors, structs
 * that bundle UI widgets or table rows, and two comparers. The static constructor of
 * RuneConstantValue fills the slot position array once, before its first use. The comparers sort
 * design groups by _order and equip values by _value, both ascending.
 */
using UnityEngine;
using System.Collections.Generic;


namespace RuneConstant
{
	//====================================================< ¸¶¹ý°øÇÐ >
	public class RuneConstantValue
	{
		//¹Ú½º
		public const float UIRuneCollisionRadius = 40;

		//º¸¼®½½·Ô Æ÷Áö¼Ç
		public static readonly Vector2[] _SlotLocalPosArray;
		/// <summary>
		/// Builds four rows of three positions. It starts at (-101, 101), steps 81 right for each
		/// slot and 68 down for each row. Rows 1 and 3 start at -61.5 instead of -101, so they sit
		/// 39.5 further right. Example: index 3 gets (-61.5, 33), index 6 gets (-101, -35) and
		/// index 11 gets (100.5, -103).
		/// </summary>
		static RuneConstantValue()
		{
			_SlotLocalPosArray = new Vector2[12];
			Vector2 tempVec = new Vector2(-101f,  101f);
			for(int i = 0; i < _SlotLocalPosArray.Length; ++i)
			{
				// Index 0 is skipped so the first row keeps its starting point; every later
				// multiple of 3 begins a new row and resets x.
				if(i % 3 == 0 && i != 0)
				{
					tempVec.x = i % 6 == 0 ? -101f :-61.5f;
					tempVec.y -= 68f;
				}
				_SlotLocalPosArray[i] = tempVec;
				tempVec.x += 81f;
			}
		}
	}

	public struct RuneMenuInfo
	{
		public PackedSprite _imgMenu;
		public SpriteText _btnMenuText;

		public RuneMenuInfo(PackedSprite imgMenu, SpriteText btnMenuText)
		{
			_imgMenu = imgMenu;
			_btnMenuText = btnMenuText;
		}
	}

	public struct RuneItemInfo
	{
		public SimpleSprite _imgItem;
		public PackedSprite _imgItemGrade;

		public RuneItemInfo(SimpleSprite imgItem, PackedSprite imgItemGrade)
		{
			_imgItem = imgItem;
			_imgItemGrade = imgItemGrade;
		}
	}

	public struct RuneSlotInfo
	{
		public int _code;
		public int _slotCount;
		public int _needLevel;
		public int _unLockPriceHeroCoin;

		public RuneSlotInfo(int code, int slotCount, int needLevel, int unLockPriceHeroCoin)
		{
			_code = code;
			_slotCount = slotCount;
			_needLevel = needLevel;
			_unLockPriceHeroCoin = unLockPriceHeroCoin;
		}
	}

	public struct RuneCommonInfo
	{
		public static readonly int _RuneMinPage = 1;
		public static readonly int _RuneMaxPage = 3;

		public static readonly int _RuneMaxSlotCount = 12;
		public static readonly int _RuneComposeSlotCount = 4;
		public static readonly int _RuneInvenSlotCount = 16;
		public static readonly int _RuneInvenSlotPageMaxCount = 10;

		/// <summary>
		/// The comment above each entry gives its array index, 0 to 14. Each string holds two
		/// parenthesized number groups joined by a tilde.
		/// </summary>
		public static readonly string[] _RuneShapeIndexs = 
		{
			//0
			"(0)~(1)",
			//1
			"(0,1)~(0,1)",
			//2
			"(0,3)~(0,4)",
			//3
			"(1,3)~(0,3)",
			//4
			"(1,3,7)~(0,3,6)",
			//5
			"(1,2,3)~(0,1,3)",
			//6
			"(0,1,4)~(0,1,5)",
			//7
			"(0,3,6)~(0,4,6)",
			//8
			"(2,3,4)~(1,3,4)",
			//9
			"(0,3,4)~(0,4,5)",
			//10
			"(0,3,7)~(0,4,7)",
			//11
			"(0,1,2)~(0,1,2)",
			//12
			"(1,3,6)~(1,4,6)",
			//13
			"(1,3,4)~(0,3,4)",
			//14
			"(0,1,3)~(0,1,4)",
		};
	}

	public struct RuneShapeSlotInfo
	{
		List<int> _runeShapeIndexList;

		/// <summary>
		/// Copies the given list, so later changes to the caller's list do not reach this struct. A
		/// null argument throws here. A default-constructed instance never runs this, so it has no
		/// list.
		/// </summary>
		public RuneShapeSlotInfo(List<int> runeShapeIndexList)
		{
			_runeShapeIndexList = new List<int>();
			_runeShapeIndexList.AddRange(runeShapeIndexList.ToArray());
		}

		/// <summary>
		/// Returns a new array on each call, or null for a default instance whose list was never
		/// set.
		/// </summary>
		public int[] GetRuneShapeIndexs()
		{
			return _runeShapeIndexList != null ? _runeShapeIndexList.ToArray() : null;
		}
	}

	public struct RuneColorInfo
	{
		public static readonly Color _colorRuneSelect = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		public static readonly Color _colorRuneUnSelect = new Color(0.980392158f, 0.894117653f, 0.600000024f, 1.0f);
	}

	public struct RuneComposeSlotInfo
	{
		public UIButton _btnPlus;
		public UIButton _btnChange;
		public UIButton _btnRandom;

		public RuneComposeSlotInfo(UIButton btnPlus, UIButton btnChange, UIButton btnRandom)
		{
			_btnPlus = btnPlus;
			_btnChange = btnChange;
			_btnRandom = btnRandom;
		}
	}

	public struct RuneDesignItemGroupInfo
	{
		public int _code;
		public int _order;
		public int _craftAble;

		public RuneDesignItemGroupInfo(int code, int order, int craftAble)
		{
			_code = code;
			_order = order;
			_craftAble = craftAble;
		}
	}

	/// <summary>
	/// Sorts RuneDesignItemGroupInfo values by _order, ascending. Equal orders compare as 0, and
	/// List.Sort is unstable, so ties may end up in any order.
	/// </summary>
	public class RuneDesignSortUpComparer : IComparer<RuneDesignItemGroupInfo>
	{
		//====================================================================================================
		// Ascendingorder
		//====================================================================================================
		public int Compare(RuneDesignItemGroupInfo x, RuneDesignItemGroupInfo y)
		{
			RuneDesignItemGroupInfo designInfoX = (RuneDesignItemGroupInfo)x;
			RuneDesignItemGroupInfo designInfoY = (RuneDesignItemGroupInfo)y;

			if (designInfoX._order < designInfoY._order)
				return -1;
			else if (designInfoX._order == designInfoY._order)
				return 0;
			else
				return 1;
		}
	}

	public class RuneEquipValue
	{
		public int _optionBuffCode;
		public int _ValueType;
		public float _value;
		public string _option;
		public string _Name;

		public RuneEquipValue(string name, int optionBuffCode, string option, int valueType, float value)
		{
			_Name = name;
			_optionBuffCode = optionBuffCode;
			_option = option;
			_ValueType = valueType;
			_value = value;
		}
	}

	/// <summary>
	/// Sorts RuneEquipValue entries by _value, ascending. Equal values are reported as 0, so their
	/// relative order is not kept.
	/// </summary>
	public class RuneValueSortComparer : IComparer<RuneEquipValue>
	{
		public int Compare(RuneEquipValue x, RuneEquipValue y)
		{
			float runeOptionX = (float)x._value;
			float runeOptionY = (float)y._value;

			if (runeOptionX < runeOptionY)
				return -1;
			else if (runeOptionX == runeOptionY)
				return 0;
			else
				return 1;
		}
	}
}
