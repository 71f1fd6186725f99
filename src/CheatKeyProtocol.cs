/*
 * Handles developer cheat commands. RequestCheatkey sends a cheat string with the current user,
 * server and hero identifiers under one protocol key. Process reads the reply's numeric command
 * and routes it to one handler per CHEATKEY value. Each handler takes the reply's data field and
 * writes the granted stamina, currencies, items, experience or pet into the shared singletons:
 * GameInfo, CharacterManager, ItemManager and PetManager. Command values outside the enum are
 * ignored.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// New 치트키 구현용.
/// </summary>
public class CheatKeyProtocol : ProtocolBase
{
    /// <summary>
    /// Command codes a cheat reply may carry. Process casts the reply's command integer to this
    /// enum, so only an exact match reaches a handler.
    /// </summary>
    public enum CHEATKEY
    {
        AddStamina =	990000,    // 스테미너 회복
        AddProperty =	990001,    // 재화관련 명령어
	    AddItem =		990002,    // 아이템 획득
	    AddExp =        990003,    // 경험치 획득
		PetGacha =		990009,
    }

    /// <summary>
    /// Every cheat request uses this one protocol key, whatever the cheat string. Replies are told
    /// apart only by the command value that Process reads.
    /// </summary>
    readonly int CHEATKEY_PROTOCOL_KEY = 999999;

    public CheatKeyProtocol()
    {
    }

    public override void Process( Dictionary<string, object> receivedData )
    {
        base.Process( receivedData );

        // The reply must hold the command entry, or the dictionary indexer throws
        // KeyNotFoundException. Convert.ToInt32 accepts either a boxed number or a numeric string.
        CHEATKEY protocol = (CHEATKEY)Convert.ToInt32( receivedData[ Constants.Networks.ProtocolKey.Command ] );

        // There is no default branch, so an integer that matches no CHEATKEY member falls through
        // and the reply has no effect.
        switch ( protocol )
        {
        case CHEATKEY.AddStamina:
            ReceiveAddStamina(receivedData);
            break;
        case CHEATKEY.AddProperty:
            ReceiveAddProperty(receivedData);
            break;
        case CHEATKEY.AddItem:
            ReceiveAddItem(receivedData);
            break;
        case CHEATKEY.AddExp:
            ReceiveAddExp(receivedData);
            break;
		case CHEATKEY.PetGacha:
				ReceivePetGacha(receivedData);
				break;
        }

    }

	/// <summary>
	/// 치트 키를 서버에 요청한다.
	/// </summary>
	/// <param name="cheat"> 치트 키 </param>
	/// <param name="afterEvent"> 프로토콜 결과시 실행하는 delegate </param>
	public void RequestCheatkey( string cheat, Action<bool> afterEvent = null )
    {
        ProtocolData data = new ProtocolData();

        // The target is identified by the account id, user sequence, server id and the current
        // hero's sequence, all read from the singletons at send time.
        data.AddData( Constants.Networks.ProtocolKey.ZenvalorID, SingletonBase<GameInfo>.Instance._userInfo._ZenvalorID );
        data.AddData( Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence );
        data.AddData( Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID );
        data.AddData( Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq );
        // The cheat text is sent verbatim under "cheat"; it is not parsed or checked here.
        data.AddData("cheat", cheat);

		int processKey = NetworkManager.instance.SendRequest(CHEATKEY_PROTOCOL_KEY, data, true);
        // afterEvent, which may be null, is registered against the process key returned for this
        // request.
        SetProcessAfterEvent( processKey, afterEvent );
    }

    private void ReceiveAddItem( Dictionary<string, object> receivedData )
    {
        // A reply without a data field changes nothing. The same guard opens every handler in this
        // class.
        if ( !receivedData.ContainsKey( Constants.Networks.ProtocolKey.DataField ) )
        {
            return;
        }

        Dictionary<string, object> itemInformData = receivedData[ Constants.Networks.ProtocolKey.DataField ] as Dictionary<string, object>;

        // The data dictionary is handed whole to the item manager's update parser, and no field is
        // read here.
        SingletonBase<ItemManager>.Instance.ParseUpdateItemData( itemInformData );
    }

    private void ReceiveAddExp( Dictionary<string, object> receivedData )
    {
        if ( !receivedData.ContainsKey( Constants.Networks.ProtocolKey.DataField ) )
        {
            return;
        }

        Dictionary<string, object> itemInformData = receivedData[ Constants.Networks.ProtocolKey.DataField ] as Dictionary<string, object>;

        // The payload must hold an "exp" entry. The three calls run in this order on the hero, all
        // for LevelType.Normal, so the amount is added before it is applied and before level-up is
        // checked.
        SingletonGameObjectBase<CharacterManager>.Instance._Hero.AddDelayUpdateExp( Convert.ToInt32( itemInformData[ "exp" ] ), LevelType.Normal, true );
        SingletonGameObjectBase<CharacterManager>.Instance._Hero.ApplyDelayDeltaExp( LevelType.Normal );
        SingletonGameObjectBase<CharacterManager>.Instance._Hero.ApplyLevelUp( LevelType.Normal );
    }

    private void ReceiveAddStamina( Dictionary<string, object> receivedData )
    {
        if ( !receivedData.ContainsKey( Constants.Networks.ProtocolKey.DataField ) )
        {
            return;
        }

        Dictionary<string, object> staminaInfo = receivedData[ Constants.Networks.ProtocolKey.DataField ] as Dictionary<string, object>;

        // The field may exist but not be a dictionary. The as-cast then yields null and the reply
        // is ignored.
        if ( staminaInfo == null )
        {
            return;
        }

        // The payload must hold a "stamina" entry, or the indexer throws.
        SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info.SetStaminaInfo( Convert.ToInt32( staminaInfo[ "stamina" ] ), 0 );
    }

    private void ReceiveAddProperty( Dictionary<string, object> receivedData )
    {
        if ( !receivedData.ContainsKey( Constants.Networks.ProtocolKey.DataField ) )
        {
            return;
        }

        Dictionary<string, object> propertyInfo = receivedData[ Constants.Networks.ProtocolKey.DataField ] as Dictionary<string, object>;

        if ( propertyInfo == null )
        {
            return;
        }

        // Each currency is optional, and only the keys present are written. For example, a payload
        // of just {"gold": 500} updates gold alone and leaves gems, hero coins and both powder
        // types untouched.
        if( propertyInfo.ContainsKey("cash") )
            SingletonBase<GameInfo>.Instance._userInfo.SetGem(Convert.ToInt32(propertyInfo["cash"]));
        if (propertyInfo.ContainsKey("gold"))
            SingletonGameObjectBase<CharacterManager>.Instance._Hero.SetProperty_gold(Convert.ToInt32(propertyInfo["gold"]));
        if (propertyInfo.ContainsKey("hero_coin"))
            SingletonGameObjectBase<CharacterManager>.Instance._Hero.SetProperty_herocoin(Convert.ToInt32(propertyInfo["hero_coin"]));
        if (propertyInfo.ContainsKey("fairy_powder"))
            SingletonGameObjectBase<CharacterManager>.Instance._Hero.SetProperty_powder(Convert.ToInt32(propertyInfo["fairy_powder"]));
        if (propertyInfo.ContainsKey("luxury_fairy_powder"))
            SingletonGameObjectBase<CharacterManager>.Instance._Hero.SetProperty_premiumPowder(Convert.ToInt32(propertyInfo["luxury_fairy_powder"]));

        // The property list is refreshed once, after all the setters, even when the payload held
        // none of the five keys.
        SingletonGameObjectBase<UIControlManager>.Instance.RefreshPropertyList();
    }

	/// <summary>
	/// Unlike the other handlers this one is public, so it can be called directly with a
	/// reply-shaped dictionary as well as through Process.
	/// </summary>
	public void ReceivePetGacha( Dictionary<string, object> receivedData )
	{
		if( !receivedData.ContainsKey(Constants.Networks.ProtocolKey.DataField) )
		{
			return;
		}

		var jsonData = receivedData[ Constants.Networks.ProtocolKey.DataField ]
                                        as Dictionary<string, object>;

		if( jsonData == null )
			return ;
		
		// The pet data sits under "equips". The indexer throws if that key is absent, and a value
		// that is not a dictionary becomes null.
		var petInfoJson = jsonData["equips"] as Dictionary<string, object>;
		PetInfo petInfo;
                     
        petInfo = PetInfo.CreatePetInfo(petInfoJson);

        // A null result from CreatePetInfo ends handling without touching the pet manager.
        if( petInfo == null )
        {
            return;
        }

		SingletonGameObjectBase<PetManager>.Instance.SetPetInfoFromShop( petInfo, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq );
	}
}
