/*
 * Carries the item-related traffic between the game client and its server. Process reads the
 * command number from each response and hands the response to one Receive method. That method
 * pulls out the data field and writes it into shared singletons such as ItemManager, GameInfo,
 * CharacterManager, QuestManager and UIControlManager, usually in this order: item data, then
 * currencies, then quest events and UI refreshes. The Request methods build an outgoing payload,
 * either a ProtocolData with user, server and character keys or a plain dictionary of nested
 * ArrayLists. They send it through NetworkManager and register the optional callback under the
 * returned request id with SetProcessAfterEvent.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using Constants.Networks;
using Protocols = Constants.Networks.Protocols;

public class ItemProtocol : ProtocolBase
{
	/// <summary>
	/// Values run from 0 to 3 in declaration order, starting with ITEM_REMOVE at 0.
	/// </summary>
	public enum UpdateItem
	{
		ITEM_REMOVE= 0,
		ITEM_ADD,
		ITEM_CHANGE_INFO,
		ITEM_CHANGE_COUNT,
	}

	/// <summary>
	/// RequestBuyItems sends (int)buyType as the second element of the "Gacha" list, so these
	/// numbers go over the wire. Normal is 0, Post 1 and so on up to MileageGacha at 4, and
	/// reordering the members changes what the server receives.
	/// </summary>
	public enum BuyType
	{
		Normal = 0,
		Post,
		CashGacha,
		FreeGacha,
		MileageGacha,
	}

	/// <summary>
	/// RequestItemDecompose sends (int)type as item_disassemble_type, so Normal goes out as 1 and
	/// Grade as 2.
	/// </summary>
	public enum DecomposeType
	{
		Normal = 1,
		Grade = 2,
	}

	/// <summary>
	/// ReceiveItemDecompose casts disassemble_result straight into this enum. A C# enum cast does
	/// not check its range, so a value such as 4 still becomes a DecomposeResultType and is passed
	/// on to the decompose screens.
	/// </summary>
	public enum DecomposeResultType
	{
		Normal = 1,
		Big = 2,
		GreatBig = 3,
	}

	public ItemProtocol()
	{
	}
		
	/// <summary>
	/// Left empty, so error responses routed to this protocol cause no item, currency or UI change
	/// here.
	/// </summary>
	public override void Error(Dictionary<string, object> receivedData)
	{
	}
	
	/// <summary>
	/// Runs the base handling first, then dispatches on the command number. Commands not listed in
	/// the switch fall through and are ignored.
	/// </summary>
	public override void Process(Dictionary<string, object> receivedData)
	{
		base.Process(receivedData);
	
		// The command entry must be present, because the Dictionary indexer throws when the key is
		// absent. Its value is converted with Convert.ToInt32 before the cast, so boxed numeric
		// types of any width or numeric strings are accepted.
		Protocols.Item proc = (Protocols.Item)Convert.ToInt32(receivedData[ProtocolKey.Command]);
		switch (proc)
		{
		case Protocols.Item.InformCharacterItems:
			ReceiveInformCharacterItems(receivedData);						
			break;
		case Protocols.Item.AddInven:
			ReceiveAddInven(receivedData);
			break;
		case Protocols.Item.CharacterEquipChange:
			ReceiveCharacterEquipChange(receivedData);
			break;
		case Protocols.Item.EquipLevelup:
			ReceiveEquipLevelup(receivedData);
			break;
		case Protocols.Item.EquipEvolve:
			ReceiveEquipEvolve(receivedData);
			break;
		case Protocols.Item.DecomposeItem:			
			ReceiveItemDecompose(receivedData);			
			break;
		case Protocols.Item.PieceProducedItem:
			ReceivePieceProducedItem(receivedData);
			break;
		case Protocols.Item.EvolveMatarialCreate:
			ReceiveEvolveMaterialCreate(receivedData);
			break;
		case Protocols.Item.Sell:
			ReceiveItemSell(receivedData);
			break;
		case Protocols.Item.Used:
			ReceiveItemUsed(receivedData);
			break;
		case Protocols.Item.Enchant:
			ReceiveItemEnchant(receivedData);
			break;
		case Protocols.Item.OptionChange:
			ReceiveItemOptionChange(receivedData);
			break;
		case Protocols.Item.OptionChangeRevert:
			ReceiveItemOptionChangeRevert(receivedData);
			break;
		}
	}

	/// <summary>
	/// Shared by the level-up, evolve, material-create, sell, enchant and option-change handlers.
	/// Each currency key is optional and only the keys present are written. A null data field
	/// returns before the property list refresh.
	/// </summary>
	private void ParseGoldData(Dictionary<string, object> data_field)
	{
		if (data_field == null)
		{
			return;
		}

		if (data_field.ContainsKey("cash"))
		{
			// 보유 캐시(루비)
			SingletonBase<GameInfo>.Instance._userInfo.SetGem(Convert.ToInt32(data_field["cash"]));
		}

		if (data_field.ContainsKey("gold"))
		{
			// 보유 골드
			SingletonGameObjectBase<CharacterManager>.Instance._Hero.SetProperty_gold(Convert.ToInt32(data_field["gold"]));
		}

		if (data_field.ContainsKey("hero_coin"))
		{
			// 보유 히로코인
			SingletonGameObjectBase<CharacterManager>.Instance._Hero.SetProperty_herocoin(Convert.ToInt32(data_field["hero_coin"]));
		}

		// Passes the received total to SetProperty_powder. ReceiveItemDecompose does not use this
		// path; it hands its powder amounts to GameInfo.AddPowder instead.
		if (data_field.ContainsKey("fairy_powder"))
		{
			SingletonGameObjectBase<CharacterManager>.Instance._Hero.SetProperty_powder(Convert.ToInt32(data_field["fairy_powder"]));
		}

		// Runs once after all the keys, even when none of them was present, so the currency
		// display is redrawn after every non-null call.
		SingletonGameObjectBase<UIControlManager>.Instance.RefreshPropertyList();
	}

	/// <summary>
	/// 캐릭터 장비&인벤 정보 갱신
	/// </summary>
	public void ReceiveInformCharacterItems(Dictionary<string, object> receivedData)
	{
		// A response without a data field, or with one that is not a string-keyed dictionary,
		// returns quietly and leaves the item state unchanged.
		if (!receivedData.ContainsKey(ProtocolKey.DataField))
		{
			return;
		}

		Dictionary<string, object> data_field = receivedData[ProtocolKey.DataField] as Dictionary<string, object>;
		if (data_field == null)
		{
			return;
		}

		// Hands the whole data field to ParseItemData. Every other handler in this class uses
		// ParseUpdateItemData for partial updates.
		SingletonBase<ItemManager>.Instance.ParseItemData(data_field);
	}

	/// <summary>
	/// 인벤토리 칸 오픈 응답 처리
	/// </summary>
	/// <param name="receivedData"></param>
	private void ReceiveAddInven(Dictionary<string, object> receivedData)
	{
		if (!receivedData.ContainsKey(ProtocolKey.DataField))
		{
			return;
		}

		Dictionary<string, object> data_field = receivedData[ProtocolKey.DataField] as Dictionary<string, object>;

		// These locals only hold the converted values for the setters; they stay 0 when their key
		// is absent, and they are not used after that.
		int currentGem = 0;
		int currentGold = 0;

		if (data_field.ContainsKey("cash"))
		{
			currentGem = Convert.ToInt32(data_field["cash"]);
			SingletonBase<GameInfo>.Instance._userInfo.SetGem(currentGem);
		}

		if (data_field.ContainsKey("gold"))
		{
			currentGold = Convert.ToInt32(data_field["gold"]);
			SingletonGameObjectBase<CharacterManager>.Instance._Hero.SetProperty_gold(currentGold);
		}

		// The slot update happens only when inven_kind is present. inven_code is optional and
		// defaults to 0.
		int invenKind = 0;
		if (data_field.ContainsKey("inven_kind"))
		{
			invenKind = Convert.ToInt32(data_field["inven_kind"]);

			// The inventory is looked up by the current hero's sequence. When none is found, the
			// remapping and slot update are skipped, but the popup and bag refresh below still
			// run.
			CharacterInventory characterInventory = SingletonBase<ItemManager>.Instance.GetInventory<CharacterInventory>(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
			int invenCode = 0;
			if (data_field.ContainsKey("inven_code"))
			{
				invenCode = Convert.ToInt32(data_field["inven_code"]);
			}

			if (characterInventory != null)
			{
				// Index 재배치 ( 1.장비, 2.비늘, 3.보석, 4.기타 )
				switch (invenKind)
				{
					// The server's kind codes are remapped to category numbers. For example, a
					// response with inven_kind 21 becomes 3 and selects InventoryCategory 3.
					// Values other than 11, 21, 31 and 41 are cast unchanged, so 2 stays 2.
					case 11:
						invenKind = 1;
						break;
					case 21:
						invenKind = 3;
						break;
					case 31:
						invenKind = 4;
						break;
					case 41:
						invenKind = 2;
						break;
				}

				// The category lookup can return null for a number that has no inventory info, in
				// which case the slot code is not written.
				InventoryInfo inventory = characterInventory.GetInvenInfo((InventoryCategory)invenKind);
				if (inventory != null)
				{
					inventory.SetOpenSlotCode(invenCode);
				}
			}
		}

		// Both calls run for every response that has a data field, whether or not any slot was
		// updated.
		UISystemFadeOutPopUp.Confirm(920848102, null);
		UICharacterState.CallBagRefresh();
	}

	/// <summary>
	/// 착용 교환 처리
	/// </summary>
	private void ReceiveCharacterEquipChange(Dictionary<string, object> receivedData)
	{
		if (!receivedData.ContainsKey(ProtocolKey.DataField))
		{
			return;
		}

		Dictionary<string, object> data_field = receivedData[ProtocolKey.DataField] as Dictionary<string, object>;

		// 장착해제되는것과, 입는것 
		// item_equip : 장착해제
		// item_wearing : 착용
		string itemEquipSerial = string.Empty;
		// Each serial stays as an empty string when its key is missing, and SwapEquip receives
		// that empty string.
		string itemWearingSerial = string.Empty;

		if (data_field.ContainsKey("item_equip"))
		{
			itemEquipSerial = data_field["item_equip"].ToString();
		}

		if (data_field.ContainsKey("item_wearing"))
		{
			itemWearingSerial = data_field["item_wearing"].ToString();
		}

		// The serial being taken off is passed first and the serial being put on second.
		// GetInventory's result is used directly, with no null check.
		SingletonBase<ItemManager>.Instance.GetInventory(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq).SwapEquip(itemEquipSerial, itemWearingSerial);

		UICharacterState.CallBagRefresh();
	}

	/// <summary>
	/// 아이템 분해(강화) 결과
	/// </summary>
	private void ReceiveItemDecompose(Dictionary<string, object> receivedData)
	{
		if (!receivedData.ContainsKey(ProtocolKey.DataField))
		{
			return;
		}
		//		result : 결과
		//disassemble_result : 분해결과(1. 일반, 2. 좋음, 3. 매우 좋음)
		//fairy_powder	: 요정가루  - 대박 보너스 포함
		//luxury_fairy_powder  : 고급 요정가루 - 대박 보너스 포함
		//item_remove : 사용된 아이템

		Dictionary<string, object> data_field = receivedData[ProtocolKey.DataField] as Dictionary<string, object>;
		// Each missing piece logs an error and returns before anything is written. A response that
		// lacks any one of the four required keys therefore leaves inventory, powder, quest state
		// and UI untouched.
		if (data_field == null)
		{
			Debug.LogError("recvData is null");
			return;
		}

		if (!data_field.ContainsKey("disassemble_result"))
		{
			Debug.LogError("not contains key : disassemble_result");
			return;
		}

		if (!data_field.ContainsKey("fairy_powder"))
		{
			Debug.LogError("not contains key : fairy_powder");
			return;
		}

		if (!data_field.ContainsKey("luxury_fairy_powder"))
		{
			Debug.LogError("not contains key : luxury_fairy_powder");
			return;
		}

		if (!data_field.ContainsKey("item_remove"))
		{
			Debug.LogError("not contains key : item_remove");
			return;
		}

		// 보너스를 제외한 분해 요정가루 & 고급 분해 요정가루. 추가된 보너스.
		int addPowder = Convert.ToInt32(data_field["fairy_powder"]);
		int addLuxuryPowder = Convert.ToInt32(data_field["luxury_fairy_powder"]);
		// The bonus keys are optional and count as 0 when absent. The four amounts are kept apart
		// so the screens can show base and bonus separately.
		int addPowderBonus = data_field.ContainsKey("fairy_powder_bonus") ? Convert.ToInt32(data_field["fairy_powder_bonus"]) : 0;
		int addLuxuryPowderBonus = data_field.ContainsKey("luxury_fairy_powder_bonus") ? Convert.ToInt32(data_field["luxury_fairy_powder_bonus"]) : 0;

		// The quest event is built from the raw data field before ParseUpdateItemData runs, and
		// only when a DecomposeItem event is registered.
		if (SingletonGameObjectBase<QuestManager>.Instance.IsExistEvent(CommonEventType.DecomposeItem))
		{
			ItemDecomposeEvent evt = new ItemDecomposeEvent(data_field);
			SingletonGameObjectBase<QuestManager>.Instance.OnMessage(this, evt);
		}

		// 분해 결과
		DecomposeResultType result = (DecomposeResultType)Convert.ToInt32(data_field["disassemble_result"]);
	
		// 아이템 정보 갱신하기
		SingletonBase<ItemManager>.Instance.ParseUpdateItemData(data_field);			
		// Base and bonus are summed before adding. For example, fairy_powder 120 with
		// fairy_powder_bonus 30 and luxury_fairy_powder 5 with no bonus key adds 150 and 5.
		SingletonBase<GameInfo>.Instance.AddPowder(addPowder + addPowderBonus, addLuxuryPowder + addLuxuryPowderBonus);			

		// The single-item decompose screen is looked up by its default name. If it is not found,
		// only an error is logged and the code goes on to the batch check.
		string defaultName = UIEquipDecompose.GetDefaultName();
		UIEquipDecompose uiDecompose = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(defaultName) as UIEquipDecompose;
		if (uiDecompose == null)
		{
			Debug.LogError("uiEquipDecompose is null");
		}

		// 다량일때
		string batchDecompose = UIEquipBatchDecompose.GetDefaultName();
		// When the batch screen is open it receives the result and the single-item screen is only
		// reset. Otherwise the single-item screen shows the result. Both paths skip uiDecompose
		// when it is null.
		if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(batchDecompose))
		{
			UIEquipBatchDecompose uiBatch = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(batchDecompose) as UIEquipBatchDecompose;
			uiBatch.SetResponseData(addPowder, addPowderBonus, addLuxuryPowder, addLuxuryPowderBonus, result);
			if (uiDecompose != null)
			{
				uiDecompose.Reset();
			}
		}
		else if (uiDecompose != null)
		{
			uiDecompose.SetResponseData(addPowder, addPowderBonus, addLuxuryPowder, addLuxuryPowderBonus, result);
		}

		// The level-up screen is refreshed only if it is open. The character state screen below is
		// refreshed in every case that gets this far.
		if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIEquipLevelUp.GetDefaultName()))
		{
			SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UIEquipLevelUp.GetDefaultName());
		} 

		SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UICharacterState.GetDefaultName());
	}

	/// <summary>
	/// 레벨업(조합) 결과
	/// </summary>
	private void ReceiveEquipLevelup(Dictionary<string, object> receivedData)
	{
		if (!receivedData.ContainsKey(ProtocolKey.DataField))
		{
			return;
		}

		Dictionary<string, object> data_field = receivedData[ProtocolKey.DataField] as Dictionary<string, object>;
		
		// Item data is applied before currencies, and both are applied before the quest event. The
		// event is built from the same data field.
		SingletonBase<ItemManager>.Instance.ParseUpdateItemData(data_field);
	
		ParseGoldData(data_field);

		if (SingletonGameObjectBase<QuestManager>.Instance.IsExistEvent(CommonEventType.ItemLevelUp))
		{
			ItemLevelUpEvent evt = new ItemLevelUpEvent(data_field);
			SingletonGameObjectBase<QuestManager>.Instance.OnMessage(this, evt);
		}
	}

	/// <summary>
	/// 진급(진화) 결과
	/// serial_code : 진급된(된려다 실패한) 아이템의 유니크 코드
	/// </summary>
	private void ReceiveEquipEvolve(Dictionary<string, object> receivedData)
	{
		if (!receivedData.ContainsKey(ProtocolKey.DataField))
		{
			return;
		}

		Dictionary<string, object> data_field = receivedData[ProtocolKey.DataField] as Dictionary<string, object>;
		SingletonBase<ItemManager>.Instance.ParseUpdateItemData(data_field);
	
		// Item and currency updates are applied before the serial check, so they take effect even
		// when serial_code is missing or empty. In those cases the evolve controller and the quest
		// are not notified.
		ParseGoldData(data_field);

		if (!data_field.ContainsKey("serial_code"))
		{
			return;
		}
		string serialCode = data_field["serial_code"].ToString();
		if (serialCode == string.Empty)
		{
			return;
		}
		
		// The evolve controller is pointed at the returned serial before the quest event is
		// raised.
		SingletonBase<ItemManager>.Instance._EvolveEquipController.SetTargetEquip(serialCode);

		if (SingletonGameObjectBase<QuestManager>.Instance.IsExistEvent(CommonEventType.ItemEvolve))
		{
			ItemEvolveEvent evt = new ItemEvolveEvent(serialCode);
			SingletonGameObjectBase<QuestManager>.Instance.OnMessage(this, evt);
		}
	}

	/// <summary>
	/// 조각아이템 제조
	/// item_add : 인벤토리에 추가된 아이템 코드
	/// </summary>
	private void ReceivePieceProducedItem(Dictionary<string, object> receivedData)
	{
		if (!receivedData.ContainsKey(ProtocolKey.DataField))
		{
			return;
		}

		Dictionary<string, object> data_field = receivedData[ProtocolKey.DataField] as Dictionary<string, object>;
		// Only item data is updated here; this handler does not call ParseGoldData.
		SingletonBase<ItemManager>.Instance.ParseUpdateItemData(data_field);
		
		if (!data_field.ContainsKey("serial_code"))
		{
			return;
		}

		string serialCode = data_field["serial_code"].ToString();
		if (serialCode == string.Empty)
		{
			return;
		}
		// The result popup is created only when a non-empty serial_code came back.
		UIEquipUpgradeResult.Create(UIEquipUpgradeResult.ResultType.PieceProduced, serialCode);
		
	}

	/// <summary>
	/// 진화제작물 조합 처리
	/// </summary>
	private void ReceiveEvolveMaterialCreate(Dictionary<string, object> receivedData)
	{
		if (!receivedData.ContainsKey(ProtocolKey.DataField))
		{
			return;
		}

		Dictionary<string, object> data_field = receivedData[ProtocolKey.DataField] as Dictionary<string, object>;
		// Items first, then currencies, then a redraw of the character state screen.
		// ReceiveItemSell below follows the same order.
		SingletonBase<ItemManager>.Instance.ParseUpdateItemData(data_field);

		ParseGoldData(data_field);

		SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UICharacterState.GetDefaultName());
	}

	/// <summary>
	/// 판매 처리
	/// </summary>
	private void ReceiveItemSell(Dictionary<string, object> receivedData)
	{
		if (!receivedData.ContainsKey(ProtocolKey.DataField))
		{
			return;
		}

		Dictionary<string, object> data_field = receivedData[ProtocolKey.DataField] as Dictionary<string, object>;
		// The sold items are updated or removed through ParseUpdateItemData, and the sale proceeds
		// arrive through the gold keys read by ParseGoldData.
		SingletonBase<ItemManager>.Instance.ParseUpdateItemData(data_field);

		ParseGoldData(data_field);

		SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UICharacterState.GetDefaultName());

	}

	/// <summary>
	/// 사용 처리
	/// </summary>
	private void ReceiveItemUsed(Dictionary<string, object> receivedData)
	{
		if (!receivedData.ContainsKey(ProtocolKey.DataField))
		{
			return;
		}

		Dictionary<string, object> data_field = receivedData[ProtocolKey.DataField] as Dictionary<string, object>;

		// 아이템 정보 갱신
		SingletonBase<ItemManager>.Instance.ParseUpdateItemData(data_field);

		if (data_field.ContainsKey("stamina"))
		{
			// The received stamina is the first argument and 0 is passed as the second. The
			// property list is redrawn only when stamina was in the response.
			SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info.SetStaminaInfo(Convert.ToInt32(data_field["stamina"]), 0);
			SingletonGameObjectBase<UIControlManager>.Instance.RefreshPropertyList();
		}

		// The character state screen is redrawn only in the MyVillage and Square scenes. In any
		// other scene the method returns after the item and stamina updates.
		if (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType != SceneType.MyVillage &&
			SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType != SceneType.Square)
		{
			return;
		}

		SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UICharacterState.GetDefaultName());
	}

	/// <summary>
	/// 강화 결과 처리
	/// </summary>
	private void ReceiveItemEnchant(Dictionary<string, object> receivedData)
	{
		if (!receivedData.ContainsKey(ProtocolKey.DataField))
		{
			return;
		}

		Dictionary<string, object> data_field = receivedData[ProtocolKey.DataField] as Dictionary<string, object>;

		SingletonBase<ItemManager>.Instance.ParseUpdateItemData(data_field);
		ParseGoldData(data_field);

		// Mileage is written straight into the reinforce controller before the serial check, so it
		// is stored even when serial_code is missing or empty.
		if (data_field.ContainsKey("mileage"))
		{
			SingletonBase<ItemManager>.Instance._ReinforceEquipController._mileage = Convert.ToInt32(data_field["mileage"]);
		}

		if (!data_field.ContainsKey("serial_code"))
		{
			return;
		}

		string serialCode = data_field["serial_code"].ToString();
		if (serialCode == string.Empty)
		{
			return;
		}

		// Success defaults to false when enchant_result is absent. Any value other than 1, for
		// example 0 or 2, also counts as failure.
		bool isSuccess = false;

		if (data_field.ContainsKey("enchant_result"))
		{
			// 강화 결과에 따른 성공 실패, 1이면 성공
			isSuccess = Convert.ToInt32(data_field["enchant_result"]) == 1;
		}

		// CompleteEnchant is called for both outcomes, with isSuccess telling it which one
		// occurred.
		SingletonBase<ItemManager>.Instance._ReinforceEquipController.CompleteEnchant(serialCode, isSuccess);

		// The quest event is raised only for a successful enchant, and only when an ItemEnchant
		// event is registered.
		if (SingletonGameObjectBase<QuestManager>.Instance.IsExistEvent(CommonEventType.ItemEnchant) && isSuccess)
		{
			ItemEnchantEvent evt = new ItemEnchantEvent(serialCode);
			SingletonGameObjectBase<QuestManager>.Instance.OnMessage(this, evt);
		}
	}

	/// <summary>
	/// 옵션 변경 요청
	/// </summary>
	/// <param name="targetIdx">대상 아이템 인덱스</param>
	/// <param name="lock1">'1'번 옵션 잠금</param>
	/// <param name="lock2">'2'번 옵션 잠금</param>
	/// <param name="lock3">'3'번 옵션 잠금</param>
	/// <param name="afterEvent">후처리 함수(서버응답 처리 후)</param>
	public void RequestItemOptionChange(int targetIdx, bool lock1, bool lock2, bool lock3, Action<bool> afterEvent = null)
	{	
		// The same four header keys (ZenvalorID, user sequence, server ID and current hero
		// sequence) open every ProtocolData request in this class.
		ProtocolData sendData = new ProtocolData();
		sendData.AddData(ProtocolKey.ZenvalorID, SingletonBase<GameInfo>.Instance._userInfo._ZenvalorID);
		sendData.AddData(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
		sendData.AddData(ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
		sendData.AddData(ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);

		sendData.AddData("item_idx", targetIdx);

		// Each lock flag is sent as 1 when true and 0 when false.
		sendData.AddData("option1_lock", (lock1 ? 1 : 0));
		sendData.AddData("option2_lock", (lock2 ? 1 : 0));
		sendData.AddData("option3_lock", (lock3 ? 1 : 0));

		int requestID = NetworkManager.instance.SendRequest(40015, sendData, true);

		// The request id returned by SendRequest ties afterEvent to this request. afterEvent may
		// be null, which is its default.
		SetProcessAfterEvent(requestID, afterEvent);		
	}

	/// <summary>
	/// 옵션 변경 전 옵션으로 되돌리기(유지) 요청
	/// </summary>
	public void RequestItemOptionChangeRevert(int targetIdx, Action<bool> afterEvent = null)
	{
		ProtocolData sendData = new ProtocolData();
		sendData.AddData(ProtocolKey.ZenvalorID, SingletonBase<GameInfo>.Instance._userInfo._ZenvalorID);
		sendData.AddData(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
		sendData.AddData(ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
		sendData.AddData(ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);

		sendData.AddData("item_idx", targetIdx);

		// Only the item index is sent; this request carries no lock flags.
		int requestID = NetworkManager.instance.SendRequest(40016, sendData, true);

		SetProcessAfterEvent(requestID, afterEvent);

	}

	/// <summary>
	/// 옵션 변경 응답
	/// </summary>
	private void ReceiveItemOptionChange(Dictionary<string, object> receivedData)
	{
		if (!receivedData.ContainsKey(ProtocolKey.DataField))
		{
			return;
		}

		Dictionary<string, object> data_field = receivedData[ProtocolKey.DataField] as Dictionary<string, object>;

		// 아이템 정보 갱신
		SingletonBase<ItemManager>.Instance.ParseUpdateItemData(data_field);

		// Option changes can change currencies, so ParseGoldData runs after the item update. The
		// revert handler below updates items only.
		ParseGoldData(data_field);
	}

	/// <summary>
	/// 옵션 변경 취소(이전 옵션으로 되돌리기) 응답
	/// </summary>
	private void ReceiveItemOptionChangeRevert(Dictionary<string, object> receivedData)
	{
		if (!receivedData.ContainsKey(ProtocolKey.DataField))
		{
			return;
		}

		Dictionary<string, object> data_field = receivedData[ProtocolKey.DataField] as Dictionary<string, object>;
		SingletonBase<ItemManager>.Instance.ParseUpdateItemData(data_field);
	}

	/// <summary>
	/// 강화요청
	/// </summary>
	/// <param name="itemIdx">대상 아이템 인벤 순번</param>
	/// <param name="isSuccessAid">성공보조 사용 여부(true : 사용)</param>
	/// <param name="isFailAid">실패보조 사용 여부 (true : 사용)</param>
	/// <param name="isMileage">에픽무기 마일리지 사용 여부 (true : 사용)</param>
	/// <param name="afterEvent">후처리 함수(서버응답 처리 후)</param>
	public void RequestItemEnchant(int itemIdx, bool isSuccessAid, bool isFailAid, bool isMileage, Action<bool> afterEvent = null)
	{
		ProtocolData sendData = new ProtocolData();
		sendData.AddData(ProtocolKey.ZenvalorID, SingletonBase<GameInfo>.Instance._userInfo._ZenvalorID);
		sendData.AddData(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
		sendData.AddData(ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
		sendData.AddData(ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);

		sendData.AddData("item_idx", itemIdx);
		// Each flag is sent as 1 or 0. The payload keys list the fail aid before the success aid,
		// which is the reverse of the parameter order, so callers must match by key and not by
		// position.
		sendData.AddData("use_fail_aid_item", (isFailAid ? 1 : 0));
		sendData.AddData("use_success_aid_item", (isSuccessAid ? 1 : 0));
		sendData.AddData("use_mileage", (isMileage ? 1 : 0));

		int requestID = NetworkManager.instance.SendRequest(40012, sendData, true);
		SetProcessAfterEvent(requestID, afterEvent);		
	}

	/// <summary>
	/// 본인 인벤토리 리스트 요청
	/// </summary>
	/// <param name="afterEvent">후처리 함수(서버응답 처리 후)</param>
	public void RequestInvenItems(Action<bool> afterEvent = null)
	{
		// Carries only the common header and no item fields. The response is expected to come back
		// as InformCharacterItems and be handled by ReceiveInformCharacterItems.
		ProtocolData sendData = new ProtocolData();
		sendData.AddData(ProtocolKey.ZenvalorID, SingletonBase<GameInfo>.Instance._userInfo._ZenvalorID);
		sendData.AddData(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
		sendData.AddData(ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
		sendData.AddData(ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);

		int requestID = NetworkManager.instance.SendRequest(40001, sendData, true);

		SetProcessAfterEvent(requestID, afterEvent);
	}

	/// <summary>
	/// 인벤토리 획득 (오픈)
	/// </summary>
	/// <param name="invenCode">인벤토리 종류 코드(1.장비, 2.비늘, 3.보석, 4.기타) </param>
	/// <param name="afterEvent">후처리 함수(서버응답 처리 후)</param>
	public void RequestAddInven(int invenCode, Action<bool> afterEvent = null)
	{
		ProtocolData sendData = new ProtocolData();
		sendData.AddData(ProtocolKey.ZenvalorID, SingletonBase<GameInfo>.Instance._userInfo._ZenvalorID);
		sendData.AddData(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
		sendData.AddData(ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
		sendData.AddData(ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
		// The caller's code is sent as inven_kind. ReceiveAddInven remaps whatever kind the server
		// returns before choosing the inventory category.
		sendData.AddData("inven_kind", invenCode);

		int requestID = NetworkManager.instance.SendRequest(40002, sendData, true);

		SetProcessAfterEvent(requestID, afterEvent);
	}

	/// <summary>
	/// 착용 교환 요청
	/// </summary>
	/// <param name="targetIdx">대상 아이템 인덱스</param>
	/// <param name="afterEvent">후처리 함수(서버응답 처리 후)</param>
	public void RequestCharacterEquipChange(int targetIdx, Action<bool> afterEvent = null)
	{
		ProtocolData sendData = new ProtocolData();
		sendData.AddData(ProtocolKey.ZenvalorID, SingletonBase<GameInfo>.Instance._userInfo._ZenvalorID);
		sendData.AddData(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
		sendData.AddData(ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
		sendData.AddData(ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);

		// Only one item index is sent. The response names both the item being unequipped and the
		// item being worn.
		sendData.AddData("item_idx", targetIdx);

		int requestID = NetworkManager.instance.SendRequest(40003, sendData, true);

		SetProcessAfterEvent(requestID, afterEvent);
	}

	/// <summary>
	/// 아이템 분해 요청
	/// </summary>
	/// <param name="items">대상 아이템 목록</param>
	/// <param name="type">단일/다중(등급기준) 분해</param>
	/// <param name="afterEvent">후처리 함수(서버응답 처리 후)</param>
	public void RequestItemDecompose(List<ItemBase> items, DecomposeType type, Action<bool> afterEvent = null)
	{
		ProtocolData sendData = new ProtocolData();

		sendData.AddData(ProtocolKey.ZenvalorID, SingletonBase<GameInfo>.Instance._userInfo._ZenvalorID);
		sendData.AddData(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
		sendData.AddData(ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
		sendData.AddData(ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);

		//분해요청 요소
		//item_idx : 아이템 인덱스
		//item_disassemble_type : 분해 유형(1. 일반, 2. 등급기준)


		ArrayList items_idx = new ArrayList();
		// Collects each item's _ItemIdx in list order into a single array under item_idx. An empty
		// list sends an empty array.
		for(int i = 0; i < items.Count; ++i)
		{
			items_idx.Add(items[i]._ItemIdx);
		}

		sendData.AddData("item_idx", items_idx);
		// The command number 40006 is also used by the RequestDecomposeItem overloads, which send
		// a plain dictionary with resource and money lists instead.
		sendData.AddData("item_disassemble_type", (int)type);

		int requestID = NetworkManager.instance.SendRequest(40006, sendData, true);

		SetProcessAfterEvent(requestID, afterEvent);

	}

	/// <summary>
	/// 레벨업 요청
	/// </summary>
	/// <param name="itemIdx">대상 아이템 idx</param>
	/// <param name="composeLvType">일반 조합 1, 복합 조합 2</param>
	/// <param name="afterEvent">후처리 함수(서버응답 처리 후)</param>
	public void RequestEquipLevelup(int itemIdx, int composeLvType, Action<bool> afterEvent = null)
	{
		ProtocolData sendData = new ProtocolData();
		sendData.AddData(ProtocolKey.ZenvalorID, SingletonBase<GameInfo>.Instance._userInfo._ZenvalorID);
		sendData.AddData(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
		sendData.AddData(ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
		sendData.AddData(ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);

		sendData.AddData("item_idx", itemIdx);
		// composeLvType goes out unchanged as levelup_type; per the documentation above, 1 is
		// normal and 2 is compound.
		sendData.AddData("levelup_type", composeLvType);

		int requestID = NetworkManager.instance.SendRequest(40004, sendData, true);

		SetProcessAfterEvent(requestID, afterEvent);
	}

	/// <summary>
	/// 진급요청
	/// </summary>
	/// <param name="itemIdx">대상 아이템 인벤 순번</param>
	/// <param name="afterEvent">후처리 함수(서버응답 처리 후)</param>
	public void RequestEquipEvolve(int itemIdx, Action<bool> afterEvent = null)
	{
		ProtocolData sendData = new ProtocolData();
		sendData.AddData(ProtocolKey.ZenvalorID, SingletonBase<GameInfo>.Instance._userInfo._ZenvalorID);
		sendData.AddData(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
		sendData.AddData(ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
		sendData.AddData(ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);

		sendData.AddData("item_idx", itemIdx);

		int requestID = NetworkManager.instance.SendRequest(40005, sendData, true);

		SetProcessAfterEvent(requestID, afterEvent);
	}

	/// <summary>
	/// 조각아이템 제조
	/// </summary>
	/// <param name="itemCode">아이템 코드</param>
	/// <param name="afterEvent">후처리 함수(서버응답 처리 후)</param>
	public void RequestPieceProducedItem(int itemCode, Action<bool> afterEvent = null)
	{
		ProtocolData sendData = new ProtocolData();
		sendData.AddData(ProtocolKey.ZenvalorID, SingletonBase<GameInfo>.Instance._userInfo._ZenvalorID);
		sendData.AddData(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
		sendData.AddData(ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
		sendData.AddData(ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);

		sendData.AddData("item_code", itemCode);

		int requestID = NetworkManager.instance.SendRequest(40007, sendData, true);

		SetProcessAfterEvent(requestID, afterEvent);
	}

	/// <summary>
	/// 진화제작물조합
	/// </summary>
	/// <param name="itemCode">강화석 레시피 중 1택 아이템 코드</param>
	/// <param name="afterEvent">후처리 함수(서버응답 처리 후)</param>
	public void RequestEvolveMaterialCreate(int itemCode, Action<bool> afterEvent = null)
	{
		ProtocolData sendData = new ProtocolData();
		sendData.AddData(ProtocolKey.ZenvalorID, SingletonBase<GameInfo>.Instance._userInfo._ZenvalorID);
		sendData.AddData(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
		sendData.AddData(ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
		sendData.AddData(ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);

		sendData.AddData("item_code", itemCode);

		int requestID = NetworkManager.instance.SendRequest(40008, sendData, true);

		SetProcessAfterEvent(requestID, afterEvent);
	}

	/// <summary>
	/// 아이템 판매 요청
	/// </summary>
	/// <param name="itemIdx">대상 아이템 순번</param>
	/// <param name="itemCode">대상 아이템 코드</param>
	/// <param name="count">판매할 수량(default : 1)</param>
	/// <param name="afterEvent">후처리 함수(서버응답 처리 후)</param>
	public void RequestSellItem(int itemIdx, int itemCode, int count = 1, Action<bool> afterEvent = null)
	{
		ProtocolData sendData = new ProtocolData();
		sendData.AddData(ProtocolKey.ZenvalorID, SingletonBase<GameInfo>.Instance._userInfo._ZenvalorID);
		sendData.AddData(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
		sendData.AddData(ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
		sendData.AddData(ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);

		sendData.AddData("item_idx", itemIdx);
		sendData.AddData("item_code", itemCode);
		sendData.AddData("item_count", count);

		int requestID = NetworkManager.instance.SendRequest(40010, sendData, true);

		SetProcessAfterEvent(requestID, afterEvent);
	}

	/// <summary>
	/// 아이템 사용 요청
	/// </summary>
	/// <param name="itemIdx">대상 아이템 순번</param>
	/// <param name="itemCode">대상 아이템 코드</param>
	/// <param name="count">사용할 수량(default : 1)</param>
	/// <param name="afterEvent">후처리 함수(서버응답 처리 후)</param>
	public void RequestUseItem(int itemIdx, int itemCode, int count = 1, Action<bool> afterEvent = null)
	{
		ProtocolData sendData = new ProtocolData();
		sendData.AddData(ProtocolKey.ZenvalorID, SingletonBase<GameInfo>.Instance._userInfo._ZenvalorID);
		sendData.AddData(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
		sendData.AddData(ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
		sendData.AddData(ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);

		sendData.AddData("item_idx", itemIdx);
		sendData.AddData("item_code", itemCode);
		sendData.AddData("item_count", count);

		int requestID = NetworkManager.instance.SendRequest(40011, sendData, true);

		SetProcessAfterEvent(requestID, afterEvent);
	}


	/// <summary>
	/// 내 전체 아이템 정보 요청
	/// </summary>
	public void RequestInformItems(int charSeq, int equipType, int tapType, Action<bool> afterEvent = null)
	{
		// Unlike the ProtocolData requests above, this dictionary carries only the user and
		// character sequences as header and uses the two-argument SendRequest.
		Dictionary<string, object> protocol = new Dictionary<string, object>();
		protocol.Add(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
		protocol.Add(ProtocolKey.CharacterSeq, charSeq);
		// TabType is added only when tapType is nonzero. EquipType is always sent, including 0.
		if (tapType != 0)
		protocol.Add("TabType", tapType);
		protocol.Add("EquipType", equipType);

		int requestID = NetworkManager.instance.SendRequest(4100, protocol);

		SetProcessAfterEvent(requestID, afterEvent);
	}

	/// <summary>
	/// 다른 사용자 장비/인벤 정보 요청
	/// </summary>
	public void RequestInformItemsPlayer(int toUserSeq, int toCharacterSeq, Action<bool> afterEvent = null)
	{
		// The indicator is shown before sending. Combining a null Action with a method by +=
		// yields a delegate for that method, so the registered callback is non-null even when the
		// caller passed none.
		UILoadingIndicator.Show(0f);
		afterEvent += HideLodingIndicator;

		Dictionary<string, object> protocol = new Dictionary<string, object>();
		protocol.Add(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
		protocol.Add("ToUserSeq", toUserSeq);
		protocol.Add("ToCharacterSeq", toCharacterSeq);

		int requestID = NetworkManager.instance.SendRequest(4103, protocol);

		SetProcessAfterEvent(requestID, afterEvent);
	}


	/// <summary>
	/// 아이템 생성 요청
	/// </summary>
	public void RequestCreateItem(ItemBase[] itemInfoList, Action<bool> afterEvent = null)
	{
	}

	/// <summary>
	/// 아이템 구입 요청
	/// </summary>
	public void RequestBuyItem(string itemSerial, int code, int amount, int[] options, int gold, int gem, int heroCoin, Action<bool> afterEvent = null, int seed = 0)
	{
		Dictionary<string, object> protocol = new Dictionary<string, object>();
		protocol.Add(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
		protocol.Add(ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
		
		// The Item entry is one flat list: serial, code, amount, then every option in order. For
		// example, options {5, 7} give [serial, code, amount, 5, 7].
		ArrayList itemInfo = new ArrayList();

		itemInfo.Add(itemSerial);
		itemInfo.Add(code);
		itemInfo.Add(amount);

		for (int option = 0; option < options.Length; option++)
		{
			itemInfo.Add(options[option]);
		}
		protocol.Add("Item", itemInfo);
		// Arguments are passed in the order gem, gold, heroCoin, 0, which differs from this
		// method's parameter order.
		ArrayList money = MakeMoneyPaket(gem, gold, heroCoin, 0);
		protocol.Add("money", money);

		// Here the request is sent before the indicator is shown. The callback is extended before
		// SetProcessAfterEvent registers it, so the registered delegate includes
		// HideLodingIndicator.
		int requestID = NetworkManager.instance.SendRequest(4201, protocol);

		UILoadingIndicator.Show(0f);
		afterEvent += HideLodingIndicator;

		SetProcessAfterEvent(requestID, afterEvent);
	}

	/// <summary>
	/// 일괄 구매 사용 함수(가챠, 우편 보관함 등)
	/// </summary>
	/// <param name="buyType">상점, 우편, 이벤트 여부</param>
	/// <param name="addMileage">구입에 따른 마일리지 증가분</param>
	/// <param name="boxIndex">가챠박스의 인덱스</param>
	public void RequestBuyItems(TempItemInfo[] itemInfoList, int gem, int gold, int coin, int gachaCode, BuyType buyType, int addMileage, int boxIndex, Action<bool> afterEvent = null)
	{
		// The Gacha list has fixed positions: gacha code, buy type number, added mileage and box
		// index.
		ArrayList gachInfoList = new ArrayList();
		gachInfoList.Add(gachaCode);
		gachInfoList.Add((int)buyType);
		gachInfoList.Add(addMileage);
		gachInfoList.Add(boxIndex);

		Dictionary<string, object> protocol = new Dictionary<string, object>();
		protocol.Add(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
		protocol.Add(ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
		protocol.Add("Gacha", gachInfoList);

		ArrayList list = new ArrayList();
		// A null item array still sends an empty Item list, so the request always carries the key.
		if (itemInfoList == null)
		{ }
		else
		{
			for (int i = 0; i < itemInfoList.Length; i++)
			{
				ArrayList itemInfo = new ArrayList();
				// Negative item sequences are sent as 0; for example, -1 becomes 0. Each item
				// becomes its own nested list of sequence, code, amount and then its options.
				if (itemInfoList[i]._ItemSequence < 0)
					itemInfo.Add(0);
				else
					itemInfo.Add(itemInfoList[i]._ItemSequence);
				itemInfo.Add(itemInfoList[i]._ItemCode);
				itemInfo.Add(itemInfoList[i]._Amount);

				for (int option = 0; option < itemInfoList[i]._options.Length; option++)
				{
					itemInfo.Add(itemInfoList[i]._options[option]);
				}
				list.Add(itemInfo);
			}
		}
		protocol.Add("Item", list);

		ArrayList money = MakeMoneyPaket(gem, gold, coin, 0);
		protocol.Add("money", money);

		int requestID = NetworkManager.instance.SendRequest(4202, protocol);

		UILoadingIndicator.Show(0f);
		afterEvent += HideLodingIndicator;

		SetProcessAfterEvent(requestID, afterEvent);
	}

	/// <summary>
	/// 장비 탈착 요청
	/// </summary>
	public void RequestMoveItem(string itemSerial, int equipType, Action<bool> afterEvent = null)
	{
		Dictionary<string, object> protocol = new Dictionary<string, object>();
		protocol.Add(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
		protocol.Add(ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
		// The item serial is a string under item_seq. RequestEquipItem below sends an int under
		// the same key.
		protocol.Add("item_seq", itemSerial);
		protocol.Add("EquipType", equipType);


		int requestID = NetworkManager.instance.SendRequest(4301, protocol);

		UILoadingIndicator.Show(0f);
		afterEvent += HideLodingIndicator;

		SetProcessAfterEvent(requestID, afterEvent);
	}

	/// <summary>
	/// 재료 합성 요청
	/// </summary>
	public void RequestComposingItem(int itemSeq, int deltaCompositGrade, int deltaCompositExp, ResourceItemInfo[] resourceList, int gold, int gem, Action<bool> afterEvent = null)
	{
		Dictionary<string, object> protocol = new Dictionary<string, object>();
		protocol.Add(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
		protocol.Add(ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);

		// Item holds exactly three values: sequence, grade delta and experience delta. Resources
		// follow as [serial, amount] pairs.
		ArrayList itemInfo = new ArrayList();
		itemInfo.Add(itemSeq);
		itemInfo.Add(deltaCompositGrade);
		itemInfo.Add(deltaCompositExp);

		protocol.Add("Item", itemInfo);

		ArrayList resourceInfo = new ArrayList();

		for (int i = 0; i < resourceList.Length; i++)
		{
			ArrayList info = new ArrayList();
			info.Add(resourceList[i]._MaterialSerial);
			info.Add(resourceList[i]._NeedAmount);

			resourceInfo.Add(info);
		}

		protocol.Add("resource", resourceInfo);

		ArrayList money = MakeMoneyPaket(gem, gold, 0, 0);
		protocol.Add("money", money);

		// In this method the indicator is shown and the callback extended before the request is
		// sent.
		UILoadingIndicator.Show(0f);
		afterEvent += HideLodingIndicator;

		int requestID = NetworkManager.instance.SendRequest(4306, protocol);

		SetProcessAfterEvent(requestID, afterEvent);
	}

	/// <summary>
	/// 진화 요청
	/// </summary>
	public void RequestEvolutionItem(int itemSeq, int resultCode, int[] options, List<EvolotionResourceInfo> resourceItemInfo, ArrayList costArray, ArrayList assistResourceArray, Action<bool> afterEvent = null)
	{
		Dictionary<string, object> protocol = new Dictionary<string, object>();
		protocol.Add(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
		protocol.Add(ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);

		ArrayList itemInfo = new ArrayList();
		itemInfo.Add(itemSeq);
		itemInfo.Add(resultCode);
		for (int i = 0; i < options.Length; i++)
		{
			itemInfo.Add(options[i]);
		}


		protocol.Add("Item", itemInfo);

		ArrayList resourceInfo = new ArrayList();

		for (int i = 0; i < resourceItemInfo.Count; i++)
		{
			// Entries without a resource item are skipped, so resourceInfo can be shorter than
			// resourceItemInfo.
			if (resourceItemInfo[i]._ResourceItem == null)
				continue;

			ArrayList info = new ArrayList();

			info.Add(resourceItemInfo[i]._ResourceItem._ItemSequence);

			// The sent amount is the smaller of the needed count and the owned amount. Needing 10
			// while owning 4 sends 4; needing 3 while owning 8 sends 3.
			if (resourceItemInfo[i]._NeedCount > resourceItemInfo[i]._ResourceItem._Amount)
			{
				info.Add(resourceItemInfo[i]._ResourceItem._Amount);
			}
			else
			{
				info.Add(resourceItemInfo[i]._NeedCount);
			}

			resourceInfo.Add(info);
		}

		protocol.Add("resource", resourceInfo);


		// The assist list and the cost list are forwarded exactly as the caller built them;
		// MakeMoneyPaket is not used here.
		protocol.Add("AssistResource", assistResourceArray);
		protocol.Add("money", costArray);

		UILoadingIndicator.Show(0f);

		afterEvent += HideLodingIndicator;
		// CheckEvent is appended after HideLodingIndicator. A multicast delegate invokes its
		// methods in the order they were added, after the caller's own handler.
		afterEvent += CheckEvent;

		int requestID = NetworkManager.instance.SendRequest(4307, protocol);

		SetProcessAfterEvent(requestID, afterEvent);
	}

	/// <summary>
	/// 강화 요청
	/// </summary>
	public void RequestForgeItem(int itemSeq, int itemCode, int itemLevel, int itemExp, int equip, int forge, int itemAmount, int optionChangeCount, int[] options, ResourceItemInfo[] resourceList, int protectSeq, int protectAmount, int gold, int gem, Action<bool> afterEvent = null)
	{
		Dictionary<string, object> protocol = new Dictionary<string, object>();
		protocol.Add(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
		protocol.Add(ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);

		ArrayList resourceInfo = new ArrayList();

		for (int i = 0; i < resourceList.Length; i++)
		{
			ArrayList info = new ArrayList();
			info.Add(resourceList[i]._MaterialSerial);
			info.Add(resourceList[i]._NeedAmount);

			resourceInfo.Add(info);
		}

		protocol.Add("resource", resourceInfo);

		ArrayList resourceInfo2 = new ArrayList();

		// The protection pair is sent only when both the sequence and the amount are positive.
		// Otherwise DefResource goes out as an empty list.
		if (protectSeq > 0 && protectAmount > 0)
		{
			ArrayList info = new ArrayList();
			info.Add(protectSeq);
			info.Add(protectAmount);

			resourceInfo2.Add(info);
		}
		protocol.Add("DefResource", resourceInfo2);

		// Item fields are sent in this fixed order: sequence, code, level, experience, equip,
		// forge, amount and option change count, followed by every option.
		ArrayList itemInfo = new ArrayList();
		itemInfo.Add(itemSeq);
		itemInfo.Add(itemCode);
		itemInfo.Add(itemLevel);
		itemInfo.Add(itemExp);
		itemInfo.Add(equip);
		itemInfo.Add(forge);
		itemInfo.Add(itemAmount);
		itemInfo.Add(optionChangeCount);

		for (int i = 0; i < options.Length; i++)
			itemInfo.Add(options[i]);


		protocol.Add("Item", itemInfo);

		ArrayList money = MakeMoneyPaket(gem, gold, 0, 0);
		protocol.Add("money", money);

		int requestID = NetworkManager.instance.SendRequest(4302, protocol);

		UILoadingIndicator.Show(0f);

		afterEvent += HideLodingIndicator;
		afterEvent += CheckEvent;

		SetProcessAfterEvent(requestID, afterEvent);
	}

	/// <summary>
	/// 장비 착용 요청
	/// </summary>
	public void RequestEquipItem(int itemSeq, int partsNum, Action<bool> afterEvent = null)
	{
		Dictionary<string, object> protocol = new Dictionary<string, object>();
		protocol.Add(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
		protocol.Add(ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);

		// itemSeq is sent as an int here, while RequestMoveItem and RequestDelItem send a string
		// under the same item_seq key.
		protocol.Add("item_seq", itemSeq);
		protocol.Add("EquipType", partsNum);

		int requestID = NetworkManager.instance.SendRequest(4305, protocol);

		UILoadingIndicator.Show(0f);
		afterEvent += HideLodingIndicator;

		SetProcessAfterEvent(requestID, afterEvent);
	}

	/// <summary>
	/// 아이템 삭제 요청
	/// </summary>
	public void RequestDelItem(string itemSerial, Action<bool> afterEvent = null)
	{
		Dictionary<string, object> protocol = new Dictionary<string, object>();
		protocol.Add(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
		protocol.Add(ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
		protocol.Add("item_seq", itemSerial);

		int requestID = NetworkManager.instance.SendRequest(4400, protocol);

		UILoadingIndicator.Show(0f);
		afterEvent += HideLodingIndicator;


		SetProcessAfterEvent(requestID, afterEvent);
	}

	/// <summary>
	/// 일괄 판매 요청
	/// </summary>
	public void RequestSellItems(List<ItemAmountInfo> sellItems, int gold, int gem, Action<bool> afterEvent)
	{
		Dictionary<string, object> protocol = new Dictionary<string, object>();
		protocol.Add(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
		protocol.Add(ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);

		ArrayList itemArray = new ArrayList();

		// Each entry is a [sequence, amount] pair. afterEvent has no default value here, so
		// callers must pass one, which may be null.
		for (int i = 0; i < sellItems.Count; i++)
		{
			ArrayList item = new ArrayList();
			item.Add(sellItems[i]._ItemSeq);
			item.Add(sellItems[i]._Amount);

			itemArray.Add(item);
		}

		protocol.Add("Item", itemArray);

		ArrayList money = MakeMoneyPaket(gem, gold, 0, 0);
		protocol.Add("money", money);

		int requestID = NetworkManager.instance.SendRequest(4402, protocol);

		UILoadingIndicator.Show(0f);
		afterEvent += HideLodingIndicator;

		SetProcessAfterEvent(requestID, afterEvent);
	}

	/// <summary>
	/// 아이템 옵션 변경 요청
	/// </summary>
	public void RequestChangeItemOption(int itemSeq, int itemCode, int[] options, int gold, int gem, int optionCount, Action<bool> afterEvent)
	{
		// Fills in the current hero's sequence and forwards the call to the overload below.
		RequestChangeItemOption(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, itemSeq, itemCode, options, gold, gem, optionCount, afterEvent);
	}
	public void RequestChangeItemOption(int charSeq, int itemSeq, int itemCode, int[] options, int gold, int gem, int optionCount, Action<bool> afterEvent)
	{
		Dictionary<string, object> protocol = new Dictionary<string, object>();
		protocol.Add(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
		protocol.Add(ProtocolKey.CharacterSeq, charSeq);
		// The option count is sent at the top level, not inside the Item list. The Item list holds
		// sequence, code and then every option.
		protocol.Add("Count", optionCount);

		ArrayList item = new ArrayList();
		item.Add(itemSeq);
		item.Add(itemCode);

		for (int i = 0; i < options.Length; i++)
		{
			item.Add(options[i]);
		}

		protocol.Add("Item", item);

		ArrayList money = MakeMoneyPaket(gem, gold, 0, 0);
		protocol.Add("money", money);

		UILoadingIndicator.Show(0f);

		afterEvent += HideLodingIndicator;

		int requestID = NetworkManager.instance.SendRequest(4308, protocol);

		SetProcessAfterEvent(requestID, afterEvent);
	}

	/// <summary>
	/// 일괄 분해 요청
	/// </summary>
	public void RequestDecomposeItem(ResourceItemInfo[] resourceList, int powder, Action<bool> afterEvent = null)
	{
		// Fills in the current user and hero sequences. Both decompose overload pairs send command
		// 40006, show no loading indicator, and put the powder in the last money slot.
		RequestDecomposeItem(SingletonBase<GameInfo>.Instance._userInfo._Sequence, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, resourceList, powder, afterEvent);
	}
	public void RequestDecomposeItem(int userSeq, int charSeq, ResourceItemInfo[] resourceList, int powder, Action<bool> afterEvent = null)
	{
		Dictionary<string, object> protocol = new Dictionary<string, object>();
		protocol.Add(ProtocolKey.UserSeq, userSeq);
		protocol.Add(ProtocolKey.CharacterSeq, charSeq);

		ArrayList resourceInfo = new ArrayList();

		for (int i = 0; i < resourceList.Length; i++)
		{
			ArrayList info = new ArrayList();
			info.Add(resourceList[i]._MaterialSerial);
			info.Add(resourceList[i]._NeedAmount);

			resourceInfo.Add(info);
		}

		protocol.Add("resource", resourceInfo);

		// Gem, gold and coin are 0, so only the powder amount is sent in the money packet.
		protocol.Add("money", MakeMoneyPaket(0, 0, 0, powder));

		int requestID = NetworkManager.instance.SendRequest(40006, protocol);

		SetProcessAfterEvent(requestID, afterEvent);
	}
	public void RequestDecomposeItem(List<ItemAmountInfo> itemAmountList, int powder, Action<bool> afterEvent = null)
	{
		RequestDecomposeItem(SingletonBase<GameInfo>.Instance._userInfo._Sequence, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, itemAmountList, powder, afterEvent);
	}
	public void RequestDecomposeItem(int userSeq, int charSeq, List<ItemAmountInfo> itemAmountList, int powder, Action<bool> afterEvent = null)
	{
		Dictionary<string, object> protocol = new Dictionary<string, object>();
		protocol.Add(ProtocolKey.UserSeq, userSeq);
		protocol.Add(ProtocolKey.CharacterSeq, charSeq);

		ArrayList resourceArray = new ArrayList();
		int size = itemAmountList.Count;
		// Builds the resource list from the item amounts as [sequence, amount] pairs, using the
		// same shape as the ResourceItemInfo overload.
		for (int i = 0; i < size; ++i)
		{
			ArrayList item = new ArrayList();
			item.Add(itemAmountList[i]._ItemSeq);
			item.Add(itemAmountList[i]._Amount);

			resourceArray.Add(item);
		}

		protocol.Add("resource", resourceArray);

		protocol.Add("money", MakeMoneyPaket(0, 0, 0, powder));

		int requestID = NetworkManager.instance.SendRequest(40006, protocol);

		SetProcessAfterEvent(requestID, afterEvent);
	}

	/// <summary>
	/// 일괄 강화 요청
	/// </summary>
	public void RequestAlchemyItem(TempItemInfo[] tempItemArray, int powder, Action<bool> afterEvent = null)
	{
		// Fills in the current user and hero sequences and forwards the call to the overload
		// below.
		RequestAlchemyItem(SingletonBase<GameInfo>.Instance._userInfo._Sequence, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, tempItemArray, powder, afterEvent);
	}
	public void RequestAlchemyItem(int userSeq, int charSeq, TempItemInfo[] tempItemArray, int powder, Action<bool> afterEvent = null)
	{
		Dictionary<string, object> protocol = new Dictionary<string, object>();
		protocol.Add(ProtocolKey.UserSeq, userSeq);
		protocol.Add(ProtocolKey.CharacterSeq, charSeq);

		ArrayList resourceArray = new ArrayList();

		if (tempItemArray == null)
		{ }
		else
		{
			for (int i = 0; i < tempItemArray.Length; i++)
			{
				ArrayList item = new ArrayList();
				// Negative sequences are sent as 0, as in RequestBuyItems. Each entry also has the
				// part number between code and amount, so it holds one more fixed field than a
				// RequestBuyItems entry.
				if (tempItemArray[i]._ItemSequence < 0)
					item.Add(0);
				else
					item.Add(tempItemArray[i]._ItemSequence);
				item.Add(tempItemArray[i]._ItemCode);
				item.Add((int)tempItemArray[i]._Parts);
				item.Add(tempItemArray[i]._Amount);

				for (int option = 0; option < tempItemArray[i]._options.Length; option++)
				{
					item.Add(tempItemArray[i]._options[option]);
				}
				resourceArray.Add(item);
			}
		}

		protocol.Add("Item", resourceArray);
		protocol.Add("money", MakeMoneyPaket(0, 0, 0, powder));

		UILoadingIndicator.Show(0f);
		afterEvent += HideLodingIndicator;

		int requestID = NetworkManager.instance.SendRequest(4502, protocol);

		SetProcessAfterEvent(requestID, afterEvent);
	}

	/// <summary>
	/// 일괄 옵션변경 요청
	/// </summary>
	public void RequestChangeOptionPostItem(List<TempItemInfo> changeOptionInfoList, Action<bool> afterEvent = null)
	{
		Dictionary<string, object> protocol = new Dictionary<string, object>();
		protocol.Add(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
		protocol.Add(ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);

		ArrayList itemList = new ArrayList();

		for (int i = 0; i < changeOptionInfoList.Count; i++)
		{
			ArrayList item = new ArrayList();
			// Sequences are sent unchanged here; unlike the bulk buy and alchemy requests,
			// negatives are not replaced with 0.
			item.Add(changeOptionInfoList[i]._ItemSequence);
			item.Add(changeOptionInfoList[i]._ItemCode);
			for (int option = 0; option < changeOptionInfoList[i]._options.Length; option++)
			{
				item.Add(changeOptionInfoList[i]._options[option]);
			}
			itemList.Add(item);
		}

		protocol.Add("Item", itemList);

		UILoadingIndicator.Show(0f);
		afterEvent += HideLodingIndicator;

		int requestID = NetworkManager.instance.SendRequest(4309, protocol);

		SetProcessAfterEvent(requestID, afterEvent);
	}

	/// <summary>
	/// 레이드 제작 요청
	/// </summary>
	public void RequestRaidItemCraft(ArrayList itemArray, ArrayList resourceArray, Action<bool> afterEvent = null)
	{
		Dictionary<string, object> protocol = new Dictionary<string, object>();
		protocol.Add(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
		protocol.Add(ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);

		// Both lists are forwarded exactly as given. This request and RequestRaidMaterialExtract
		// show no loading indicator.
		protocol.Add("Item", itemArray);
		protocol.Add("resource", resourceArray);

		int requestID = NetworkManager.instance.SendRequest(4600, protocol);

		SetProcessAfterEvent(requestID, afterEvent);
	}

	/// <summary>
	/// 레이드 소환재료 추출
	/// </summary>
	public void RequestRaidMaterialExtract(ArrayList itemArray, ArrayList resourceArray, Action<bool> afterEvent = null)
	{
		Dictionary<string, object> protocol = new Dictionary<string, object>();
		protocol.Add(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
		protocol.Add(ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);

		protocol.Add("Item", itemArray);
		protocol.Add("resource", resourceArray);

		int requestID = NetworkManager.instance.SendRequest(4601, protocol);

		SetProcessAfterEvent(requestID, afterEvent);
	}

	/// <summary>
	/// 각성 처리
	/// </summary>
	/// <param name="resourcesArray">소모되는 재료들 [CODE, 수량]</param>
	/// <param name="awakeItemArray">각성되는 아이템 [SERIAL, CODE, 변경되는옵션1, 변경되는옵션2, 변경되는옵션3]</param>
	public void RequestEquipAwaken(ArrayList resourcesArray, ArrayList awakeItemArray, Action<bool> afterEvent = null)
	{
		// The resource and item lists are forwarded unchanged in the layouts described above. The
		// indicator is shown only after the request has been sent.
		Dictionary<string, object> sendProtocol = new Dictionary<string, object>();
		sendProtocol.Add(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
		sendProtocol.Add(ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
		sendProtocol.Add("resource", resourcesArray);
		sendProtocol.Add("Item", awakeItemArray);

		int requestID = NetworkManager.instance.SendRequest(4602, sendProtocol);

		UILoadingIndicator.Show(0f);
		afterEvent += HideLodingIndicator;

		SetProcessAfterEvent(requestID, afterEvent);
	}
}
