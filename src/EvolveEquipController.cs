/*
 * Drives equipment evolution for the current hero. SetTargetEquip picks the item and builds a
 * preview of the evolved item, while the material list is rebuilt from inventory on every read.
 * TryEvolution checks currency and materials before calling Evolution. When materials fall short,
 * GetNeedJoker converts the missing amounts by grade into a count of one substitute item, and the
 * player confirms before Evolution(2) runs. A sorted set of evolvable items, filled by
 * CheckEvolutionAble and emptied by ClearEvolutionAbleItems, tells whether any item can evolve
 * now.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class EvolveEquipController
{
	public EquipmentItem _TargetEquip
	{
		get;
		protected set;
	}

    public EquipmentItem _OutcomeEquip
    {
        get;
        protected set;
    }

    public bool _AddNewOption
    {
        get;
        protected set;
    }

    public List<EquipItemOption> _NewOptionList
    {
        get;
        protected set;
    }

    public List<EvolotionResourceInfo> _EvolutionResourceInfoList
    {
        // Rebuilt from inventory on every access, so each read repeats all lookups and reflects
        // current amounts.
        get { return GetEvolutionResourceInfoList(_TargetEquip); }
    }

    public int _Price_HeroCoin
    {
        get
        {
            // The discount applies only while the event exists: event value 20 turns 1000 into
            // RoundToInt(1000 * 0.8) = 800.
            EventInfo eventInfo = SingletonGameObjectBase<EventManager>.Instance.GetEventTypeCode(EventInfo.EventTypeCode.DailyDownNeedEvolveHeroCoin);
            if (eventInfo != null)
            {
                float discount = (100 - ((DailyEventInfo)eventInfo)._EventValue) * 0.01f;
                return Mathf.RoundToInt(_TargetEquip._ItemTableInfo.GetEvolvePriceHeroCoin * discount);
            }

            return _TargetEquip._ItemTableInfo.GetEvolvePriceHeroCoin;
        }
    }

    public int _Price_Gold
    {
        get { return _TargetEquip._ItemTableInfo.GetEvolvePriceGold; }
    }


    public bool SetTargetEquip(string itemSerial)
	{
		// A non-equipment item becomes null through the as cast.
		_TargetEquip = SingletonBase<ItemManager>.Instance.GetItem(
													SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq,
													itemSerial) as EquipmentItem;
		if(_TargetEquip == null)
			return false;

		// On a false result, _TargetEquip may still hold the looked-up item or null, and the
		// preview is not rebuilt.
		if(!_TargetEquip._ItemTableInfo.ComposeAble)
			return false;

        MakeOutcomeItem();
		return true;
	}



    public bool ResetTargetEquip()
    {
        // Re-reads the current target by its serial; with no target, it looks up an empty serial.
        return SetTargetEquip( _TargetEquip != null ? _TargetEquip._ItemSerialCode : string.Empty);
    }

    void MakeOutcomeItem()
    {
        if (_TargetEquip._ItemTableInfo.EvolutionItemCode > 0)
        {
            _OutcomeEquip = new EquipmentItem(_TargetEquip._ItemTableInfo.EvolutionItemCode, 1);
            _OutcomeEquip.SetLevel(_TargetEquip._Level);
            // The enchant level, not the code, is passed, so the outcome gets the matching code
            // from its own table.
            _OutcomeEquip.SetReinforceLv(_TargetEquip._EnchantLevel);            
        }
        else
        {
            _OutcomeEquip = null;
        }
    }

	public bool IsEnoughResource()
	{
		return IsEnoughResource(_EvolutionResourceInfoList);
	}

	bool IsEnoughResource(List<EvolotionResourceInfo> evolutionResourceInfoList)
	{
        // A slot with a code but no held item fails, and so does a held item below its need (need
        // 4, hold 3); a slot with code 0 and no item passes.
        for (int ii = 0; ii < evolutionResourceInfoList.Count; ++ii)
        {
            if (evolutionResourceInfoList[ii]._ItemCode > 0)
            {
                if (evolutionResourceInfoList[ii]._ResourceItem == null)
                    return false;
            }

            if (evolutionResourceInfoList[ii]._ResourceItem != null)
            {
                if (evolutionResourceInfoList[ii]._NeedCount > evolutionResourceInfoList[ii]._ResourceItem._Amount)
                    return false;
            }
        }

        return true;
	}

	List<EvolotionResourceInfo> GetEvolutionResourceInfoList(ItemBase item)
    {
        var evolutionResourceInfoList = new List<EvolotionResourceInfo>();
        
        // Exactly five slots are read, so both table arrays need at least five entries.
        const int resourceCodeCount = 5;
        int[] evolutionMaterialCode = item._ItemTableInfo.EvolutionMaterialCodes;
        int[] evolutionMaterialAmount = item._ItemTableInfo.EvolutionMaterialCounts;
        
        for (int i = 0; i < resourceCodeCount; ++i)
        {
            // Every slot is looked up, including code 0, and the result may be null.
            var resourceItem = SingletonBase<ItemManager>.Instance.FindItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, evolutionMaterialCode[i]);
            EvolotionResourceInfo info = new EvolotionResourceInfo(evolutionMaterialCode[i], evolutionMaterialAmount[i], resourceItem);
            evolutionResourceInfoList.Add(info);
        }

        return evolutionResourceInfoList;
    }
    
    ResourceItemInfo[] GetResourceItemInfo()
    {
		return GetResourceItemInfo(_EvolutionResourceInfoList);
    }

	ResourceItemInfo[] GetResourceItemInfo(List<EvolotionResourceInfo> evolutionResourceInfoList)
	{
		List<ResourceItemInfo> list = new List<ResourceItemInfo>();

		for (int ii = 0; ii < evolutionResourceInfoList.Count; ++ii)
		{
			// Only slots with a code and a held item yield a serial and amount pair.
			if (evolutionResourceInfoList[ii]._ItemCode > 0)
			{
				if (evolutionResourceInfoList[ii]._ResourceItem != null)
				{
					list.Add(new ResourceItemInfo(evolutionResourceInfoList[ii]._ResourceItem._ItemSerialCode, 
													_EvolutionResourceInfoList[ii]._NeedCount));
				}
			}
		}

		return list.ToArray();
	}

	public void TryEvolution()
	{
		// A currency shortfall shows the warning and stops before materials are checked.
		if (!SingletonBase<GameInfo>.Instance.IsPossiblePurchase(_Price_Gold, 0, _Price_HeroCoin))
		{
			UISystemFadeOutPopUp.Warning(920801015);
			return;
		}

		if (!IsEnoughResource())
		{
			int curJokerCount;
			int needJoker = GetNeedJoker(out curJokerCount);
			// The popup appears only when a positive count is needed and owned; otherwise the
			// method returns without evolving.
			if (needJoker > 0 && curJokerCount >= needJoker)
			{
				// The confirm action calls Evolution(2) on the controller held by ItemManager.
				UISystemPopUp.Show(new SystemPopupInfo(920853007, 
																() => SingletonBase<ItemManager>.Instance._EvolveEquipController.Evolution(2),
																null,
																UISystemPopUp.ButtonTextCode.OK,
																UISystemPopUp.ButtonTextCode.Cancel,
																null,
																needJoker.ToString("N0"), curJokerCount.ToString("N0")));
			}
            return;
        }

        SingletonBase<ItemManager>.Instance._EvolveEquipController.Evolution(1);
	}

	public void Evolution(int evolveType)
	{
		// Evolution is also called directly from the popup, so the currency check is repeated
		// here.
		if (!SingletonBase<GameInfo>.Instance.IsPossiblePurchase(_Price_Gold, 0, _Price_HeroCoin))
			return;

		switch (evolveType)
		{
			case 1:
				if (IsEnoughResource())
				{
					EquipmentItem prevItem = _TargetEquip;
					ProtocolManager.Instance.itemProtocol.RequestEquipEvolve(_TargetEquip._ItemIdx,
						(bool ret) =>
						{
							// A failed request leaves stats and UI untouched.
							if (!ret)
								return;

							SingletonGameObjectBase<CharacterManager>.Instance._Hero.RefreshGs();
                            UIEquipUpgradeResult.Create(UIEquipUpgradeResult.ResultType.Evolution, _TargetEquip, prevItem);
							SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UIEquipEvolve.GetDefaultName());
						});
				}
				break;
			case 2:
				if (!IsEnoughResource())
				{
					int curJokerCount;
					int needJokerCount = GetNeedJoker(out curJokerCount);

					if (curJokerCount >= needJokerCount && needJokerCount > 0)
					{
						List<EvolotionResourceInfo> resourceInfoList = SingletonBase<ItemManager>.Instance._EvolveEquipController._EvolutionResourceInfoList;
						System.Collections.ArrayList currencyList = new System.Collections.ArrayList();
						System.Collections.ArrayList resultDatalist = new System.Collections.ArrayList();

						ItemBase jokerItem = SingletonBase<ItemManager>.Instance.FindItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, 120710001);
						if (jokerItem != null)
						{
							resultDatalist.Add(jokerItem._ItemSequence);
							resultDatalist.Add(needJokerCount);
						}
                        else
                        {
                            return;
                        }

						currencyList.Add(resultDatalist);
					}
				}
				break;
			case 3:
				if (!IsEnoughResource())
				{
					int curJokerCount;
					int needJokerCount = GetNeedJoker(out curJokerCount);

					if (needJokerCount > 0)
					{
						List<EvolotionResourceInfo> resourceInfoList = SingletonBase<ItemManager>.Instance._EvolveEquipController._EvolutionResourceInfoList;
						System.Collections.ArrayList currencyList = new System.Collections.ArrayList();
						System.Collections.ArrayList resultDatalist = new System.Collections.ArrayList();

						ItemBase jokerItem = SingletonBase<ItemManager>.Instance.FindItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, 120710001);
						if (jokerItem != null)
						{
							resultDatalist.Add(jokerItem._ItemSequence);
							resultDatalist.Add(jokerItem._Amount);
							currencyList.Add(resultDatalist);
							curJokerCount = jokerItem._Amount;
						}
						else
							curJokerCount = 0;

						int jokerGemPrice = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(120710001, "price_gem");
						// Missing substitutes are priced in gems: need 10, owning 4 and a price of
						// 5 give 30.
						int needJokerGem = (needJokerCount - curJokerCount) * jokerGemPrice;
						if (SingletonBase<GameInfo>.Instance._userInfo._Gem._Value < needJokerGem)
                        {
							UISystemPopUp.ShowNotEnoughGem(UICashShop.PopupCashShop);
						}
					}
				}
				break;
		}
	}

	/// <summary>
	/// Maps the serial to the sequence of each item that can evolve now, ordered by serial.
	/// </summary>
	SortedDictionary<string, int> _evolutionAbleItems = new SortedDictionary<string, int>();

	public void ClearEvolutionAbleItems()
	{
		_evolutionAbleItems.Clear();
	}

	public bool CheckEvolutionAbleItems(List<EquipmentItem> itemList)
	{
		for (int ii = 0; ii < itemList.Count; ++ii)
		{
			CheckEvolutionAble(itemList[ii]);
		}

		return false;
	}

	public bool CheckEvolutionAble(EquipmentItem equipmentItem)
	{
		if (!IsEvolutionAble(equipmentItem))
			return false;

		// Add throws on a serial already present, so ClearEvolutionAbleItems has to run before the
		// same items are checked again.
		_evolutionAbleItems.Add(equipmentItem._ItemSerialCode, equipmentItem._ItemSequence);
		return true;
	}

	public bool IsEvolutionAble(EquipmentItem equipmentItem)
	{
		if (equipmentItem == null) return false;

		if (!equipmentItem.IsEvolutionAbleItem())
			return false;

		// Reads materials for the given item, not for the current target.
		List<EvolotionResourceInfo> evolutionResourceInfoList = GetEvolutionResourceInfoList(equipmentItem);
		if (!IsEnoughResource(evolutionResourceInfoList))
			return false;

		return true;
	}

	public bool IsExistEvolutionAbleItem()
	{
		if (_evolutionAbleItems.Count > 0)
			return true;

		return false;
	}

	public string GetEvolutionAbleItemSeq()
	{
		if (_evolutionAbleItems.Count > 0)
		{
			// Returns the first serial in sort order, not the stored sequence.
			var itr = _evolutionAbleItems.Keys.GetEnumerator();
			itr.MoveNext();
			return itr.Current;
		}

		return string.Empty;
	}

	public bool CheatEvolution(int itemCode)
	{
		ItemBase item = SingletonBase<ItemManager>.Instance.FindItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, itemCode);

		if (item == null) return false;
		if (item._ItemTableInfo.EvolutionItemCode <= 0) return false;

		// Makes this item the target, so _EvolutionResourceInfoList reads its materials.
		SetTargetEquip(item._ItemSerialCode);

		List<Constants.RequestCreateItemInfo> requestInfoList = new List<Constants.RequestCreateItemInfo>();
		for (int ii = 0; ii < _EvolutionResourceInfoList.Count; ++ii)
		{
			Constants.RequestCreateItemInfo createInfo = new Constants.RequestCreateItemInfo(_EvolutionResourceInfoList[ii]._ItemCode, 
																							_EvolutionResourceInfoList[ii]._NeedCount, 
																							false);
			requestInfoList.Add(createInfo);
		}

		List<TempItemInfo> tempInfoList = new List<TempItemInfo>();
		TempItemInfo tempInfo = null;
		for (int ii = 0; ii < requestInfoList.Count; ++ii)
		{
			tempInfo = SingletonBase<ItemManager>.Instance.GetTempItemInfo_SerchInven(requestInfoList[ii]._ItemCode, requestInfoList[ii]._Amount, requestInfoList[ii]._IsEquip);
			if (tempInfo != null && tempInfo._ItemCode > 0)
				tempInfoList.Add(tempInfo);
		}

		return true;
	}

	/// <summary>
	/// Returns the substitute count needed to cover all material gaps: -2 if a grade has no
	/// conversion value, -1 if the list is empty. curCount gets the held substitute amount.
	/// </summary>
	public int GetNeedJoker(out int curCount)
	{
		curCount = 0;
		ItemBase item = SingletonBase<ItemManager>.Instance.FindItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, 
																	120710001);
		if (item != null && item._Amount > 0)
		{
			curCount = item._Amount;
		}

		if (_EvolutionResourceInfoList.Count > 0)
		{
			int needJokerCount = 0;

			for (int ii = 0, maxCount = _EvolutionResourceInfoList.Count; ii < maxCount; ++ii)
			{
				if (_EvolutionResourceInfoList[ii]._ResourceItem == null && _EvolutionResourceInfoList[ii]._ItemCode > 0)
				{
					// For a material not held at all, the full need is converted: need 3 at value
					// 5 adds 15.
					ItemTableInfo itemInfo = new ItemTableInfo(_EvolutionResourceInfoList[ii]._ItemCode);
					int strGrade = itemInfo.GradeInt;
					float converJoker = 0f;

					if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(800403000 + strGrade, "value"))
					{
						converJoker = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData((800403000 + strGrade), "value");
						needJokerCount += Convert.ToInt32(converJoker) * _EvolutionResourceInfoList[ii]._NeedCount;
					}
					else
					{
						return -2;
					}
				}
				else if (_EvolutionResourceInfoList[ii]._ResourceItem != null)
				{
					if (_EvolutionResourceInfoList[ii]._NeedCount > _EvolutionResourceInfoList[ii]._ResourceItem._Amount)
					{
						int strGrade = _EvolutionResourceInfoList[ii]._ResourceItem._ItemTableInfo.GradeInt;
						float converJoker = 0f;

						if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(800403000 + strGrade, "value"))
						{
							converJoker = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData((800403000 + strGrade), "value");
							// For a held material that falls short, only the gap is converted:
							// need 4, holding 1, at value 2 adds 6.
							needJokerCount += Convert.ToInt32(converJoker) * (_EvolutionResourceInfoList[ii]._NeedCount - _EvolutionResourceInfoList[ii]._ResourceItem._Amount);
						}
						else
						{
							return -2;
						}
					}
				}
			}

			return needJokerCount;
		}

		return -1;
	}
}
