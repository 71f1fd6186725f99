/*
 * Exchanges costume data with the server. Each request method packs the user and current hero
 * sequences with its own arguments, usually shows the loading indicator, sends under a fixed
 * protocol number and registers the caller's callback. Process routes each reply by command to the
 * matching Recieve/Receive handler. The handlers write into the CostumeItemManager and
 * SetCostumeItemManager singletons, then push the equipped and visible state to the hero's
 * controllers, the square channel and the costume UI. Before sending, the equip requests record
 * the requested part-to-code pairs in _requestEquipList, so that list always reflects the latest
 * equip request.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


public class CostumeProtocol : ProtocolBase
{
	public CostumeProtocol()
    {

    }

    public override void Error( Dictionary<string, object> receivedData )
    {
        base.Error(receivedData);
    }

    public override void Process(Dictionary<string, object> receivedData)
    {
        base.Process(receivedData);

		Constants.Networks.Protocols.Costume protocol = (Constants.Networks.Protocols.Costume)Convert.ToInt32( receivedData[ Constants.Networks.ProtocolKey.Command ] );

        switch(protocol)
        {
			case Constants.Networks.Protocols.Costume.MyCostume:
	          	RecieveMyCostume(receivedData);
				break;
			case Constants.Networks.Protocols.Costume.EquipCostume:
				RecieveEquipCostume(receivedData);
	            break;
            case Constants.Networks.Protocols.Costume.EquipCore:
				RecieveEquipCore(receivedData);
				break;
			case Constants.Networks.Protocols.Costume.EquipVisible:
				RecieveEquipVisible(receivedData);
                break;
			case Constants.Networks.Protocols.Costume.CreateCostume:
				ReceiveCreateCostume(receivedData);
                break;
            // Command values not listed above are accepted and ignored.
            default:
                break;
        }
	}
	
	/// <summary> 코스츔의 정보 패킷 요청 </summary>
	public void RequestMyCostume( Action<bool> afterEvent = null )
	{		
		// Keys and values are given as alternating pairs in one array. The user and hero sequences
		// here are the base that every costume request starts from.
		Dictionary<string, object> protocolParams = Dic( new object[]{ 
			Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence, 
			Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq } );
		
		// Sent without a loading indicator or any further parameters.
		int process = NetworkManager.instance.SendRequest(22100, protocolParams);
		
		SetProcessAfterEvent( process, afterEvent );	
	}
	
	/// <summary> 코스츔 정보 패킷 수신 </summary>
	public void RecieveMyCostume(Dictionary<string, object> receivedData)
	{
		// Every costume list is cleared before reading, so this reply replaces the client's
		// costume state rather than merging into it.
		SingletonBase<CostumeItemManager>.Instance.AllListClear();
		
		if(receivedData.ContainsKey("CostumeView") == true)
		{
            ArrayList valueArray = receivedData["CostumeView"] as ArrayList;
            // CostumeView is positional: index 0 is the weapon, 1 the helmet and 2 the armor
            // visibility value, so the array needs at least three entries.
            SingletonBase<CostumeItemManager>.Instance.SetEquipVisible(Constants.EquipmentParts.Weapon, Convert.ToInt32(valueArray[0]));
            SingletonBase<CostumeItemManager>.Instance.SetEquipVisible(Constants.EquipmentParts.Helmet, Convert.ToInt32(valueArray[1]));
            SingletonBase<CostumeItemManager>.Instance.SetEquipVisible(Constants.EquipmentParts.Armor, Convert.ToInt32(valueArray[2]));
		}
		
		if(receivedData.ContainsKey("CostumeSet") == true)
		{
            ArrayList valueArray = receivedData["CostumeSet"] as ArrayList;
            // Owned set items are rebuilt from scratch and only positive codes are kept. For
            // example, [0, 12, -1] records just 12.
            SingletonBase<SetCostumeItemManager>.Instance.ClearHaveSetItemList();
            for (int i = 0; i < valueArray.Count; i++ )
            {
                int value = Convert.ToInt32(valueArray[i]);
                if (0 < value)
                {
                    SingletonBase<SetCostumeItemManager>.Instance.AddHaveSetItem(value);
                }
            }
		}
		if(receivedData.ContainsKey("CostumeParts") == true)
		{
			ArrayList valueArray = receivedData[ "CostumeParts" ] as ArrayList;
			for(int i = 0; i < valueArray.Count; i++)
			{
                // Each part entry is itself an ArrayList describing one costume item, and it is
                // passed unchanged to SetInformItem.
                ArrayList partInfo = valueArray[i] as ArrayList;
                SingletonBase<CostumeItemManager>.Instance.SetInformItem(partInfo);
			}

            // The list is sorted once, after all parts have been added, not once per item.
            SingletonBase<CostumeItemManager>.Instance.AllListSort();
		}

        // The set manager gets the hero's class code on every call, even when none of the three
        // keys was present.
        SingletonBase<SetCostumeItemManager>.Instance.SetClass( (Constants.HeroClassCode)SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._CharacterClassCode);
	}
	
	
	/// <summary> 코스츔 착용 패킷 요청. </summary> 
	public void RequestEquipCostume( int costumeSeq, int costumeCode, int part, Action<bool> afterEvent = null )
	{
		Dictionary<string, object> protocolParams = Dic( new object[]{ 
			Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence, 
			Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq } );
		
		// The server expects a list of [seq, code, part] triples. This overload sends exactly one.
		ArrayList costumes = new ArrayList();
		ArrayList costume = new ArrayList();
		costume.Add(costumeSeq);
		costume.Add(costumeCode);
		costume.Add(part);
		costumes.Add(costume);
		
		// The list is cleared first and then given one entry, so it keeps only the part from this
		// latest request.
		SingletonBase<CostumeItemManager>.Instance._requestEquipList.Clear();

		// Part values other than Weapon, Helmet or Armor are recorded under Unequip with the same
		// costume code.
		if( part == ( int )Constants.EquipmentParts.Weapon)
		{
			SingletonBase<CostumeItemManager>.Instance._requestEquipList.Add( Constants.EquipmentParts.Weapon, costumeCode );
		}
		else if( part == ( int )Constants.EquipmentParts.Helmet)
		{
			SingletonBase<CostumeItemManager>.Instance._requestEquipList.Add( Constants.EquipmentParts.Helmet, costumeCode );
		}
		else if( part == ( int )Constants.EquipmentParts.Armor)
		{
			SingletonBase<CostumeItemManager>.Instance._requestEquipList.Add( Constants.EquipmentParts.Armor, costumeCode );
		}
		else
		{
			SingletonBase<CostumeItemManager>.Instance._requestEquipList.Add( Constants.EquipmentParts.Unequip, costumeCode );
		}
		
		protocolParams.Add("Costume", costumes);

		// The indicator is shown before sending, and HideLodingIndicator is appended to afterEvent
		// so the same callback hides it. A null afterEvent simply becomes that single handler.
		UILoadingIndicator.Show(0);
		afterEvent += this.HideLodingIndicator;

		int process = NetworkManager.instance.SendRequest(22201, protocolParams);
		
		SetProcessAfterEvent( process, afterEvent );
	}

	/// <summary>
	/// This batch form sends every CostumeEquipInfo as one [seq, code, equip] triple in a single
	/// 22201 message. Each entry is also recorded in _requestEquipList with the same part mapping
	/// as the single overload.
	/// </summary>
	public void RequestEquipCostume( CostumeEquipInfo[] list, System.Action<bool> afterEvent = null )
	{
		Dictionary<string, object> protocolParams = Dic( new object[]{ 
			Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence, 
			Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq } );
		
		ArrayList allCostumes = new ArrayList();

		// The list is cleared once, before the loop, so all entries from this call accumulate
		// while entries from any earlier request are discarded.
		SingletonBase<CostumeItemManager>.Instance._requestEquipList.Clear();

		for(int i = 0; i < list.Length; ++i)
		{
			ArrayList equipParts = new ArrayList();

			equipParts.Add( list[i]._seq);
			equipParts.Add( list[i]._code);
			equipParts.Add( list[i]._equip);
			allCostumes.Add( equipParts );	
			
			if( list[ i ]._equip == ( int )Constants.EquipmentParts.Weapon)
			{
				SingletonBase<CostumeItemManager>.Instance._requestEquipList.Add( Constants.EquipmentParts.Weapon, list[ i ]._code );
			}
			else if( list[ i ]._equip == ( int )Constants.EquipmentParts.Helmet)
			{
				SingletonBase<CostumeItemManager>.Instance._requestEquipList.Add( Constants.EquipmentParts.Helmet, list[ i ]._code );
			}
			else if( list[ i ]._equip == ( int )Constants.EquipmentParts.Armor)
			{
				SingletonBase<CostumeItemManager>.Instance._requestEquipList.Add( Constants.EquipmentParts.Armor, list[ i ]._code );
			}
			else
			{
				SingletonBase<CostumeItemManager>.Instance._requestEquipList.Add( Constants.EquipmentParts.Unequip, list[ i ]._code );
			}
		}

		protocolParams.Add("Costume", allCostumes);

		UILoadingIndicator.Show(0);
		afterEvent += this.HideLodingIndicator;

		int process = NetworkManager.instance.SendRequest(22201, protocolParams);
		
		SetProcessAfterEvent( process, afterEvent );
	}

	/// <summary> 코스츔 착용 패킷 수신 </summary> 
	public void RecieveEquipCostume(Dictionary<string, object> receivedData)
	{
		if( receivedData.ContainsKey("CostumeParts") == true )
		{
			ArrayList valueArray = receivedData[ "CostumeParts" ] as ArrayList;

			for(int i = 0; i < valueArray.Count; i++)
			{	
                // Each changed part is applied to the manager first. The hero's option costumes
                // are then rebuilt from the full equipped set, which is skipped when there is no
                // hero.
                ArrayList partInfo = valueArray[i] as ArrayList;
                SingletonBase<CostumeItemManager>.Instance.SetEquipItem(partInfo);	
			}
            Hero hero = SingletonGameObjectBase<CharacterManager>.Instance._Hero;
            if (hero != null)
            {
                hero._ActorRoot._costumeEquipController.SetOptionCostume(SingletonBase<CostumeItemManager>.Instance.GetAllEquipItem());
            }
		}
		
		if(receivedData.ContainsKey("CostumeView") == true)
		{
			ArrayList valueArray = receivedData[ "CostumeView" ] as ArrayList;
			
			// Visibility arrives as three positional values (weapon, helmet, armor). They are
			// copied into one int array that both the manager and the hero's parts controller
			// receive.
			int[] visibleCode = new int[3];
			
			visibleCode[0] = Convert.ToInt32(valueArray[0]);
			visibleCode[1] = Convert.ToInt32(valueArray[1]);
			visibleCode[2] = Convert.ToInt32(valueArray[2]);

			
            SingletonBase<CostumeItemManager>.Instance.SetEquipVisible(visibleCode);
            SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot._PartsController.SetCostumeVisibleList(visibleCode);
		}
		
		// This runs whether or not either key was present. The parts controller takes the full
		// equipped list before SetMeshObject is called, so the mesh step sees the updated list.
		SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot._PartsController.SetCostumeList(SingletonBase<CostumeItemManager>.Instance.GetAllEquipItem());
		SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot._PartsController.SetMeshObject();
		
		// In the square scene the change is also reported through the channel client.
		if(SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.Square)
		{
			SingletonGameObjectBase<ChannelNetClient>.Instance.RequestHeroChangeEquipedCostume();
		}
		
		SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UICostume.GetDefaultName());
	}
	
	/// <summary> 코스츔 코어 주입 패킷 요청 </summary>
	public void RequestEquipCore()
	{
		
	}
	
	/// <summary> 코스츔 코어 주입 패킷 수신 </summary> 
	public void RecieveEquipCore(Dictionary<string, object> receivedData)
	{
	}
	
	/// <summary> 코스츔 장착 on/off 패킷 요청 </summary>
	public void RequestEquipVisible(Constants.EquipmentParts part, Action<bool> afterEvent = null )
	{
		Dictionary<string, object> protocolParams = Dic( new object[]{ 
			Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence, 
			Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq } );
	
		// Only the part is sent, as an int under "Equip". The reply handler reads the resulting
		// visibility from CostumeView.
		protocolParams.Add("Equip", (int)part);


		UILoadingIndicator.Show(0);
		afterEvent += this.HideLodingIndicator;

		int process = NetworkManager.instance.SendRequest(22301, protocolParams);
		
		SetProcessAfterEvent( process, afterEvent );
	}
	
	/// <summary> 코스츔 장착 on/off 패킷 수신 </summary>
	public void RecieveEquipVisible(Dictionary<string, object> receivedData)
	{
		if(receivedData.ContainsKey("CostumeView") == true)
		{
			ArrayList valueArray = receivedData[ "CostumeView" ] as ArrayList;
			
			// Any count other than exactly three is logged and dropped, so that reply causes no
			// visibility change, square notification or UI refresh.
			if(valueArray.Count != 3)
			{
				GameUtil.LogInDebugMode("CostumeView Array Count Error");
				return;
			}
			
			SingletonBase<CostumeItemManager>.Instance.SetEquipVisible(Constants.EquipmentParts.Weapon, Convert.ToInt32(valueArray[0]));
            SingletonBase<CostumeItemManager>.Instance.SetEquipVisible(Constants.EquipmentParts.Helmet, Convert.ToInt32(valueArray[1]));
            SingletonBase<CostumeItemManager>.Instance.SetEquipVisible(Constants.EquipmentParts.Armor, Convert.ToInt32(valueArray[2]));
			
			if(SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.Square)
			{
				SingletonGameObjectBase<ChannelNetClient>.Instance.RequestHeroChangeVisibleCostume();
			}
			
			SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UICostume.GetDefaultName());
		}
	}
	
	public void RequestCreateCostume(List<CostumeItemBase> costumeItmes, string ableTime, System.Action<bool> afterEvent)
	{
		// Nothing is sent for an empty list. The method logs and returns before the indicator is
		// shown, so afterEvent is never registered or called.
		if(costumeItmes.Count <= 0)
		{
			Debug.LogError("costumeItmes.Count <= 0");
			return;
		}		
		
		ArrayList arrayCostumes = new ArrayList();

		for(int i = 0; i < costumeItmes.Count; i++)
		{
			CostumeItemBase temp = costumeItmes[i];

			// A null entry is logged and skipped rather than aborting the whole request.
			if(temp == null)
			{
				Debug.LogError("costume is null");
				continue;
			}

			ArrayList oneCostume = new ArrayList();

			oneCostume.Add(temp.SetCode);
			oneCostume.Add(temp._ItemCode);

			// A non-empty ableTime overrides every item's own AbleTime. When ableTime is empty,
			// each of two items carries its own AbleTime.ToString() value.
			if(string.IsNullOrEmpty(ableTime))
			{
				oneCostume.Add(temp.AbleTime.ToString());
			}
			else
			{
				oneCostume.Add(ableTime);
			}

			// Each costume entry ends with an empty attribute list, giving [SetCode, ItemCode,
			// time, []].
			ArrayList attribute = new ArrayList();

			oneCostume.Add(attribute);

			arrayCostumes.Add(oneCostume);
		}

		// If every entry was null, nothing was built and the request is abandoned, just like an
		// empty input.
		if(arrayCostumes.Count == 0)
		{
			Debug.LogError("arrayCostumes.Count is zero");
			return;
		}
		
		Dictionary<string, object> protocolParams = Dic( new object[]{ 
			Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence, 
			Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, 
			"Costume", arrayCostumes });

		UILoadingIndicator.Show(0);
		afterEvent += this.HideLodingIndicator;

		int process = NetworkManager.instance.SendRequest(22401, protocolParams);
		
		SetProcessAfterEvent( process, afterEvent );
	}
	
	/// <summary>
	/// New parts are added to the existing lists. Unlike the full costume reply, nothing is cleared
	/// or re-sorted here.
	/// </summary>
	private void ReceiveCreateCostume(Dictionary<string, object> receivedData)
	{
		if( receivedData.ContainsKey("CostumeParts") == true )
		{
			ArrayList valueArray = receivedData[ "CostumeParts" ] as ArrayList;
			
			for(int i = 0; i < valueArray.Count; i++)
			{
                ArrayList partInfo = valueArray[i] as ArrayList;
                SingletonBase<CostumeItemManager>.Instance.SetInformItem(partInfo);
			}
		}
	}
}
