/*
 * Keeps a character's list of blessings and hands out filtered views of it for cash, stage and
 * battle use. Entries are matched and removed by _BuffSeq. Battle updates copy server values into
 * matching entries or append new ones. The getters return new lists that hold the same BlessInfo
 * objects, so editing an entry through them edits this list too.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BlessData
{
	protected List<BlessInfo> _blessList = new List<BlessInfo>();		//축복 리스트.

	/// <summary>
	/// Orders blessings by _BuffCode from highest to lowest, because the ascending comparison is
	/// negated: for codes 5 and 9 it returns 1, so 9 comes first.
	/// </summary>
	public class BlessCodeSort : IComparer<BlessInfo>
	{
		public int Compare (BlessInfo x, BlessInfo y)
		{
			return -x._BuffCode.CompareTo (y._BuffCode);
		}
	}
	
#region Bless Method
	public BlessData ()
	{
		
	}
	
	public BlessData (List<BlessInfo> blessList)
	{
		if (blessList.Count > 0)
		{
			for (int count = 0; count < blessList.Count; count++)
			{
				_blessList.Add (blessList [count]);
			}
		}
	}
	
	public void AddBless (BlessInfo blessInfo)
	{
		_blessList.Add (blessInfo);
	}
	
	public List<BlessInfo> GetBlessList ()
	{
		List<BlessInfo> blessList = new List<BlessInfo> ();
		
		if (_blessList.Count > 0)
		{
			for (int count = 0; count < _blessList.Count; count++)
			{
				blessList.Add (_blessList [count]);
			}
		}
		
		return blessList;
	}
	
	/// <summary>
	/// Replaces the whole content, so an empty list leaves this one empty.
	/// </summary>
	public void SetBlessList (List<BlessInfo> blessList)
	{
		if (_blessList.Count > 0)
		{
			_blessList.Clear ();
		}
		
		for (int count = 0; count < blessList.Count; count++)
		{
			_blessList.Add (blessList [count]);
		}
	}
#endregion

#region Cash Method
	/// <summary>
	/// Buff and Debuff entries pass through unchanged, and FishingXp entries are collected for
	/// summing. Of the rest, only FishingRod entries are kept, and only while the scene is
	/// MyVillage or Square, so None entries are dropped.
	/// </summary>
	public List<BlessInfo> GetCashBlessList ()
	{
		List<BlessInfo> cashBlessList = new List<BlessInfo> ();
		List<BlessInfo> cashFishingRodList = new List<BlessInfo> ();
		List<BlessInfo> cashFishingXpList = new List<BlessInfo> ();
		
		if (_blessList.Count > 0)
		{
			for (int count = 0; count < _blessList.Count; count++)
			{
				switch (_blessList [count]._BlessType)
				{
					case BlessInfo.BlessType.Buff :
					case BlessInfo.BlessType.Debuff :
						cashBlessList.Add (_blessList [count]);
						break;
					
					case BlessInfo.BlessType.FishingXp :
						cashFishingXpList.Add (_blessList [count]);
						break;
					
					default :
						switch (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType)
						{
							case SceneType.MyVillage :
							case SceneType.Square :
								if (_blessList [count]._BlessType == BlessInfo.BlessType.FishingRod)
								{
									cashFishingRodList.Add (_blessList [count]);
								}
								break;
								
							default :
								break;
						}
						break;
				}
			}
		}
		
		// SumBlessInfo runs even on an empty list. A null result adds nothing, so at most one
		// summed rod entry and one summed XP entry follow the buffs.
		BlessInfo cashFishingRodInfo = SingletonGameObjectBase<BlessManager>.Instance.SumBlessInfo (cashFishingRodList);		
		if (cashFishingRodInfo != null)
		{
			cashBlessList.Add (cashFishingRodInfo);
		}
		
		BlessInfo cashFishingXpInfo = SingletonGameObjectBase<BlessManager>.Instance.SumBlessInfo (cashFishingXpList);		
		if (cashFishingXpInfo != null)
		{
			cashBlessList.Add (cashFishingXpInfo);
		}
		
		return cashBlessList;
	}
	
	public void SetCashBuff (BlessInfo buffInfo)
	{
		// The entry is added before the refresh so that the status refresh and SetCashBless both
		// see it.
		_blessList.Add (buffInfo);
		
		SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot._StatusRenewal.Refresh ();
		SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.SetCashBless ();
	}
#endregion

#region Stage Method
	public List<BlessInfo> GetStageBless ()
	{
		List<BlessInfo> stageBlessList = new List<BlessInfo> ();
		
		if (_blessList.Count > 0)
		{
			for (int count = 0; count < _blessList.Count; count++)
			{
				// A stage blessing is one whose buff code, written in decimal, starts with "65". A
				// code from 0 to 9 has one character, so it is never a stage blessing.
				if (_blessList [count]._BuffCode.ToString ().StartsWith ("65", System.StringComparison.Ordinal))
				{
					stageBlessList.Add (_blessList [count]);
				}
			}
		}
		
		return stageBlessList;
	}
	
	public void SetStageBless (BlessInfo buffInfo)
	{
		_blessList.Add (buffInfo);
	}
	
	/// <summary>
	/// Removal goes by _BuffSeq, so any entry sharing a sequence with a stage blessing goes too.
	/// Scanning backwards keeps RemoveAt from shifting entries not yet visited, and the break stops
	/// after the entry at count1 is gone.
	/// </summary>
	public void DelStageBless ()
	{
		List<BlessInfo> stageBlessList = GetStageBless ();
		
		for (int count1 = _blessList.Count - 1; count1 >= 0; count1--)
		{
			for (int count2 = 0; count2 < stageBlessList.Count; count2++)
			{
				if (_blessList [count1]._BuffSeq == stageBlessList [count2]._BuffSeq)
				{
					_blessList.RemoveAt (count1);
					break;
				}
			}
		}
	}
#endregion

#region Battle Method
	/// <summary>
	/// Every existing entry with the same _BuffSeq takes the new value, rest time and start time.
	/// Only unmatched sequences are appended, and the passed object itself is stored. A null or
	/// empty list does nothing.
	/// </summary>
	public void UpdateBlesses (List<BlessInfo> updateBlessList)
	{
		if (updateBlessList != null && updateBlessList.Count > 0)
		{
			for (int count1 = 0; count1 < updateBlessList.Count; count1++)
			{
				bool isAddBless = false;
				for (int count2 = 0; count2 < _blessList.Count; count2++)
				{
					if (updateBlessList [count1]._BuffSeq == _blessList [count2]._BuffSeq)
					{
						_blessList [count2]._BuffValue = updateBlessList [count1]._BuffValue;
						_blessList [count2]._RestTime = updateBlessList [count1]._RestTime;
						_blessList [count2]._StartTime = updateBlessList [count1]._StartTime;
						
						isAddBless = true;
					}
				}
				
				if (!isAddBless)
				{
					_blessList.Add (updateBlessList [count1]);
				}
			}
		}
	}
	
	/// <summary>
	/// Each sequence removes every entry that carries it, scanning backwards so removals skip
	/// nothing. Sequences that are absent are ignored.
	/// </summary>
	public void DelBlesses (List<int> delBlessSeqList)
	{
		if (delBlessSeqList != null && delBlessSeqList.Count > 0)
		{
			for (int count1 = 0; count1 < delBlessSeqList.Count; count1++)
			{
				for (int count2 = _blessList.Count - 1; count2 >= 0; count2--)
				{
					if (delBlessSeqList [count1] == _blessList [count2]._BuffSeq)
					{
						_blessList.RemoveAt (count2);
					}
				}
			}
		}
	}
#endregion
}
