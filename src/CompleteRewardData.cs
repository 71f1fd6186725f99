/*
 * Holds a quest's rewards, which Load fills from the quest table row for the given code:
 * experience, gem, gold and coin amounts, one item code with its count, and four class-specific
 * item codes. The properties can be set publicly, so values read by Load can be changed
 * afterwards. A later call to Load overwrites all ten.
 */
using Constants;

using UnityEngine;

public class CompleteRewardData
{
	public int _Xp
	{
		get; set;
	}

	public int _Gem
	{
		get; set;
	}

	public int _Gold
	{
		get; set;
	}

	public int _Coin
	{
		get; set;
	}

	public int _ItemCount
	{
		get; set;
	}

	public int _ItemCode
	{
		get; set;
	}

	public int _ItemKnightCode
	{
		get; set;
	}

	public int _ItemArcherCode
	{
		get; set;
	}

	public int _ItemWizardCode
	{
		get; set;
	}

	public int _ItemHammerlinCode
	{
		get; set;
	}

	//보상 정보 채우기.
	public void Load(int questCode)
	{
		_Xp = Constants.GenericTable<Constants.QuestColum>.GetTable<int>(questCode, Constants.QuestColum.get_xp);
		_Gem = Constants.GenericTable<Constants.QuestColum>.GetTable<int>(questCode, Constants.QuestColum.get_gem);
		_Gold = Constants.GenericTable<Constants.QuestColum>.GetTable<int>(questCode, Constants.QuestColum.get_gold);
		_Coin = Constants.GenericTable<Constants.QuestColum>.GetTable<int>(questCode, QuestColum.get_coin);

		// The count read below goes with this single item code. No count is read for the knight,
		// archer, wizard and hammerlin item codes.
		_ItemCode = Constants.GenericTable<Constants.QuestColum>.GetTable<int>(questCode, Constants.QuestColum.get_item);
		_ItemCount = Constants.GenericTable<Constants.QuestColum>.GetTable<int>(questCode, Constants.QuestColum.get_item_count);
		_ItemKnightCode = Constants.GenericTable<Constants.QuestColum>.GetTable<int>(questCode, Constants.QuestColum.get_item_knight);
		_ItemArcherCode = Constants.GenericTable<Constants.QuestColum>.GetTable<int>(questCode, Constants.QuestColum.get_item_archer);
		_ItemWizardCode = Constants.GenericTable<Constants.QuestColum>.GetTable<int>(questCode, Constants.QuestColum.get_item_wizard);
		_ItemHammerlinCode = Constants.GenericTable<Constants.QuestColum>.GetTable<int>(questCode, Constants.QuestColum.get_item_hammerlin);
	}
}
