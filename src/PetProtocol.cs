/*
 * Each pet operation makes the same round trip. A Request method builds a ProtocolData with the
 * identity fields plus its own arguments, sends it, and ties the optional afterEvent to the
 * returned sequence. Process routes the reply by command to the matching Receive method. That
 * method extracts the data field, converts pet dictionaries into PetInfo objects through
 * PetInfo.CreatePetInfo, and hands them to PetManager. Level, evolve and enchant replies also
 * notify QuestManager when it has a listener for that event type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MsgPack.Serialization;

/// <summary>
/// Sends the pet inventory, equip, summon, level, evolve and enchant requests and applies their
/// replies to PetManager. Every request carries the same four identity fields: ZenvalorID, server,
/// user and hero character.
/// </summary>
public class PetProtocol : ProtocolBase
{
	public override void Error(Dictionary<string, object> receivedData)
	{
		base.Error(receivedData);
	}

	public override void Process(Dictionary<string, object> receivedData)
	{
		// The base Process runs before the command switch; commands not listed below get only that
		// base handling.
		base.Process(receivedData);

		var command = (Constants.Networks.Protocols.Pet)(Convert.ToInt32(receivedData[Constants.Networks.ProtocolKey.Command]));
		switch (command)
		{
		case Constants.Networks.Protocols.Pet.PetInven:
			ReceivePetInvenList(receivedData);
			break;
		
		case Constants.Networks.Protocols.Pet.PetEquip:
			ReceivePetEquip(receivedData);
			break;
		
		case Constants.Networks.Protocols.Pet.PetSummon:
			ReceivePetSummon(receivedData);
			break;
		
		case Constants.Networks.Protocols.Pet.PetLevel:
			ReceivePetLevel(receivedData);
			break;
		
		case Constants.Networks.Protocols.Pet.PetEvolve:
			ReceivePetEvolve(receivedData);
			break;
		
		case Constants.Networks.Protocols.Pet.PetEnchant:
			ReceivePetEnchant(receivedData);
			break;
		}
	}

	#region Pet Inventory

	public void RequestPetInvenList()
	{
		// Each overload without afterEvent forwards null, so no completion callback is registered.
		RequestPetInvenList(null);
	}

	/// <summary>
	/// Sends only the identity fields; the full inventory comes back in the reply.
	/// </summary>
	public void RequestPetInvenList(Action<bool> afterEvent)
	{
		var protocolData = new ProtocolData();
		protocolData.AddData(Constants.Networks.ProtocolKey.ZenvalorID, SingletonBase<GameInfo>.Instance._userInfo._ZenvalorID);
		protocolData.AddData(Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
		protocolData.AddData(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
		protocolData.AddData(Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);

		int sequence = NetworkManager.instance.SendRequest((ushort)Constants.Networks.Protocols.Pet.PetInven, protocolData, true);
		SetProcessAfterEvent(sequence, afterEvent);
	}

	private void ReceivePetInvenList(Dictionary<string, object> receivedData)
	{
		var protocolDataField = Constants.Networks.ProtocolUtil.GetProtocolDataField(receivedData, "ReceivePetInvenList Data null");
		// When GetProtocolDataField yields null, PetManager is left untouched and
		// _isRequestPetInfo keeps its previous value.
		if (protocolDataField != null)
		{
			List<int> petEquipSeqList = new List<int>();
			List<PetInfo> tempPetInfoList = new List<PetInfo>();

			// A missing or non-list pets entry is not treated as an error: PetManager still
			// receives empty lists for the hero.
			if (protocolDataField.ContainsKey("pets"))
			{
				ArrayList petInfoList = protocolDataField["pets"] as ArrayList;
				if (petInfoList != null)
				{
					for (int i = 0; i < petInfoList.Count; ++i)
					{
						Dictionary<string, object> petInfo = petInfoList[i] as Dictionary<string, object>;
						if (petInfo != null)
						{
							var newPetInfo = PetInfo.CreatePetInfo(petInfo);
							tempPetInfoList.Add(newPetInfo);
							// Equipped pets are also collected by sequence. For example, pets 11
							// and 14 flagged as equipped produce petEquipSeqList [11, 14]
							// alongside the full list.
							if (newPetInfo._bEquip)
							{
								petEquipSeqList.Add(newPetInfo._petSeq);
							}
						}
					}
				}
			}
			int characterSeq = SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq;
			// The list is stored under the hero's character sequence, and conversion values are
			// then computed for that same hero.
			SingletonGameObjectBase<PetManager>.Instance.SetPetList(characterSeq, petEquipSeqList, tempPetInfoList);
			SingletonGameObjectBase<PetManager>.Instance.SetPetStatConversionValuse(
				SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
			// Set only after a reply containing a data field has been applied.
			PetManager._isRequestPetInfo = true;

			// The status refresh runs last, after PetManager holds the new list and conversion
			// values.
			SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot._StatusRenewal.Refresh();
		}
	}
	#endregion // Pet Inventory

	#region Pet Equip

	public void RequestPetEquip(List<int> petEquipSeqList)
	{
		RequestPetEquip(petEquipSeqList, null);
	}

	/// <summary>
	/// Copies the sequences into an ArrayList for pet_equips. An empty list sends an empty array,
	/// and a null list throws NullReferenceException before anything is sent.
	/// </summary>
	public void RequestPetEquip(List<int> petEquipSeqList, Action<bool> afterEvent)
	{
		var protocolData = new ProtocolData();
		protocolData.AddData(Constants.Networks.ProtocolKey.ZenvalorID, SingletonBase<GameInfo>.Instance._userInfo._ZenvalorID);
		protocolData.AddData(Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
		protocolData.AddData(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
		protocolData.AddData(Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);

		var petArrayList = new ArrayList();
		for (int i = 0; i < petEquipSeqList.Count; ++i)
		{
			petArrayList.Add(petEquipSeqList[i]);
		}
		protocolData.AddData("pet_equips", petArrayList);

		int sequence = NetworkManager.instance.SendRequest((ushort)Constants.Networks.Protocols.Pet.PetEquip, protocolData, true);
		SetProcessAfterEvent(sequence, afterEvent);
	}

	private void ReceivePetEquip(Dictionary<string, object> receivedData)
	{
		var protocolDataField = Constants.Networks.ProtocolUtil.GetProtocolDataField(receivedData, "ReceivePetEquip Data null");
		
		if (protocolDataField == null)
		{
			UnityEngine.Debug.LogError("ReceivePetEquip petData null");
			return;
		}

		// Unlike a null data field, a missing equips key returns without logging.
		if (protocolDataField.ContainsKey("equips") == false)
		{
			return;
		}

		// In this reply, equips is a list of pet dictionaries. Entries that are not dictionaries
		// are skipped, and PetEquipChange receives the rest, possibly an empty list.
		ArrayList petInfoList = protocolDataField["equips"] as ArrayList;
		if (petInfoList != null)
		{
			List<PetInfo> petInfo = new List<PetInfo>();
			for (int i = 0; i < petInfoList.Count; ++i)
			{
				Dictionary<string, object> petMsg = petInfoList[i] as Dictionary<string, object>;
				if (petMsg != null)
				{
					var newPetInfo = PetInfo.CreatePetInfo(petMsg);
					petInfo.Add(newPetInfo);
				}
			}
			SingletonGameObjectBase<PetManager>.Instance.PetEquipChange(petInfo);
		}
	}
	#endregion // Pet Equip

	#region Pet Summon

	public void RequestPetSummon(int petCode)
	{
		RequestPetSummon(petCode, null);
	}

	/// <summary>
	/// Sends pet_code along with the identity fields.
	/// </summary>
	public void RequestPetSummon(int petCode, Action<bool> afterEvent)
	{
		var protocolData = new ProtocolData();
		protocolData.AddData(Constants.Networks.ProtocolKey.ZenvalorID, SingletonBase<GameInfo>.Instance._userInfo._ZenvalorID);
		protocolData.AddData(Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
		protocolData.AddData(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
		protocolData.AddData(Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);

		protocolData.AddData("pet_code", petCode);

		int sequence = NetworkManager.instance.SendRequest((ushort)Constants.Networks.Protocols.Pet.PetSummon, protocolData, true);
		SetProcessAfterEvent(sequence, afterEvent);
	}

	private void ReceivePetSummon(Dictionary<string, object> receivedData)
	{
		var protocolDataField = Constants.Networks.ProtocolUtil.GetProtocolDataField(receivedData, "ReceivePetSummon DataField null");
		if (protocolDataField == null)
		{
			UnityEngine.Debug.LogError("ReceivePetSummon petData null");
			return;
		}

		if (protocolDataField.ContainsKey("equips") == false)
		{
			return;
		}

		// In summon, level, evolve and enchant replies, equips is a single pet dictionary rather
		// than a list. If it arrives as a list, the as cast yields null and the reply is dropped.
		Dictionary<string, object> petInfo = protocolDataField["equips"] as Dictionary<string, object>;
		if (petInfo != null)
		{
			var newPetInfo = PetInfo.CreatePetInfo(petInfo);
			SingletonGameObjectBase<PetManager>.Instance.PetSummonComplete(newPetInfo);
		}
	}
	#endregion // Pet Summon

	#region Pet Level

	public void RequestPetLevel(int petCode, int itemCode, int itemCount)
	{
		RequestPetLevel(petCode, itemCode, itemCount, null);
	}

	/// <summary>
	/// itemCode and itemCount are sent as item_code and item_count next to pet_code.
	/// </summary>
	public void RequestPetLevel(int petCode, int itemCode, int itemCount, Action<bool> afterEvent)
	{
		ProtocolData protocolData = new ProtocolData();
		protocolData.AddData(Constants.Networks.ProtocolKey.ZenvalorID, SingletonBase<GameInfo>.Instance._userInfo._ZenvalorID);
		protocolData.AddData(Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
		protocolData.AddData(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
		protocolData.AddData(Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);

		protocolData.AddData("pet_code", petCode);
		protocolData.AddData("item_code", itemCode);
		protocolData.AddData("item_count", itemCount);

		int sequence = NetworkManager.instance.SendRequest((ushort)Constants.Networks.Protocols.Pet.PetLevel, protocolData, true);
		SetProcessAfterEvent(sequence, afterEvent);
	}

	private void ReceivePetLevel(Dictionary<string, object> receivedData)
	{
		var protocolDataField = Constants.Networks.ProtocolUtil.GetProtocolDataField(receivedData, "ReceivePetLevel DataField null");
		if (protocolDataField == null)
		{
			UnityEngine.Debug.LogError("ReceivePetLevel petData null");
			return;
		}

		if (protocolDataField.ContainsKey("equips") == false)
		{
			return;
		}

		Dictionary<string, object> petInfo = protocolDataField["equips"] as Dictionary<string, object>;
		if (petInfo != null)
		{
			var newPetInfo = PetInfo.CreatePetInfo(petInfo);
			// The material code and its material_item_1_after value are read from the same pet
			// dictionary; a missing key throws KeyNotFoundException.
			int petMaterialCode = Convert.ToInt32(petInfo["material_item_1_code"]);
			int itemNumber = Convert.ToInt32(petInfo["material_item_1_after"]);
			SingletonGameObjectBase<PetManager>.Instance.PetLevelUpComplete(newPetInfo, petMaterialCode, itemNumber);

			// The quest message is sent only if QuestManager reports a PetLevelUp listener, and
			// only after PetManager has applied the level-up.
			if (SingletonGameObjectBase<QuestManager>.Instance.IsExistEvent(CommonEventType.PetLevelUp))
			{
				SingletonGameObjectBase<QuestManager>.Instance.OnMessage(this, new PetLevelUpEvent(newPetInfo._petCode));
			}
		}
	}
	#endregion // Pet Level

	#region Pet Evolve

	public void RequestPetEvolve(int petCode)
	{
		RequestPetEvolve(petCode, null);
	}

	public void RequestPetEvolve(int petCode, Action<bool> afterEvent)
	{
		var protocolData = new ProtocolData();
		protocolData.AddData(Constants.Networks.ProtocolKey.ZenvalorID, SingletonBase<GameInfo>.Instance._userInfo._ZenvalorID);
		protocolData.AddData(Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
		protocolData.AddData(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
		protocolData.AddData(Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);

		protocolData.AddData("pet_code", petCode);

		int sequence = NetworkManager.instance.SendRequest((ushort)Constants.Networks.Protocols.Pet.PetEvolve, protocolData, true);
		SetProcessAfterEvent(sequence, afterEvent);
	}

	private void ReceivePetEvolve(Dictionary<string, object> receivedData)
	{
		var protocolDataField = Constants.Networks.ProtocolUtil.GetProtocolDataField(receivedData, "ReceivePetEvolve DataField null");
		if (protocolDataField == null)
		{
			UnityEngine.Debug.LogError("ReceivePetEvolve petData null");
			return;
		}

		if (protocolDataField.ContainsKey("equips") == false)
		{
			return;
		}

		Dictionary<string, object> petInfo = protocolDataField["equips"] as Dictionary<string, object>;
		if (petInfo != null)
		{
			var newPetInfo = PetInfo.CreatePetInfo(petInfo);
			// The two arrays are index-aligned: petMaterialCode[i] pairs with itemNumber[i] for
			// material slots 1 to 3, so slot 2's code and after value both sit at index 1. All six
			// keys, plus gold_after and herocoin_after, must exist or KeyNotFoundException is
			// thrown.
			int[] petMaterialCode = 
			{
				Convert.ToInt32(petInfo["material_item_1_code"]),
				Convert.ToInt32(petInfo["material_item_2_code"]),
				Convert.ToInt32(petInfo["material_item_3_code"])
			};

			int[] itemNumber = 
			{
				Convert.ToInt32(petInfo["material_item_1_after"]),
				Convert.ToInt32(petInfo["material_item_2_after"]),
				Convert.ToInt32(petInfo["material_item_3_after"])
			};
			int goldNumber = Convert.ToInt32(petInfo["gold_after"]);
			int gemNumber = Convert.ToInt32(petInfo["herocoin_after"]);

			// PetManager receives the new pet state, the material pairs and both currency values
			// before any quest event fires.
			SingletonGameObjectBase<PetManager>.Instance.PetEvolveComplete(newPetInfo, petMaterialCode, itemNumber, goldNumber, gemNumber);

			if (SingletonGameObjectBase<QuestManager>.Instance.IsExistEvent(CommonEventType.PetEvolve))
			{
				SingletonGameObjectBase<QuestManager>.Instance.OnMessage(this, new PetEvolveEvent(newPetInfo._petCode));
			}
		}
	}
	#endregion // Pet Evolve

	#region PetEnchant

	public void RequestPetEnchant(int petCode)
	{
		RequestPetEnchant(petCode, null);
	}

	/// <summary>
	/// Uses the same payload shape as summon and evolve: the identity fields plus pet_code.
	/// </summary>
	public void RequestPetEnchant(int petCode, Action<bool> afterEvent)
	{
		var protocolData = new ProtocolData();
		protocolData.AddData(Constants.Networks.ProtocolKey.ZenvalorID, SingletonBase<GameInfo>.Instance._userInfo._ZenvalorID);
		protocolData.AddData(Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
		protocolData.AddData(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
		protocolData.AddData(Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);

		protocolData.AddData("pet_code", petCode);

		int sequence = NetworkManager.instance.SendRequest((ushort)Constants.Networks.Protocols.Pet.PetEnchant, protocolData, true);
		SetProcessAfterEvent(sequence, afterEvent);
	}

    private void ReceivePetEnchant(Dictionary<string, object> receivedData)
	{
		var protocolDataField = Constants.Networks.ProtocolUtil.GetProtocolDataField(receivedData, "ReceivePetEnchant DataField null");
		if (protocolDataField == null)
		{
			UnityEngine.Debug.LogError("ReceivePetEnchant petData null");
			return;
		}

		if (protocolDataField.ContainsKey("equips") == false)
		{
			return;
		}

        Dictionary<string, object> petInfo = protocolDataField["equips"] as Dictionary<string, object>;
        if (petInfo != null)
        {
            var newPetInfo = PetInfo.CreatePetInfo(petInfo);
            // Unlike level and evolve, no material or currency values are read from the reply;
            // only the updated pet goes to PetReinforceComplete.
            SingletonGameObjectBase<PetManager>.Instance.PetReinforceComplete(newPetInfo);

            if (SingletonGameObjectBase<QuestManager>.Instance.IsExistEvent(CommonEventType.PetEnchant))
            {
                SingletonGameObjectBase<QuestManager>.Instance.OnMessage(this, new PetEnchantEvent(newPetInfo._petCode));
            }
        }
	}
	#endregion // PetEnchant
}
