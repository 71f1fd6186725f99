/*
 * Sends and decodes the game-mode network messages: rankings, tickets, session starts and results
 * for the infinity, boss relay, raid and PvP modes (live and async), plus lookups of other
 * players. Each public Request method packs the current user's identity and its arguments into a
 * payload, sends it under a numeric protocol id through NetworkManager, and passes the returned
 * value and the optional callback to SetProcessAfterEvent. Replies come back through Process,
 * which reads the command number, casts it to the Mode enum and routes it to one Receive handler.
 * Handlers pull values from loosely typed dictionaries and ArrayLists, convert them with
 * System.Convert, and write the results into shared singletons such as ModeInfoManager,
 * AsyncPvpManager, BossRaidManager, PVPSystem and the UI containers. Because handlers only write
 * into those singletons, any order of use comes from the request/reply pairing, not from state
 * held here.
 */
using UnityEngine;
using System.Collections.Generic;
using OBTARIX;

public class ModeProtocol : ProtocolBase
{
	/// <summary>
	/// Left empty, so an error reply to any of these commands gets no mode-specific handling in
	/// this class; whatever happens on error must come from the callback registered with the
	/// request or from outside this override.
	/// </summary>
	public override void Error( Dictionary<string, object> receivedData )
	{
	}
	
	/// <summary>
	/// Entry point for every mode reply. Base processing runs first, then the numeric Command value
	/// is converted to int and cast to the Mode enum, and the matching handler gets the whole reply
	/// dictionary. A number with no matching case reaches default and is dropped without logging,
	/// so a new reply type needs both an enum member and a case here.
	/// </summary>
	public override void Process( Dictionary<string, object> receivedData )
	{
		// Base processing happens before dispatch, so whatever it does with the reply is finished
		// before any handler below reads or changes game state.
		base.Process( receivedData ) ;
		
		// Convert.ToInt32 accepts the boxed command in whatever numeric or string form the parser
		// produced; a reply without the Command key throws KeyNotFoundException here, before any
		// routing.
		Constants.Networks.Protocols.Mode protocol = ( Constants.Networks.Protocols.Mode )System.Convert.ToInt32( receivedData[ Constants.Networks.ProtocolKey.Command ] );
		
		switch ( protocol )
		{
			// Inform cases load screen data, Start and Result cases follow a play session, and the
			// later groups cover rank rewards, last seasons, raid combat, live PvP, async PvP,
			// tickets and other-player lookups.
			case Constants.Networks.Protocols.Mode.InformInfinites:
				ReceiveInformInfinites( receivedData );
				break;
			case Constants.Networks.Protocols.Mode.InformPvps:
				ReceiveInformPvps( receivedData );
				break;
			case Constants.Networks.Protocols.Mode.InformBossRelays:
				ReceiveInformBossRelays( receivedData );
				break;
			case Constants.Networks.Protocols.Mode.InformRaids:
				ReceiveInformRaids( receivedData );
				break;
			case Constants.Networks.Protocols.Mode.InformInfinite:
				ReceiveInformInfinite( receivedData );
				break;
			case Constants.Networks.Protocols.Mode.InformPvp:
				ReceiveInformPvp( receivedData );
				break;
			case Constants.Networks.Protocols.Mode.InformRaid:
				ReceiveInformRaid( receivedData ) ;
				break ;
			// Guild ranking replies for all four modes share this one command; the mode is
			// recovered inside the handler from the reply's ListType field.
			case Constants.Networks.Protocols.Mode.InformGuilds :
				ReceivedInformGuilds( receivedData ) ;
				break ;
			case Constants.Networks.Protocols.Mode.StartInfinite :
				ReceiveStartInfinite( receivedData ) ;
				break ;
			case Constants.Networks.Protocols.Mode.StartBossRelay :
				ReceiveStartBossRelay( receivedData ) ;
				break ;
			case Constants.Networks.Protocols.Mode.StartRaid:
				ReceiveStartRaid( receivedData ) ;
				break ;
			case Constants.Networks.Protocols.Mode.ResultPvp:
				ReceiveResultPvp( receivedData );
				break;
			case Constants.Networks.Protocols.Mode.ResultInfinite:
				ReceiveResultInfinite( receivedData );
				break;
			case Constants.Networks.Protocols.Mode.ResultBossRelay :
				ReceiveResultBossRelay( receivedData ) ;
				break ;
			case Constants.Networks.Protocols.Mode.ResultRaid:
				ReceiveResultRaid( receivedData );
				break;
			case Constants.Networks.Protocols.Mode.ResultOtherPVP :
				ReceiveResultOtherPvp( receivedData ) ;
				break ;
			case Constants.Networks.Protocols.Mode.RankReward:
				ReceivedRankReward( receivedData );
				break;
			case Constants.Networks.Protocols.Mode.SpecialRanker:
				ReceivedSpecialRanker( receivedData );
				break;
			case Constants.Networks.Protocols.Mode.LastSeasonPvp:
				ReceivedLastSeasonPvp( receivedData );
				break;
			case Constants.Networks.Protocols.Mode.LastSeasonRaid:
				ReceivedLastSeasonRaid( receivedData ) ;
				break ;
			// The three guild last-season commands differ only in mode; each wrapper passes its
			// own mode to the shared ReceivedLastSeasonGuild.
			case Constants.Networks.Protocols.Mode.LastSeasonGuildInfinite:
				ReceivedLastSeansonGuildInfinite( receivedData ) ;
				break ;
			case Constants.Networks.Protocols.Mode.LastSeasonGuildPvp:
				ReceivedLastSeansonGuildPvp( receivedData ) ;
				break ;
			case Constants.Networks.Protocols.Mode.LastSeasonGuildRelay :
				ReceivedLastSeansonGuildRelay( receivedData ) ;
				break ;
			case Constants.Networks.Protocols.Mode.RewardRaid :
				ReceivedRewardRaid( receivedData ) ;
				break ;
			case Constants.Networks.Protocols.Mode.AttackRaid:
				ReceivedAttackRaid( receivedData );
				break;
			case Constants.Networks.Protocols.Mode.RevivalRaid :
				ReceivedRevivalRaid( receivedData ) ;
				break ;
			// InformPVP (upper case) is a separate command from InformPvp above; its reply nests
			// everything under the data field and is parsed into PVPSystem.
			case Constants.Networks.Protocols.Mode.InformPVP:
				ReceiveInformPVP( receivedData ) ;
				break ;
			case Constants.Networks.Protocols.Mode.PVPResult:
				ReceivePVPResult( receivedData ) ;
				break ;
			case Constants.Networks.Protocols.Mode.PVPMatched:
				ReceivePVPMatched( receivedData ) ;
				break ;
			case Constants.Networks.Protocols.Mode.PVPLeave:
				ReceivePVPLeave( receivedData ) ;
				break ;
			case Constants.Networks.Protocols.Mode.InformPVPUser:
				ReceiveInformPVPUser( receivedData ) ;
				break ;
			// Async PvP replies, from the overview through joins, renewals and their paid
			// variants.
			case Constants.Networks.Protocols.Mode.InformAsyncPvps:
				ReceiveInformAsyncPvps( receivedData ) ;
				break ;
			case Constants.Networks.Protocols.Mode.ResultAsyncPvp:
				ReceiveResultAsyncPvp( receivedData ) ;
				break ;
			case Constants.Networks.Protocols.Mode.JoinAsyncPvp:
				ReceiveJoinAsyncPvp( receivedData ) ;
				break ;
			case Constants.Networks.Protocols.Mode.PurchaseJoinAsyncPvp:
				ReceivePurchaseJoinAsyncPvp( receivedData ) ;
				break ;
			case Constants.Networks.Protocols.Mode.RenewAsyncPvp:
				ReceiveRenewAsyncPvp( receivedData ) ;
				break ;
			case Constants.Networks.Protocols.Mode.PurchaseRenewAsyncPvp:
				ReceivePurchaseRenewAsyncPvp( receivedData ) ;
				break ;
			case Constants.Networks.Protocols.Mode.InformModeTicket:
				ReceiveInformModeTicket( receivedData ) ;
				break ;
			case Constants.Networks.Protocols.Mode.PurchaseInfinityTicket :
				ReceivedPurchaseInfinityTicket( receivedData ) ;
				break ;
			case Constants.Networks.Protocols.Mode.InformRandomAIPlayer :
				ReceiveInformRandomAIPlayer( receivedData ) ;
				break ;
			// The enum member is spelled InformOterhPlayerList; it carries the reply to
			// RequestOtherPlayerList.
			case Constants.Networks.Protocols.Mode.InformOterhPlayerList :
				ReceiveInformOtherPlayerList( receivedData ) ;
				break ;
			case Constants.Networks.Protocols.Mode.InformFriendlyPVP :
				ReceiveInformFriendlyPVP( receivedData ) ;
				break ;
			// Unknown commands end here with no effect.
			default:
				break;
		}
	}

	/// <summary>
	/// Maps the server's guild list type to a mode: 1 Infinity, 2 Pvp, 3 BossRelay, 4 Raid. Any
	/// other number logs an error and falls back to Raid, so a bad ListType still produces one of
	/// the four modes.
	/// </summary>
	private ModeInfoManager.ModeType InformGuildListTypeToModeType( int listType )
	{
		switch( listType )
		{
			case 1: return ModeInfoManager.ModeType.Infinity ;
			case 2: return ModeInfoManager.ModeType.Pvp ;
			case 3: return ModeInfoManager.ModeType.BossRelay ;
			case 4: return ModeInfoManager.ModeType.Raid ;
		}

		Debug.LogError( "not exist listType" ) ;
		return ModeInfoManager.ModeType.Raid;
	}

	/// <summary>
	/// Inverse of the mapping above. Any mode other than those four returns 0, which
	/// RequestInformGuilds treats as a reason not to send at all.
	/// </summary>
	private int InformGuildModeTypeToListType( ModeInfoManager.ModeType modeType )
	{
		switch( modeType )
		{
			case ModeInfoManager.ModeType.Infinity: return 1 ;
			case ModeInfoManager.ModeType.Pvp: return 2 ;
			case ModeInfoManager.ModeType.BossRelay: return 3 ;
			case ModeInfoManager.ModeType.Raid: return 4 ;
		}

		return 0 ;
	}

	#region PROTOCOL_161100 Request other player information

	/// <summary>
	/// Requests the character list of another player, with equipment, under protocol 161100. The
	/// reply handler compares characters against OtherPlayerManager's _SearchNickInfo, so that
	/// search info must name the wanted user and character before the reply is processed.
	/// </summary>
	public void RequestOtherPlayerList( int characterSeq, System.Action<bool> afterEvent = null)
	{
		ProtocolData sendData = new ProtocolData() ;
		// The same block of identity fields is sent by every ProtocolData request here: GameInfo's
		// _ZenvalorID, user sequence and server id, plus a character sequence, which in this
		// request is the passed-in one rather than the hero's.
		sendData.AddData( Constants.Networks.ProtocolKey.ZenvalorID, SingletonBase<GameInfo>.Instance._userInfo._ZenvalorID ) ;
		sendData.AddData( Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence ) ;
		sendData.AddData( Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID ) ;
		sendData.AddData( Constants.Networks.ProtocolKey.CharacterSeq, characterSeq ) ;
		
		// returnValue identifies this request for SetProcessAfterEvent. The trailing true appears
		// on every ProtocolData send in this class, while the Dictionary-based sends omit it.
		int returnValue = NetworkManager.instance.SendRequest( 161100, sendData, true ) ;
		
		// A delay of 0 shows the indicator at once. HideLodingIndicator is appended to the
		// callback so the indicator goes away when the callback runs; += on a null delegate just
		// yields the new delegate, so a null afterEvent still works.
		UILoadingIndicator.Show(0.0f) ;
		afterEvent += this.HideLodingIndicator;
		// Binds the extended callback to this request's returnValue; the callback runs later, when
		// the request completes, not here.
		SetProcessAfterEvent(returnValue, afterEvent);
	}

	/// <summary>
	/// Builds the other-player panels from the reply to RequestOtherPlayerList. It reads the user's
	/// VIP level and representative character, turns each character entry into an
	/// OtherCharacterInfo, and collects equipment only for the character named in _SearchNickInfo.
	/// The panels open only when both a character list and at least one equipped item were found.
	/// </summary>
	private void ReceiveInformOtherPlayerList( Dictionary<string, object> receivedData )
	{
		if(receivedData.ContainsKey(Constants.Networks.ProtocolKey.DataField) == true)
		{
			System.Collections.Generic.Dictionary<string, object> dataField = receivedData[ Constants.Networks.ProtocolKey.DataField ] as System.Collections.Generic.Dictionary<string, object> ;
			if(dataField != null)
			{
				OtherCharacterInfo[] otherCharacterInfos = null ;
				// vip and representCharSeq stay 0 when the user block or its keys are missing;
				// they are handed to the panel either way.
				int vip = 0 ;
				int representCharSeq = 0 ;
				if(dataField.ContainsKey("user") == true)
				{
					System.Collections.Generic.Dictionary<string, object> user = dataField[ "user" ] as System.Collections.Generic.Dictionary<string, object> ;
					if(user != null)
					{
						if(user.ContainsKey("vip_code") == true)
						{
							int vipCode = System.Convert.ToInt32( user[ "vip_code" ] );
							// The reply carries a VIP code, not a level: the code is looked up in
							// the data table and the "vip_value" column, unboxed as int, is what
							// the panel receives. The unboxing cast throws if the table holds
							// another type.
							vip = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( vipCode, "vip_value" ) ;
						}
						
						if(user.ContainsKey("represent_character") == true)
						{
							representCharSeq = System.Convert.ToInt32( user[ "represent_character" ] );
						}
					}
				}
				
				// Keyed by equipment part, so each slot holds at most one item.
				System.Collections.Generic.Dictionary<Constants.EquipmentParts, EquipmentItem> equipedItemDic = new System.Collections.Generic.Dictionary<Constants.EquipmentParts, EquipmentItem>();
				if(dataField.ContainsKey("characters") == true)
				{
					System.Collections.ArrayList characters = dataField[ "characters" ] as System.Collections.ArrayList ;
					if(characters != null)
					{
						// Sized to the list length; entries that are not dictionaries, or that
						// lack a "character" block, leave a null at their index.
						otherCharacterInfos = new OtherCharacterInfo[ characters.Count ] ;
						for(int i=0; i<characters.Count; ++i)
						{
							System.Collections.Generic.Dictionary<string, object> charactersDict = characters[ i ] as System.Collections.Generic.Dictionary<string, object> ;
							if(charactersDict != null)
							{
								// Reset for each entry. If "character" is absent the sequence
								// stays 0, and the equipment check below then compares 0 with the
								// searched sequence.
								int characterSeq = 0 ;
								if(charactersDict.ContainsKey("character") == true)
								{
									System.Collections.Generic.Dictionary<string, object> character = charactersDict[ "character" ] as System.Collections.Generic.Dictionary<string, object> ;
									if(character != null)
									{
										if(character.ContainsKey(Constants.Networks.ProtocolKey.CharacterSeq) == true)
										{
											characterSeq = System.Convert.ToInt32( character[ Constants.Networks.ProtocolKey.CharacterSeq ] );
										}
										
										int characterCode = 0 ;
										if(character.ContainsKey("character_code") == true)
										{
											characterCode = System.Convert.ToInt32( character[ "character_code" ] );
										}

										string characterName = string.Empty ;
										if(character.ContainsKey("character_name") == true)
										{
											characterName = System.Convert.ToString( character[ "character_name" ] );
										}
										
										// GetLevels receives the whole character dictionary; its
										// first element is taken as the level, and the full array
										// is also passed into OtherCharacterInfo.
										int[] levels = GameUtil.Level.GetLevels( character ) ;
										int level = levels[ 0 ] ;
										int paraLevel = levels[ 0 ] ;

										int gs = 0 ;
										if(character.ContainsKey("character_gs") == true)
										{
											gs = System.Convert.ToInt32( character[ "character_gs" ] );
										}

										otherCharacterInfos[i] = new OtherCharacterInfo( characterSeq, characterCode, characterName, levels, gs ) ;;
									}
								}
								
								if(charactersDict.ContainsKey("equip") == true)
								{
									// Only the searched character's equipment is collected;
									// equipment belonging to the player's other characters is
									// skipped.
									if(SingletonBase<OtherPlayerManager>.Instance._SearchNickInfo._charSeq == characterSeq)
									{
										System.Collections.ArrayList equip = charactersDict[ "equip" ] as System.Collections.ArrayList ;
										if(equip != null)
										{
											for(int j=0; j<equip.Count; ++j)
											{
												System.Collections.Generic.Dictionary<string, object> equipDict = equip[ j ] as System.Collections.Generic.Dictionary<string, object> ;
												if(equipDict != null)
												{
													// ItemManager builds the item from its dictionary,
													// and it is viewed as an EquipmentItem so its
													// equipped part can key the map.
													EquipmentItem equipmentItem = SingletonBase<ItemManager>.Instance.CreateItem( equipDict ) as EquipmentItem ;

													// If two items report the same part, the first one
													// is kept and later ones are dropped.
													if(!equipedItemDic.ContainsKey(equipmentItem._EquipedParts))
													{
														equipedItemDic.Add(equipmentItem._EquipedParts, equipmentItem);
													}
												}
										    }
										}
									}
								}
							}
						}
					}
				}
				
				// With an empty character list, or a searched character that has no equipment,
				// nothing is shown at all: no panel opens and the HUD is left as it was.
				if( otherCharacterInfos != null &&
				   equipedItemDic != null &&
				   otherCharacterInfos.Length > 0 && 
				   equipedItemDic.Count > 0)
				{
					// Outside MyVillage and Square the HUD is hidden before the panels open; in
					// those two scenes it stays visible.
					switch( SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType )
					{
						case SceneType.MyVillage:
						case SceneType.Square:
							break;
						default:
							SingletonGameObjectBase<UIControlManager>.Instance.VisibleHud( false ) ;
							break;
					}
				
					UIOtherPlayerCharactersInfo otherPlayerCharactersInfo = null ;
					// An already open panel is reused and refilled; otherwise a new one is created
					// for the searched user and character.
					if(SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer( UIOtherPlayerCharactersInfo.GetDefaultName() ) == true)
					{
						otherPlayerCharactersInfo = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainer<UIOtherPlayerCharactersInfo>( UIOtherPlayerCharactersInfo.GetDefaultName() ) ;
					}
					else
					{
						otherPlayerCharactersInfo = UIOtherPlayerCharactersInfo.Create( SingletonBase<OtherPlayerManager>.Instance._SearchNickInfo._userSeq, SingletonBase<OtherPlayerManager>.Instance._SearchNickInfo._charSeq ) ;
					}

					otherPlayerCharactersInfo.SetRepresentCharSeq(representCharSeq);
					otherPlayerCharactersInfo.SetVip(vip);
					otherPlayerCharactersInfo.SetOtherCharacterInfos( otherCharacterInfos ) ;
					
					UIOtherPlayerEquipInfo otherPlayerEquipInfo = null ;
					if(SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer( UIOtherPlayerEquipInfo.GetDefaultName() ) == true)
					{
						otherPlayerEquipInfo = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainer<UIOtherPlayerEquipInfo>( UIOtherPlayerEquipInfo.GetDefaultName() ) ;
					}
					else
					{
						otherPlayerEquipInfo = UIOtherPlayerEquipInfo.Create() ;
					}

					// Passes the equip panel the info of the searched character. If several
					// entries share that sequence, the last one's info remains; if none matches,
					// SetInfo is not called.
					for(int i = 0; i < otherCharacterInfos.Length; ++i)
					{
						if(SingletonBase<OtherPlayerManager>.Instance._SearchNickInfo._charSeq == otherCharacterInfos[i]._CharacterSeq)
						{
							otherPlayerEquipInfo.SetInfo(otherCharacterInfos[i], vip) ;
						}
					}

					// The whole reply dictionary goes to CostumeItemManager under the searched
					// character's sequence, registering that character's costumes before the
					// equipment is set on the panel.
					SingletonBase<CostumeItemManager>.Instance.AddRemoteCostume( SingletonBase<OtherPlayerManager>.Instance._SearchNickInfo._charSeq , receivedData ) ;
					otherPlayerEquipInfo.SetEquipItems(equipedItemDic);
				}
			}
		}
	}
	#endregion PROTOCOL_161100

	#region 시즌 보상 리스트 가져오기
	
	/// <summary>
	/// Shared parser for the three guild last-season replies; modeType comes from the calling
	/// wrapper and is used only by SetMyInfo. The reward panel is created first, so it opens even
	/// if every key below is missing. All values are read from the top level of the reply, not from
	/// a data field.
	/// </summary>
	private void ReceivedLastSeasonGuild( ModeInfoManager.ModeType modeType, Dictionary< string, object > receivedData )
	{
		// 리워드 UI
		UILastSeasonReward lastSeasonInfo = UILastSeasonReward.Create( UILastSeasonReward.RewardType.Guild ) ;
		
		// State is an integer flag; Convert.ToBoolean turns any non-zero value into true, so 0
		// means not attended and 1 or 2 both mean attended.
		if( receivedData.ContainsKey( "State" ) )
		{
			int attendValue = System.Convert.ToInt32( receivedData[ "State" ] );
			lastSeasonInfo.SetAttend( System.Convert.ToBoolean( attendValue ) ) ;
		}

		// Rank and score are shown only when both keys are present.
		if( receivedData.ContainsKey( "Rank" ) && receivedData.ContainsKey( "Score" ) )
		{
			int rank = System.Convert.ToInt32( receivedData[ "Rank" ] ) ;
			int score = System.Convert.ToInt32( receivedData[ "Score" ] ) ;
			lastSeasonInfo.SetMyInfo( modeType, rank, score ) ;
		}
		
		// RewardMoney must hold exactly four amounts, passed in order to SetMoney, and RewardItem
		// must be a single [code, count] pair. An array of another size is ignored, but SetReward
		// is still called with whatever was filled.
		if( receivedData.ContainsKey( "RewardMoney" ) && receivedData.ContainsKey( "RewardItem" ) )
		{
			UILastSeasonReward.SeasonReward seasonReward = new UILastSeasonReward.SeasonReward();
			
			System.Collections.ArrayList money = receivedData["RewardMoney"] as System.Collections.ArrayList ;
			if( money != null && money.Count == 4 )
			{
				seasonReward.SetMoney( System.Convert.ToInt32( money[0] )
				                      , System.Convert.ToInt32( money[1] )
				                      , System.Convert.ToInt32( money[2] )
				                      , System.Convert.ToInt32( money[3] ) ) ;
			}
			
			System.Collections.ArrayList item = receivedData["RewardItem"] as System.Collections.ArrayList ;
			if( item != null && item.Count == 2)
			{
				seasonReward.AddItem( System.Convert.ToInt32( item[0] ), System.Convert.ToInt32( item[1] ) ) ;
			}
			
			lastSeasonInfo.SetReward( seasonReward ) ;
		}
		
		if( receivedData.ContainsKey( "Ranking" ) )
		{
			List< ModeGuildRankInfo > guildRankInfoList = new List< ModeGuildRankInfo >() ;
			
			System.Collections.ArrayList guildRankerArray = receivedData[ "Ranking" ] as System.Collections.ArrayList ;
			if( guildRankerArray != null )
			{
				// Each ranking row is a positional array [guild seq, name, emblem code, rank,
				// score]; for example [12, "A", 3, 1, 900] becomes ModeGuildRankInfo(12, "A", 3,
				// 1, 900). Rows keep the server's order.
				for( int index = 0 ; index < guildRankerArray.Count ; ++index )
				{
					System.Collections.ArrayList grArray = guildRankerArray[ index ] as System.Collections.ArrayList ;
					
					int guildSeq					= System.Convert.ToInt32( grArray[ 0 ] ) ;
					string guildName				= grArray[ 1 ].ToString() ;
					int emblemCode					= System.Convert.ToInt32( grArray[ 2 ] ) ;
					int rank						= System.Convert.ToInt32( grArray[ 3 ] ) ;
					int score						= System.Convert.ToInt32( grArray[ 4 ] ) ;
					ModeGuildRankInfo guildRankInfo	= new ModeGuildRankInfo( guildSeq, guildName,  emblemCode,  rank,  score ) ;
					
					guildRankInfoList.Add( guildRankInfo ) ;
				}
			}
			
			// Called whenever the Ranking key exists; if its value is not an array the panel
			// receives an empty list.
			lastSeasonInfo.SetGuildRanker( guildRankInfoList ) ;
		}
	}
	
	#endregion 

	/// <summary>
	/// Requests the infinity-mode screen data (protocol 160301) for the current hero. No loading
	/// indicator is shown for this request.
	/// </summary>
	public void RequestInformInfinites( System.Action<bool> afterEvent )
	{
		ProtocolData sendData = new ProtocolData() ;
		sendData.AddData( Constants.Networks.ProtocolKey.ZenvalorID, SingletonBase<GameInfo>.Instance._userInfo._ZenvalorID ) ;
		sendData.AddData( Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence ) ;
		sendData.AddData( Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID ) ;
		sendData.AddData( Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq ) ;

		int returnValue = NetworkManager.instance.SendRequest( 160301, sendData, true ) ;
		SetProcessAfterEvent( returnValue, afterEvent ) ;
	}

	/// <summary>
	/// Fills UIInfinityController from the reply: league and friend ranking lists, own point, rank
	/// and participant count, daily ticket state, start round, days left and last-season rewards.
	/// Several checks return from the whole method, so sections after a malformed one are not
	/// applied.
	/// </summary>
	private void ReceiveInformInfinites( Dictionary<string, object> receivedData )
	{
		// DataField is read with the indexer, so a reply without it throws KeyNotFoundException
		// instead of returning quietly.
		Dictionary<string, object> dataField = receivedData[ Constants.Networks.ProtocolKey.DataField ] as Dictionary<string, object> ;
		if( dataField == null )
			return ;

		if( dataField.ContainsKey( "lists" ) )
		{
			Dictionary<string, object> lists = dataField[ "lists" ] as Dictionary<string, object> ;
			if( lists == null )
				return ;

			// Every ranker must carry all nine of these keys. An entry missing any of them is
			// skipped with continue, while an entry that is not a dictionary at all ends the
			// method.
			List<string> rankerKeys = new List<string>() ;
			rankerKeys.Add( Constants.Networks.ProtocolKey.UserSeq ) ;
			rankerKeys.Add( Constants.Networks.ProtocolKey.CharacterSeq ) ;
			rankerKeys.Add( "character_code" ) ;
			rankerKeys.Add( "character_name" ) ;
			rankerKeys.Add( "character_level_code" ) ;
			rankerKeys.Add( "character_paragon_code" ) ;
			rankerKeys.Add( "vip_code" ) ;
			rankerKeys.Add( "point" ) ;
			rankerKeys.Add( "rank" ) ;

			if( lists.ContainsKey( "total" ) )
			{
				System.Collections.ArrayList total = lists[ "total" ] as System.Collections.ArrayList ;
				if( total == null )
					return ;

				List<ModeRankInfo> leagueRankList = new List<ModeRankInfo>() ;
				for( int i = 0 ; i < total.Count ; ++i )
				{
					Dictionary<string, object> ranker = total[ i ] as Dictionary<string, object> ;
					if( ranker == null )
						return ;

					if( !ExtensionMethods.ExContainsKeyList<string, object>( ranker, rankerKeys ) )
						continue ;

					int userSeq = System.Convert.ToInt32( ranker[ Constants.Networks.ProtocolKey.UserSeq ] ) ;
					int charSeq = System.Convert.ToInt32( ranker[ Constants.Networks.ProtocolKey.CharacterSeq ] ) ;
					int charCode = System.Convert.ToInt32( ranker[ "character_code" ] ) ;
					string charName = System.Convert.ToString( ranker[ "character_name" ] ) ;
					// Level and paragon level arrive as codes and are turned into level numbers
					// with GameUtil.Level.GetLevel; VIP goes through the data table's "vip_value"
					// column as in the other-player panel.
					int level = GameUtil.Level.GetLevel( System.Convert.ToInt32( ranker[ "character_level_code" ] ) ) ;
					int paraLevel = GameUtil.Level.GetLevel( System.Convert.ToInt32( ranker[ "character_paragon_code" ] ) ) ;
					int vip = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( System.Convert.ToInt32( ranker[ "vip_code" ] ), "vip_value" ) ;
					int point = System.Convert.ToInt32( ranker[ "point" ] ) ;
					int rank = System.Convert.ToInt32( ranker[ "rank" ] ) ;
					leagueRankList.Add( new ModeRankInfo( userSeq, charSeq, charCode, charName, level, paraLevel, vip, point, rank ) ) ;
				}

				// The league list is replaced as a whole with the rankers parsed from "total", in
				// the order the server sent them.
				SingletonGameObjectBase<ModeInfinityManager>.Instance._UIInfinityController.SetLeagueRankInfoList( leagueRankList ) ;
			}

			if( lists.ContainsKey( "friend" ) )
			{
				System.Collections.ArrayList friends = lists[ "friend" ] as System.Collections.ArrayList ;
				if( friends == null )
					return ;

				List<ModeRankInfo> friendRankList = new List<ModeRankInfo>() ;
				for( int i = 0 ; i < friends.Count ; ++i )
				{
					Dictionary<string, object> ranker = friends[ i ] as Dictionary<string, object> ;
					if( ranker == null )
						return ;

					if( !ExtensionMethods.ExContainsKeyList<string, object>( ranker, rankerKeys ) )
						continue ;

					int userSeq = System.Convert.ToInt32( ranker[ Constants.Networks.ProtocolKey.UserSeq ] ) ;
					int charSeq = System.Convert.ToInt32( ranker[ Constants.Networks.ProtocolKey.CharacterSeq ] ) ;
					int charCode = System.Convert.ToInt32( ranker[ "character_code" ] ) ;
					string charName = System.Convert.ToString( ranker[ "character_name" ] ) ;
					int level = GameUtil.Level.GetLevel( System.Convert.ToInt32( ranker[ "character_level_code" ] ) ) ;
					int paraLevel = GameUtil.Level.GetLevel( System.Convert.ToInt32( ranker[ "character_paragon_code" ] ) ) ;
					int vip = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( System.Convert.ToInt32( ranker[ "vip_code" ] ), "vip_value" ) ;
					int point = System.Convert.ToInt32( ranker[ "point" ] ) ;
					int rank = System.Convert.ToInt32( ranker[ "rank" ] ) ;
					friendRankList.Add( new ModeRankInfo( userSeq, charSeq, charCode, charName, level, paraLevel, vip, point, rank ) ) ;
				}

				SingletonGameObjectBase<ModeInfinityManager>.Instance._UIInfinityController.SetFriendRankInfoList( friendRankList ) ;
			}

			// The guild list is reset to empty whenever "lists" is present.
			List<ModeGuildRankInfo> guildRankList = new List<ModeGuildRankInfo>() ;
			SingletonGameObjectBase<ModeInfinityManager>.Instance._UIInfinityController.SetGuildRankInfoList( guildRankList ) ;
		}

		// Own point, rank and participant default to 0 and are stored together as an
		// InfinityRewardInfo, even when "lists" is absent.
		int myPoint = 0 ;
		if( dataField.ContainsKey( "point" ) )
		{
			myPoint = System.Convert.ToInt32( dataField[ "point" ] ) ;
		}

		int myRank = 0 ;
		if( dataField.ContainsKey( "rank" ) )
		{
			myRank = System.Convert.ToInt32( dataField[ "rank" ] ) ;
		}

		int participant = 0 ;
		if( dataField.ContainsKey( "participant" ) )
		{
			participant = System.Convert.ToInt32( dataField[ "participant" ] ) ;
		}

		SingletonGameObjectBase<ModeInfinityManager>.Instance._UIInfinityController.SetMyRankInfoList( new InfinityRewardInfo( myRank, myPoint, participant ) ) ;

		if( dataField.ContainsKey( "daily" ) )
		{
			Dictionary<string, object> daily = dataField[ "daily" ] as Dictionary<string, object> ;
			if( daily == null )
				return ;

			CharacterInfo heroInfo = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info ;
			// The daily block is handed to the hero's CharacterInfo as the Infinity ticket state.
			heroInfo.SetParseTicketInfo( ModeTicketInfo.TicketType.Infinity, daily ) ;
		}

		if( dataField.ContainsKey( "start_round" ) )
		{
			int startRound = System.Convert.ToInt32( dataField[ "start_round" ] ) ;
			SingletonGameObjectBase<ModeInfinityManager>.Instance._UIInfinityController.SetStartRound( startRound ) ;
		}

		if( dataField.ContainsKey( "current_season" ) )
		{
			Dictionary<string, object> currentSeason = dataField[ "current_season" ] as Dictionary<string, object> ;
			if( currentSeason == null )
				return ;

			// "remain" is read without a key check, so a current_season block lacking it throws.
			int remainDay = System.Convert.ToInt32( currentSeason[ "remain" ] ) ;
			SingletonGameObjectBase<ModeInfinityManager>.Instance._UIInfinityController.SetRemainDay( remainDay ) ;
		}

		if( dataField.ContainsKey( "last_season" ) )
		{
			Dictionary<string, object> lastSeason = dataField[ "last_season" ] as Dictionary<string, object> ;
			// An empty last_season dictionary is treated like none: nothing about the last season
			// is set.
			if( lastSeason != null && lastSeason.Count > 0 )
			{
				List<ModeRankInfo> seasonRankerList = new List<ModeRankInfo>() ;
				// In a non-empty last season the ranker array is required. The lambda below
				// indexes every key directly, so a ranker missing a key throws rather than being
				// skipped as in the lists above.
				System.Collections.ArrayList rankers = lastSeason[ "ranker" ] as System.Collections.ArrayList ;
				if( rankers == null )
					return ;

				ExtensionMethods.ExForeach( rankers, ( object ranker ) =>
				{
					Dictionary<string, object> rankerDict = ranker as Dictionary<string, object> ;
					int userSeq = System.Convert.ToInt32( rankerDict[ Constants.Networks.ProtocolKey.UserSeq ] ) ;
					int charSeq = System.Convert.ToInt32( rankerDict[ Constants.Networks.ProtocolKey.CharacterSeq ] ) ;
					int charCode = System.Convert.ToInt32( rankerDict[ "character_code" ] ) ;
					string charName = System.Convert.ToString( rankerDict[ "character_name" ] ) ;
					int level = GameUtil.Level.GetLevel( System.Convert.ToInt32( rankerDict[ "character_level_code" ] ) ) ;
					int paraLevel = GameUtil.Level.GetLevel( System.Convert.ToInt32( rankerDict[ "character_paragon_code" ] ) ) ;
					int vip = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( System.Convert.ToInt32( rankerDict[ "vip_code" ] ), "vip_value" ) ;
					int point = System.Convert.ToInt32( rankerDict[ "point" ] ) ;
					int rank = System.Convert.ToInt32( rankerDict[ "rank" ] ) ;
					seasonRankerList.Add( new ModeRankInfo( userSeq, charSeq, charCode, charName, level, paraLevel, vip, point, rank ) ) ;
				} ) ;

				int lastRank = 0 ;
				int lastPoint = 0 ;
				if( lastSeason.ContainsKey( "rank" ) )
				{
					lastRank = System.Convert.ToInt32( lastSeason[ "rank" ] ) ;
				}
				if( lastSeason.ContainsKey( "point" ) )
				{
					lastPoint = System.Convert.ToInt32( lastSeason[ "point" ] ) ;
				}

				UIInfinityController.LastSeasonInfo lastSeasonInfo = new UIInfinityController.LastSeasonInfo( lastRank, lastPoint ) ;
				UILastSeasonReward.SeasonReward seasonReward = new UILastSeasonReward.SeasonReward() ;

				if( lastSeason.ContainsKey( "reward" ) )
				{
					Dictionary<string, object> reward = lastSeason[ "reward" ] as Dictionary<string, object> ;
					if( reward != null && reward.Count > 0 )
					{
						// A non-empty reward block must contain exactly one cash entry; otherwise
						// the method returns and SetLastSeasonReward is not called for this reply.
						if( !reward.ContainsKey( "cash" ) )
							return ;

						System.Collections.ArrayList cashArray = reward[ "cash" ] as System.Collections.ArrayList ;
						if( cashArray == null || cashArray.Count != 1 )
							return ;

						Dictionary<string, object> cash = cashArray[ 0 ] as Dictionary<string, object> ;
						if( cash == null )
							return ;

						if( cash.ContainsKey( "count" ) )
						{
							// The cash count becomes the first money amount and the other three
							// are zero; for example {"count": 300} gives SetMoney(300, 0, 0, 0).
							seasonReward.SetMoney( System.Convert.ToInt32( cash[ "count" ] ), 0, 0, 0 ) ;
						}

						if( reward.ContainsKey( "item" ) )
						{
							System.Collections.ArrayList items = reward[ "item" ] as System.Collections.ArrayList ;
							if( items == null )
								return ;

							ExtensionMethods.ExForeach( items, ( object item ) =>
							{
								Dictionary<string, object> itemDict = item as Dictionary<string, object> ;
								if( itemDict == null )
									return ;

								// A missing code or count defaults to 0 and the item is still
								// added.
								int itemCode = 0 ;
								int itemCount = 0 ;
								if( itemDict.ContainsKey( "code" ) )
								{
									itemCode = System.Convert.ToInt32( itemDict[ "code" ] ) ;
								}
								if( itemDict.ContainsKey( "count" ) )
								{
									itemCount = System.Convert.ToInt32( itemDict[ "count" ] ) ;
								}
								seasonReward.AddItem( itemCode, itemCount ) ;
							} ) ;
						}
					}
				}

				// Reached only when the reward block is absent, empty, or parsed completely.
				SingletonGameObjectBase<ModeInfinityManager>.Instance._UIInfinityController.SetLastSeasonReward( lastSeasonInfo, seasonReward, seasonRankerList ) ;
			}
		}
	}

	/// <summary>
	/// Convenience overload with no callback.
	/// </summary>
	public void RequestInformPvps( int listType, int page )
	{
		RequestInformPvps( listType, page, null ) ;
	}

	/// <summary>
	/// Fills in the current user sequence and hero, then forwards to the full overload.
	/// </summary>
	public void RequestInformPvps( int listType, int page, System.Action<bool> afterEvent )
	{
		RequestInformPvps( SingletonBase<GameInfo>.Instance._userInfo._Sequence, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, listType, page, afterEvent ) ;
	}

	/// <summary>
	/// Requests one page of a PvP ranking list (protocol 16102). The array given to Dic alternates
	/// keys and values; ListType and Page are sent as passed.
	/// </summary>
	public void RequestInformPvps( int userSeq, int charSeq, int listType, int page, System.Action<bool> afterEvent )
	{
		Dictionary<string, object> sendData = Dic( new object[] { Constants.Networks.ProtocolKey.UserSeq, userSeq, Constants.Networks.ProtocolKey.CharacterSeq, charSeq, "ListType", listType, "Page", page } ) ;

		// The indicator is shown before the send, and HideLodingIndicator is appended to the
		// callback so it is hidden when the request completes.
		UILoadingIndicator.Show( 0.0f ) ;
		afterEvent += this.HideLodingIndicator ;
		int returnValue = NetworkManager.instance.SendRequest( 16102, sendData ) ;
		SetProcessAfterEvent( returnValue, afterEvent ) ;
	}

	/// <summary>
	/// Decodes the flat PvP ranking reply: a ranking page, days left, the player's own record with
	/// optional guild rank, the reward table and three state flags. Each section is applied only
	/// when its key exists, and no section depends on another.
	/// </summary>
	private void ReceiveInformPvps( Dictionary<string, object> receivedData )
	{
		if( receivedData.ContainsKey( "Page" ) && receivedData.ContainsKey( "Ranker" ) )
		{
			// Page is [current, max]; any other shape leaves both at 0, and the ranker list is
			// still stored.
			System.Collections.ArrayList pages = receivedData[ "Page" ] as System.Collections.ArrayList ;
			int curPage = 0 ;
			int maxPage = 0 ;
			if( pages != null && pages.Count == 2 )
			{
				curPage = System.Convert.ToInt32( pages[ 0 ] ) ;
				maxPage = System.Convert.ToInt32( pages[ 1 ] ) ;
			}

			System.Collections.ArrayList rankers = receivedData[ "Ranker" ] as System.Collections.ArrayList ;
			List<ModeRankInfo> rankInfoList = new List<ModeRankInfo>() ;
			// Each ranker is a nine-element positional array: user seq, char seq, char code, name,
			// level, paragon level, vip, point, rank. Unlike the infinity lists, level and vip are
			// taken as plain numbers with no code or table lookup.
			for( int i = 0 ; i < rankers.Count ; ++i )
			{
				System.Collections.ArrayList ranker = rankers[ i ] as System.Collections.ArrayList ;
				int userSeq = System.Convert.ToInt32( ranker[ 0 ] ) ;
				int charSeq = System.Convert.ToInt32( ranker[ 1 ] ) ;
				int charCode = System.Convert.ToInt32( ranker[ 2 ] ) ;
				string charName = System.Convert.ToString( ranker[ 3 ] ) ;
				int level = System.Convert.ToInt32( ranker[ 4 ] ) ;
				int paraLevel = System.Convert.ToInt32( ranker[ 5 ] ) ;
				int vip = System.Convert.ToInt32( ranker[ 6 ] ) ;
				int point = System.Convert.ToInt32( ranker[ 7 ] ) ;
				int rank = System.Convert.ToInt32( ranker[ 8 ] ) ;
				rankInfoList.Add( new ModeRankInfo( userSeq, charSeq, charCode, charName, level, paraLevel, vip, point, rank ) ) ;
			}

			SingletonGameObjectBase<ModeInfoManager>.Instance.SetModeRankInfo( ModeInfoManager.ModeType.Pvp, curPage, maxPage, rankInfoList ) ;
		}

		if( receivedData.ContainsKey( "RemainDay" ) )
		{
			int remainDay = System.Convert.ToInt32( receivedData[ "RemainDay" ] ) ;
			SingletonGameObjectBase<ModeInfoManager>.Instance.SetRemainDay( ModeInfoManager.ModeType.Pvp, remainDay ) ;
		}

		if( receivedData.ContainsKey( "Rank" ) )
		{
			System.Collections.ArrayList rankArray = receivedData[ "Rank" ] as System.Collections.ArrayList ;
			// The player's record needs exactly seven entries: [char seq, point, win, lose,
			// winnings, rank, participant]. Any other length skips both the record and the guild
			// rank.
			if( rankArray != null && rankArray.Count == 7 )
			{
				int charSeq = System.Convert.ToInt32( rankArray[ 0 ] ) ;
				int point = System.Convert.ToInt32( rankArray[ 1 ] ) ;
				int win = System.Convert.ToInt32( rankArray[ 2 ] ) ;
				int lose = System.Convert.ToInt32( rankArray[ 3 ] ) ;
				int winnings = System.Convert.ToInt32( rankArray[ 4 ] ) ;
				int rank = System.Convert.ToInt32( rankArray[ 5 ] ) ;
				int participant = System.Convert.ToInt32( rankArray[ 6 ] ) ;

				ModeGuildRewardInfo guildRewardInfo = null ;
				if( receivedData.ContainsKey( "GuildRank" ) )
				{
					System.Collections.ArrayList guildRankArray = receivedData[ "GuildRank" ] as System.Collections.ArrayList ;
					// The guild rank needs at least five entries: [seq, emblem, name, rank,
					// score], with emblem and name in the opposite order from the guild ranking
					// rows. A value that fails to parse is logged and left at 0, and the info is
					// still built.
					if( guildRankArray != null && 4 < guildRankArray.Count )
					{
						int guildSeq = 0 ;
						int guildEmblem = 0 ;
						string guildName = string.Empty ;
						int guildRank = 0 ;
						int guildScore = 0 ;

						if( !int.TryParse( guildRankArray[ 0 ].ToString(), out guildSeq ) )
						{
							Debug.LogError( "parse error ! guildRankArray[0] : " + guildRankArray[ 0 ] ) ;
						}
						if( !int.TryParse( guildRankArray[ 1 ].ToString(), out guildEmblem ) )
						{
							Debug.LogError( "parse error ! guildRankArray[1] : " + guildRankArray[ 1 ] ) ;
						}
						guildName = guildRankArray[ 2 ].ToString() ;
						if( !int.TryParse( guildRankArray[ 3 ].ToString(), out guildRank ) )
						{
							Debug.LogError( "parse error ! guildRankArray[3] : " + guildRankArray[ 3 ] ) ;
						}
						if( !int.TryParse( guildRankArray[ 4 ].ToString(), out guildScore ) )
						{
							Debug.LogError( "parse error ! guildRankArray[4] : " + guildRankArray[ 4 ] ) ;
						}

						guildRewardInfo = new ModeGuildRewardInfo( guildSeq, guildEmblem, guildName, guildRank, guildScore ) ;
					}
				}

				// The record is stored only if it belongs to the current hero. Games played is
				// derived as win + lose; for example 7 wins and 3 losses give 10.
				if( charSeq == SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq )
				{
					SingletonGameObjectBase<ModeInfoManager>.Instance.SetModeRewardInfoList( ModeInfoManager.ModeType.Pvp, new PvpRewardInfo( charSeq, rank, point, win, lose, win + lose, participant, winnings, guildRewardInfo ) ) ;
				}
			}
		}

		if( receivedData.ContainsKey( "Reward" ) )
		{
			System.Collections.ArrayList rewardArray = receivedData[ "Reward" ] as System.Collections.ArrayList ;
			// The reward array is passed through as received; it is null if the value is not an
			// array.
			SingletonGameObjectBase<ModeInfoManager>.Instance.SetPvpRankReward( rewardArray ) ;
		}

		if( receivedData.ContainsKey( "RewardState" ) )
		{
			int rewardState = System.Convert.ToInt32( receivedData[ "RewardState" ] ) ;
			// These flags are true only for 1; any other value, including 2, counts as false.
			SingletonGameObjectBase<ModeInfoManager>.Instance.SetLastSeasonReward( ModeInfoManager.ModeType.Pvp, rewardState == 1 ) ;
		}

		if( receivedData.ContainsKey( "GuildState" ) )
		{
			int guildState = System.Convert.ToInt32( receivedData[ "GuildState" ] ) ;
			SingletonGameObjectBase<ModeInfoManager>.Instance.SetLastSeasonGuildReward( ModeInfoManager.ModeType.Pvp, guildState == 1 ) ;
		}

		if( receivedData.ContainsKey( "IngameState" ) )
		{
			int ingameState = System.Convert.ToInt32( receivedData[ "IngameState" ] ) ;
			SingletonGameObjectBase<ModeInfoManager>.Instance.SetInGameState( ModeInfoManager.ModeType.Pvp, ingameState ) ;
		}
	}

	/// <summary>
	/// Requests the boss relay screen data (protocol 160401) for the hero, with the same identity
	/// block and no loading indicator.
	/// </summary>
	public void RequestInformBossRelays( System.Action<bool> afterEvent )
	{
		ProtocolData sendData = new ProtocolData() ;
		sendData.AddData( Constants.Networks.ProtocolKey.ZenvalorID, SingletonBase<GameInfo>.Instance._userInfo._ZenvalorID ) ;
		sendData.AddData( Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence ) ;
		sendData.AddData( Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID ) ;
		sendData.AddData( Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq ) ;

		int returnValue = NetworkManager.instance.SendRequest( 160401, sendData, true ) ;
		SetProcessAfterEvent( returnValue, afterEvent ) ;
	}

	/// <summary>
	/// Same layout as ReceiveInformInfinites but fills UIBossRelayController, adds a league to each
	/// ranker and to the player, and reads a promotion flag. The early returns on malformed
	/// sections end the whole method here too.
	/// </summary>
	private void ReceiveInformBossRelays( Dictionary<string, object> receivedData )
	{
		Dictionary<string, object> dataField = receivedData[ Constants.Networks.ProtocolKey.DataField ] as Dictionary<string, object> ;
		if( dataField == null )
			return ;

		if( dataField.ContainsKey( "lists" ) )
		{
			Dictionary<string, object> lists = dataField[ "lists" ] as Dictionary<string, object> ;
			if( lists == null )
				return ;

			List<string> rankerKeys = new List<string>() ;
			rankerKeys.Add( Constants.Networks.ProtocolKey.UserSeq ) ;
			rankerKeys.Add( Constants.Networks.ProtocolKey.CharacterSeq ) ;
			rankerKeys.Add( "character_code" ) ;
			rankerKeys.Add( "character_name" ) ;
			rankerKeys.Add( "character_level_code" ) ;
			rankerKeys.Add( "character_paragon_code" ) ;
			rankerKeys.Add( "vip_code" ) ;
			rankerKeys.Add( "point" ) ;
			rankerKeys.Add( "rank" ) ;

			if( lists.ContainsKey( "total" ) )
			{
				System.Collections.ArrayList total = lists[ "total" ] as System.Collections.ArrayList ;
				if( total == null )
					return ;

				List<ModeRankInfo> leagueRankList = new List<ModeRankInfo>() ;
				for( int i = 0 ; i < total.Count ; ++i )
				{
					Dictionary<string, object> ranker = total[ i ] as Dictionary<string, object> ;
					if( ranker == null )
						return ;

					if( !ExtensionMethods.ExContainsKeyList<string, object>( ranker, rankerKeys ) )
						continue ;

					int userSeq = System.Convert.ToInt32( ranker[ Constants.Networks.ProtocolKey.UserSeq ] ) ;
					int charSeq = System.Convert.ToInt32( ranker[ Constants.Networks.ProtocolKey.CharacterSeq ] ) ;
					int charCode = System.Convert.ToInt32( ranker[ "character_code" ] ) ;
					string charName = System.Convert.ToString( ranker[ "character_name" ] ) ;
					int level = GameUtil.Level.GetLevel( System.Convert.ToInt32( ranker[ "character_level_code" ] ) ) ;
					int paraLevel = GameUtil.Level.GetLevel( System.Convert.ToInt32( ranker[ "character_paragon_code" ] ) ) ;
					int vip = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( System.Convert.ToInt32( ranker[ "vip_code" ] ), "vip_value" ) ;
					int point = System.Convert.ToInt32( ranker[ "point" ] ) ;
					int rank = System.Convert.ToInt32( ranker[ "rank" ] ) ;
					// The league is derived locally from the parsed level with
					// CharacterInfo.GetLeagueType, not read from the reply.
					int league = (int)CharacterInfo.GetLeagueType( level ) ;
					leagueRankList.Add( new ModeRankInfo( userSeq, charSeq, charCode, charName, level, paraLevel, vip, point, rank, league ) ) ;
				}

				SingletonGameObjectBase<ModeBossRelayManager>.Instance._UIBossRelayController.SetLeagueRankInfoList( leagueRankList ) ;
			}

			if( lists.ContainsKey( "friend" ) )
			{
				System.Collections.ArrayList friends = lists[ "friend" ] as System.Collections.ArrayList ;
				if( friends == null )
					return ;

				List<ModeRankInfo> friendRankList = new List<ModeRankInfo>() ;
				for( int i = 0 ; i < friends.Count ; ++i )
				{
					Dictionary<string, object> ranker = friends[ i ] as Dictionary<string, object> ;
					if( ranker == null )
						return ;

					if( !ExtensionMethods.ExContainsKeyList<string, object>( ranker, rankerKeys ) )
						continue ;

					int userSeq = System.Convert.ToInt32( ranker[ Constants.Networks.ProtocolKey.UserSeq ] ) ;
					int charSeq = System.Convert.ToInt32( ranker[ Constants.Networks.ProtocolKey.CharacterSeq ] ) ;
					int charCode = System.Convert.ToInt32( ranker[ "character_code" ] ) ;
					string charName = System.Convert.ToString( ranker[ "character_name" ] ) ;
					int level = GameUtil.Level.GetLevel( System.Convert.ToInt32( ranker[ "character_level_code" ] ) ) ;
					int paraLevel = GameUtil.Level.GetLevel( System.Convert.ToInt32( ranker[ "character_paragon_code" ] ) ) ;
					int vip = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( System.Convert.ToInt32( ranker[ "vip_code" ] ), "vip_value" ) ;
					int point = System.Convert.ToInt32( ranker[ "point" ] ) ;
					int rank = System.Convert.ToInt32( ranker[ "rank" ] ) ;
					int league = (int)CharacterInfo.GetLeagueType( level ) ;
					friendRankList.Add( new ModeRankInfo( userSeq, charSeq, charCode, charName, level, paraLevel, vip, point, rank, league ) ) ;
				}

				SingletonGameObjectBase<ModeBossRelayManager>.Instance._UIBossRelayController.SetFriendRankInfoList( friendRankList ) ;
			}

			List<ModeGuildRankInfo> guildRankList = new List<ModeGuildRankInfo>() ;
			SingletonGameObjectBase<ModeBossRelayManager>.Instance._UIBossRelayController.SetGuildRankInfoList( guildRankList ) ;
		}

		int myPoint = 0 ;
		if( dataField.ContainsKey( "point" ) )
		{
			myPoint = System.Convert.ToInt32( dataField[ "point" ] ) ;
		}

		int myRank = 0 ;
		if( dataField.ContainsKey( "rank" ) )
		{
			myRank = System.Convert.ToInt32( dataField[ "rank" ] ) ;
		}

		int participant = 0 ;
		if( dataField.ContainsKey( "participant" ) )
		{
			participant = System.Convert.ToInt32( dataField[ "participant" ] ) ;
		}

		// The player's own league comes from the reply's "league" key and defaults to 0;
		// RelayRewardInfo receives null as its last argument.
		int myLeague = 0 ;
		if( dataField.ContainsKey( "league" ) )
		{
			myLeague = System.Convert.ToInt32( dataField[ "league" ] ) ;
		}

		SingletonGameObjectBase<ModeBossRelayManager>.Instance._UIBossRelayController.SetMyRankInfoList( new RelayRewardInfo( myLeague, myRank, myPoint, participant, null ) ) ;

		// Promotion is true only when advancement equals 1. SetPromotionLeague is called on every
		// reply, so a reply without the key resets it to false.
		bool isPromotion = false ;
		if( dataField.ContainsKey( "advancement" ) )
		{
			isPromotion = System.Convert.ToInt32( dataField[ "advancement" ] ) == 1 ;
		}
		SingletonGameObjectBase<ModeBossRelayManager>.Instance._UIBossRelayController.SetPromotionLeague( isPromotion ) ;

		if( dataField.ContainsKey( "daily" ) )
		{
			Dictionary<string, object> daily = dataField[ "daily" ] as Dictionary<string, object> ;
			if( daily == null )
				return ;

			CharacterInfo heroInfo = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info ;
			// The daily block becomes the BossRelay ticket state on the hero.
			heroInfo.SetParseTicketInfo( ModeTicketInfo.TicketType.BossRelay, daily ) ;
		}

		if( dataField.ContainsKey( "current_season" ) )
		{
			Dictionary<string, object> currentSeason = dataField[ "current_season" ] as Dictionary<string, object> ;
			if( currentSeason == null )
				return ;

			int remainDay = System.Convert.ToInt32( currentSeason[ "remain" ] ) ;
			SingletonGameObjectBase<ModeBossRelayManager>.Instance._UIBossRelayController.SetRemainDay( remainDay ) ;
		}

		if( dataField.ContainsKey( "last_season" ) )
		{
			Dictionary<string, object> lastSeason = dataField[ "last_season" ] as Dictionary<string, object> ;
			if( lastSeason != null && lastSeason.Count > 0 )
			{
				List<ModeRankInfo> seasonRankerList = new List<ModeRankInfo>() ;
				// Last-season rankers are built without a league value, unlike the current lists
				// above.
				System.Collections.ArrayList rankers = lastSeason[ "ranker" ] as System.Collections.ArrayList ;
				if( rankers == null )
					return ;

				ExtensionMethods.ExForeach( rankers, ( object ranker ) =>
				{
					Dictionary<string, object> rankerDict = ranker as Dictionary<string, object> ;
					int userSeq = System.Convert.ToInt32( rankerDict[ Constants.Networks.ProtocolKey.UserSeq ] ) ;
					int charSeq = System.Convert.ToInt32( rankerDict[ Constants.Networks.ProtocolKey.CharacterSeq ] ) ;
					int charCode = System.Convert.ToInt32( rankerDict[ "character_code" ] ) ;
					string charName = System.Convert.ToString( rankerDict[ "character_name" ] ) ;
					int level = GameUtil.Level.GetLevel( System.Convert.ToInt32( rankerDict[ "character_level_code" ] ) ) ;
					int paraLevel = GameUtil.Level.GetLevel( System.Convert.ToInt32( rankerDict[ "character_paragon_code" ] ) ) ;
					int vip = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( System.Convert.ToInt32( rankerDict[ "vip_code" ] ), "vip_value" ) ;
					int point = System.Convert.ToInt32( rankerDict[ "point" ] ) ;
					int rank = System.Convert.ToInt32( rankerDict[ "rank" ] ) ;
					seasonRankerList.Add( new ModeRankInfo( userSeq, charSeq, charCode, charName, level, paraLevel, vip, point, rank ) ) ;
				} ) ;

				int lastRank = 0 ;
				int lastPoint = 0 ;
				if( lastSeason.ContainsKey( "rank" ) )
				{
					lastRank = System.Convert.ToInt32( lastSeason[ "rank" ] ) ;
				}
				if( lastSeason.ContainsKey( "point" ) )
				{
					lastPoint = System.Convert.ToInt32( lastSeason[ "point" ] ) ;
				}

				UIBossRelayController.LastSeasonInfo lastSeasonInfo = new UIBossRelayController.LastSeasonInfo( lastRank, lastPoint ) ;
				UILastSeasonReward.SeasonReward seasonReward = new UILastSeasonReward.SeasonReward() ;

				if( lastSeason.ContainsKey( "reward" ) )
				{
					Dictionary<string, object> reward = lastSeason[ "reward" ] as Dictionary<string, object> ;
					if( reward != null && reward.Count > 0 )
					{
						// Same rule as the infinity reward: exactly one cash entry, or the method
						// returns before SetLastSeasonReward.
						if( !reward.ContainsKey( "cash" ) )
							return ;

						System.Collections.ArrayList cashArray = reward[ "cash" ] as System.Collections.ArrayList ;
						if( cashArray == null || cashArray.Count != 1 )
							return ;

						Dictionary<string, object> cash = cashArray[ 0 ] as Dictionary<string, object> ;
						if( cash == null )
							return ;

						if( cash.ContainsKey( "count" ) )
						{
							seasonReward.SetMoney( System.Convert.ToInt32( cash[ "count" ] ), 0, 0, 0 ) ;
						}

						if( reward.ContainsKey( "item" ) )
						{
							System.Collections.ArrayList items = reward[ "item" ] as System.Collections.ArrayList ;
							if( items == null )
								return ;

							ExtensionMethods.ExForeach( items, ( object item ) =>
							{
								Dictionary<string, object> itemDict = item as Dictionary<string, object> ;
								if( itemDict == null )
									return ;

								int itemCode = 0 ;
								int itemCount = 0 ;
								if( itemDict.ContainsKey( "code" ) )
								{
									itemCode = System.Convert.ToInt32( itemDict[ "code" ] ) ;
								}
								if( itemDict.ContainsKey( "count" ) )
								{
									itemCount = System.Convert.ToInt32( itemDict[ "count" ] ) ;
								}
								seasonReward.AddItem( itemCode, itemCount ) ;
							} ) ;
						}
					}
				}

				SingletonGameObjectBase<ModeBossRelayManager>.Instance._UIBossRelayController.SetLastSeasonReward( lastSeasonInfo, seasonReward, seasonRankerList ) ;
			}
		}
	}

	/// <summary>
	/// Requests a page of the raid ranking (protocol 16104). ListType and Page are added after Dic
	/// builds the identity part of the payload.
	/// </summary>
	public void RequestInformRaids( int listType, int page, System.Action<bool> afterEvent = null )
	{
		Dictionary<string, object> sendData = Dic( new object[] { Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence, Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq } ) ;
		sendData.Add( "ListType", listType ) ;
		sendData.Add( "Page", page ) ;

		UILoadingIndicator.Show( 0.0f ) ;
		afterEvent += this.HideLodingIndicator ;
		int returnValue = NetworkManager.instance.SendRequest( 16104, sendData ) ;
		SetProcessAfterEvent( returnValue, afterEvent ) ;
	}

	/// <summary>
	/// Applies the raid overview reply: days left, the ranker page, previous and current monster
	/// info, attack timing, the unclaimed reward, the player's rank per list type, revive counts,
	/// last result and start time. It ends by refreshing the village menu.
	/// </summary>
	private void ReceiveInformRaids( Dictionary<string, object> receivedData )
	{
		if( receivedData.ContainsKey( "RemainDay" ) )
		{
			int remainDay = System.Convert.ToInt32( receivedData[ "RemainDay" ] ) ;
			SingletonGameObjectBase<ModeInfoManager>.Instance.SetRemainDay( ModeInfoManager.ModeType.Raid, remainDay ) ;
		}

		// The ranker page is stored even when Page and Ranker are missing, as page 0 of 0 with an
		// empty list, so an earlier page is replaced.
		int curPage = 0 ;
		int maxPage = 0 ;
		List<RaidRankerInfo> rankerList = new List<RaidRankerInfo>() ;

		if( receivedData.ContainsKey( "Page" ) )
		{
			System.Collections.ArrayList pages = receivedData[ "Page" ] as System.Collections.ArrayList ;
			if( pages != null && pages.Count == 2 )
			{
				curPage = System.Convert.ToInt32( pages[ 0 ] ) ;
				maxPage = System.Convert.ToInt32( pages[ 1 ] ) ;
			}
		}

		// The value is also checked for null, so an explicit null yields an empty list.
		if( receivedData.ContainsKey( "Ranker" ) && receivedData[ "Ranker" ] != null )
		{
			System.Collections.ArrayList rankers = receivedData[ "Ranker" ] as System.Collections.ArrayList ;
			for( int i = 0 ; i < rankers.Count ; ++i )
			{
				System.Collections.ArrayList ranker = rankers[ i ] as System.Collections.ArrayList ;
				int userSeq = System.Convert.ToInt32( ranker[ 0 ] ) ;
				int charSeq = System.Convert.ToInt32( ranker[ 1 ] ) ;
				int charCode = System.Convert.ToInt32( ranker[ 2 ] ) ;
				string charName = System.Convert.ToString( ranker[ 3 ] ) ;
				int level = System.Convert.ToInt32( ranker[ 4 ] ) ;
				int paraLevel = System.Convert.ToInt32( ranker[ 5 ] ) ;
				int vip = System.Convert.ToInt32( ranker[ 6 ] ) ;
				// Raid scores stay strings here and in RaidRankerInfo and RaidRankInfo; only
				// ranks, sequences and counters are converted to int.
				string score = System.Convert.ToString( ranker[ 7 ] ) ;
				int rank = System.Convert.ToInt32( ranker[ 8 ] ) ;
				rankerList.Add( new RaidRankerInfo( userSeq, charSeq, charCode, charName, level, paraLevel, vip, score, rank ) ) ;
			}
		}

		SingletonGameObjectBase<ModeInfoManager>.Instance.SetRaidRankerInfo( curPage, maxPage, rankerList ) ;

		// Previous and current monster info are passed through as raw arrays, null if the value is
		// not an array.
		if( receivedData.ContainsKey( "BeforeMobInfo" ) )
		{
			SingletonGameObjectBase<ModeInfoManager>.Instance.SetBeforeRaidMonsterInfo( receivedData[ "BeforeMobInfo" ] as System.Collections.ArrayList ) ;
		}

		if( receivedData.ContainsKey( "MobInfo" ) )
		{
			SingletonGameObjectBase<ModeInfoManager>.Instance.SetRaidMonsterInfo( receivedData[ "MobInfo" ] as System.Collections.ArrayList ) ;
		}

		// In this overview AttackPacketTime is stored in ModeInfoManager, while the attack and
		// revival replies store it in BossRaidManager.
		if( receivedData.ContainsKey( "AttackPacketTime" ) )
		{
			SingletonGameObjectBase<ModeInfoManager>.Instance.SetAttackPacketTime( System.Convert.ToInt32( receivedData[ "AttackPacketTime" ] ) ) ;
		}

		if( receivedData.ContainsKey( "RewardSeqNotYet" ) )
		{
			SingletonGameObjectBase<ModeInfoManager>.Instance.SetRaidRewardSeq( System.Convert.ToInt32( receivedData[ "RewardSeqNotYet" ] ) ) ;
		}

		if( receivedData.ContainsKey( "RewardState" ) )
		{
			int rewardState = System.Convert.ToInt32( receivedData[ "RewardState" ] ) ;
			SingletonGameObjectBase<ModeInfoManager>.Instance.SetLastSeasonReward( ModeInfoManager.ModeType.Raid, rewardState == 1 ) ;
		}

		// The player's rank is stored under the reply's ListType. A Rank array that is not exactly
		// [rank, score, participant] stores the placeholder (0, "0", 0) for that list type
		// instead.
		if( receivedData.ContainsKey( "Rank" ) && receivedData.ContainsKey( "ListType" ) )
		{
			int listType = System.Convert.ToInt32( receivedData[ "ListType" ] ) ;
			System.Collections.ArrayList rankArray = receivedData[ "Rank" ] as System.Collections.ArrayList ;
			if( rankArray != null && rankArray.Count == 3 )
			{
				int rank = System.Convert.ToInt32( rankArray[ 0 ] ) ;
				string score = System.Convert.ToString( rankArray[ 1 ] ) ;
				int participant = System.Convert.ToInt32( rankArray[ 2 ] ) ;
				SingletonGameObjectBase<ModeInfoManager>.Instance.SetRaidRewardInfo( listType, new RaidRankInfo( rank, score, participant ) ) ;
			}
			else
			{
				SingletonGameObjectBase<ModeInfoManager>.Instance.SetRaidRewardInfo( listType, new RaidRankInfo( 0, "0", 0 ) ) ;
			}
		}

		// Revive counts are passed on as the raw array.
		if( receivedData.ContainsKey( "RevivalCount" ) )
		{
			System.Collections.ArrayList revivalCount = receivedData[ "RevivalCount" ] as System.Collections.ArrayList ;
			if( revivalCount != null )
			{
				SingletonGameObjectBase<ModeInfoManager>.Instance.SetRaidReviveCount( revivalCount ) ;
			}
		}

		if( receivedData.ContainsKey( "BeforeResult" ) )
		{
			// The last result is set on _RaidInfo directly rather than through a ModeInfoManager
			// setter.
			SingletonGameObjectBase<ModeInfoManager>.Instance._RaidInfo.SetLastResult( System.Convert.ToInt32( receivedData[ "BeforeResult" ] ) ) ;
		}

		if( receivedData.ContainsKey( "BeforeStartTime" ) )
		{
			SingletonGameObjectBase<ModeInfoManager>.Instance.SetRaidBeforeStartTime( System.Convert.ToString( receivedData[ "BeforeStartTime" ] ) ) ;
		}

		if( receivedData.ContainsKey( "IngameState" ) )
		{
			int ingameState = System.Convert.ToInt32( receivedData[ "IngameState" ] ) ;
			SingletonGameObjectBase<ModeInfoManager>.Instance.SetInGameState( ModeInfoManager.ModeType.Raid, ingameState ) ;
		}

		// The village menu is refreshed after every raid field is stored, so it reads the new
		// values.
		SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer( UIVillageMenu.GetDefaultName() ) ;
	}

	public void RequestInformInfinite()
	{
		// The null is cast so the call resolves to the one-callback overload, which then fills in
		// the current user and hero.
		RequestInformInfinite( ( System.Action<bool> )null ) ;
	}

	public void RequestInformInfinite( System.Action<bool> afterEvent )
	{
		RequestInformInfinite( SingletonBase<GameInfo>.Instance._userInfo._Sequence, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, afterEvent ) ;
	}

	/// <summary>
	/// Requests the player's own infinity record (protocol 16111) with the loading indicator.
	/// </summary>
	public void RequestInformInfinite( int userSeq, int charSeq, System.Action<bool> afterEvent )
	{
		Dictionary<string, object> sendData = Dic( new object[] { Constants.Networks.ProtocolKey.UserSeq, userSeq, Constants.Networks.ProtocolKey.CharacterSeq, charSeq } ) ;

		UILoadingIndicator.Show( 0.0f ) ;
		afterEvent += this.HideLodingIndicator ;
		int returnValue = NetworkManager.instance.SendRequest( 16111, sendData ) ;
		SetProcessAfterEvent( returnValue, afterEvent ) ;
	}

	/// <summary>
	/// Stores the infinity summary in ModeInfoManager. Rank here is [rank, point, participant], a
	/// different order and length from the PvP record.
	/// </summary>
	private void ReceiveInformInfinite( Dictionary<string, object> receivedData )
	{
		if( receivedData.ContainsKey( "RemainDay" ) )
		{
			int remainDay = System.Convert.ToInt32( receivedData[ "RemainDay" ] ) ;
			SingletonGameObjectBase<ModeInfoManager>.Instance.SetRemainDay( ModeInfoManager.ModeType.Infinity, remainDay ) ;
		}

		if( receivedData.ContainsKey( "Rank" ) )
		{
			System.Collections.ArrayList rankArray = receivedData[ "Rank" ] as System.Collections.ArrayList ;
			if( rankArray != null && rankArray.Count == 3 )
			{
				int rank = System.Convert.ToInt32( rankArray[ 0 ] ) ;
				int point = System.Convert.ToInt32( rankArray[ 1 ] ) ;
				int participant = System.Convert.ToInt32( rankArray[ 2 ] ) ;
				// Any other Rank shape leaves the previously stored record untouched.
				SingletonGameObjectBase<ModeInfoManager>.Instance.SetModeRewardInfoList( ModeInfoManager.ModeType.Infinity, new InfinityRewardInfo( rank, point, participant, null ) ) ;
			}
		}

		if( receivedData.ContainsKey( "RewardState" ) )
		{
			int rewardState = System.Convert.ToInt32( receivedData[ "RewardState" ] ) ;
			SingletonGameObjectBase<ModeInfoManager>.Instance.SetLastSeasonReward( ModeInfoManager.ModeType.Infinity, rewardState == 1 ) ;
		}

		if( receivedData.ContainsKey( "GuildState" ) )
		{
			int guildState = System.Convert.ToInt32( receivedData[ "GuildState" ] ) ;
			SingletonGameObjectBase<ModeInfoManager>.Instance.SetLastSeasonGuildReward( ModeInfoManager.ModeType.Infinity, guildState == 1 ) ;
		}

		if( receivedData.ContainsKey( "IngameState" ) )
		{
			int ingameState = System.Convert.ToInt32( receivedData[ "IngameState" ] ) ;
			SingletonGameObjectBase<ModeInfoManager>.Instance.SetInGameState( ModeInfoManager.ModeType.Infinity, ingameState ) ;
		}
	}

	/// <summary>
	/// Requests the PvP summary (protocol 16112). The sender fields are the current user and hero;
	/// ToUserSeq and ToCharacterSeq are added only when both passed numbers are positive, so
	/// passing 0 for either sends the request without a target.
	/// </summary>
	public void RequestInformPvp( int userSeq, int charSeq, System.Action<bool> afterEvent )
	{
		Dictionary<string, object> sendData = Dic( new object[] { Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence, Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq } ) ;
		if( 0 < userSeq && 0 < charSeq )
		{
			sendData.Add( "ToUserSeq", userSeq ) ;
			sendData.Add( "ToCharacterSeq", charSeq ) ;
		}

		UILoadingIndicator.Show( 0.0f ) ;
		afterEvent += this.HideLodingIndicator ;
		int returnValue = NetworkManager.instance.SendRequest( 16112, sendData ) ;
		SetProcessAfterEvent( returnValue, afterEvent ) ;
	}

	/// <summary>
	/// Same handling as ReceiveInformPvps without the ranking page and guild rank; the stored
	/// PvpRewardInfo gets null guild info.
	/// </summary>
	private void ReceiveInformPvp( Dictionary<string, object> receivedData )
	{
		if( receivedData.ContainsKey( "RemainDay" ) )
		{
			int remainDay = System.Convert.ToInt32( receivedData[ "RemainDay" ] ) ;
			SingletonGameObjectBase<ModeInfoManager>.Instance.SetRemainDay( ModeInfoManager.ModeType.Pvp, remainDay ) ;
		}

		if( receivedData.ContainsKey( "Rank" ) )
		{
			System.Collections.ArrayList rankArray = receivedData[ "Rank" ] as System.Collections.ArrayList ;
			if( rankArray != null && rankArray.Count == 7 )
			{
				int charSeq = System.Convert.ToInt32( rankArray[ 0 ] ) ;
				int point = System.Convert.ToInt32( rankArray[ 1 ] ) ;
				int win = System.Convert.ToInt32( rankArray[ 2 ] ) ;
				int lose = System.Convert.ToInt32( rankArray[ 3 ] ) ;
				int winnings = System.Convert.ToInt32( rankArray[ 4 ] ) ;
				int rank = System.Convert.ToInt32( rankArray[ 5 ] ) ;
				int participant = System.Convert.ToInt32( rankArray[ 6 ] ) ;

				if( charSeq == SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq )
				{
					SingletonGameObjectBase<ModeInfoManager>.Instance.SetModeRewardInfoList( ModeInfoManager.ModeType.Pvp, new PvpRewardInfo( charSeq, rank, point, win, lose, win + lose, participant, winnings, null ) ) ;
				}
			}
		}

		if( receivedData.ContainsKey( "Reward" ) )
		{
			System.Collections.ArrayList rewardArray = receivedData[ "Reward" ] as System.Collections.ArrayList ;
			SingletonGameObjectBase<ModeInfoManager>.Instance.SetPvpRankReward( rewardArray ) ;
		}

		if( receivedData.ContainsKey( "RewardState" ) )
		{
			int rewardState = System.Convert.ToInt32( receivedData[ "RewardState" ] ) ;
			SingletonGameObjectBase<ModeInfoManager>.Instance.SetLastSeasonReward( ModeInfoManager.ModeType.Pvp, rewardState == 1 ) ;
		}

		if( receivedData.ContainsKey( "GuildState" ) )
		{
			int guildState = System.Convert.ToInt32( receivedData[ "GuildState" ] ) ;
			SingletonGameObjectBase<ModeInfoManager>.Instance.SetLastSeasonGuildReward( ModeInfoManager.ModeType.Pvp, guildState == 1 ) ;
		}

		if( receivedData.ContainsKey( "IngameState" ) )
		{
			int ingameState = System.Convert.ToInt32( receivedData[ "IngameState" ] ) ;
			SingletonGameObjectBase<ModeInfoManager>.Instance.SetInGameState( ModeInfoManager.ModeType.Pvp, ingameState ) ;
		}
	}

	/// <summary>
	/// Requests the raid summary (protocol 16114) with the loading indicator.
	/// </summary>
	public void RequestInformRaid( System.Action<bool> afterEvent = null )
	{
		Dictionary<string, object> sendData = Dic( new object[] { Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence, Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq } ) ;

		UILoadingIndicator.Show( 0.0f ) ;
		afterEvent += this.HideLodingIndicator ;
		int returnValue = NetworkManager.instance.SendRequest( 16114, sendData ) ;
		SetProcessAfterEvent( returnValue, afterEvent ) ;
	}

	/// <summary>
	/// A subset of ReceiveInformRaids: days left, rank for the list type with the same zero
	/// placeholder, current monster info and attack timing, then the village menu refresh.
	/// </summary>
	private void ReceiveInformRaid( Dictionary<string, object> receivedData )
	{
		if( receivedData.ContainsKey( "RemainDay" ) )
		{
			int remainDay = System.Convert.ToInt32( receivedData[ "RemainDay" ] ) ;
			SingletonGameObjectBase<ModeInfoManager>.Instance.SetRemainDay( ModeInfoManager.ModeType.Raid, remainDay ) ;
		}

		if( receivedData.ContainsKey( "Rank" ) && receivedData.ContainsKey( "ListType" ) )
		{
			int listType = System.Convert.ToInt32( receivedData[ "ListType" ] ) ;
			System.Collections.ArrayList rankArray = receivedData[ "Rank" ] as System.Collections.ArrayList ;
			if( rankArray != null && rankArray.Count == 3 )
			{
				int rank = System.Convert.ToInt32( rankArray[ 0 ] ) ;
				string score = System.Convert.ToString( rankArray[ 1 ] ) ;
				int participant = System.Convert.ToInt32( rankArray[ 2 ] ) ;
				SingletonGameObjectBase<ModeInfoManager>.Instance.SetRaidRewardInfo( listType, new RaidRankInfo( rank, score, participant ) ) ;
			}
			else
			{
				SingletonGameObjectBase<ModeInfoManager>.Instance.SetRaidRewardInfo( listType, new RaidRankInfo( 0, "0", 0 ) ) ;
			}
		}

		if( receivedData.ContainsKey( "MobInfo" ) )
		{
			SingletonGameObjectBase<ModeInfoManager>.Instance.SetRaidMonsterInfo( receivedData[ "MobInfo" ] as System.Collections.ArrayList ) ;
		}

		if( receivedData.ContainsKey( "AttackPacketTime" ) )
		{
			SingletonGameObjectBase<ModeInfoManager>.Instance.SetAttackPacketTime( System.Convert.ToInt32( receivedData[ "AttackPacketTime" ] ) ) ;
		}

		SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer( UIVillageMenu.GetDefaultName() ) ;
	}

	/// <summary>
	/// Requests a page of guild rankings for a mode (protocol 16109); only the user sequence is
	/// sent, no character. A mode without a list type returns before anything happens: no
	/// indicator, no send, and afterEvent never runs.
	/// </summary>
	public void RequestInformGuilds( ModeInfoManager.ModeType modeType, int page, System.Action<bool> afterEvent = null )
	{
		int listType = InformGuildModeTypeToListType( modeType ) ;
		if( listType == 0 )
			return ;

		Dictionary<string, object> sendData = Dic( new object[] { Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence, "ListType", listType, "Page", page } ) ;

		UILoadingIndicator.Show( 0.0f ) ;
		afterEvent += this.HideLodingIndicator ;
		int returnValue = NetworkManager.instance.SendRequest( 16109, sendData ) ;
		SetProcessAfterEvent( returnValue, afterEvent ) ;
	}

	/// <summary>
	/// Validates strictly. A missing Rank, Page or ListType, an unparsable list type or page
	/// number, or a Page that is not exactly [current, max] logs an error and drops the whole
	/// reply; rows that fail to parse are skipped one at a time.
	/// </summary>
	private void ReceivedInformGuilds( Dictionary<string, object> receivedData )
	{
		if( !receivedData.ContainsKey( "Rank" ) )
		{
			Debug.LogError( "not contains key : Rank" ) ;
			return ;
		}

		if( !receivedData.ContainsKey( "Page" ) )
		{
			Debug.LogError( "not contains key : Page" ) ;
			return ;
		}

		if( !receivedData.ContainsKey( "ListType" ) )
		{
			Debug.LogError( "not contains key : ListType" ) ;
			return ;
		}

		int listType ;
		if( !int.TryParse( receivedData[ "ListType" ].ToString(), out listType ) )
		{
			Debug.LogError( "parse error ! listType : " + receivedData[ "ListType" ] ) ;
			return ;
		}

		// ListType goes back through the same 1 to 4 mapping used when sending.
		ModeInfoManager.ModeType modeType = InformGuildListTypeToModeType( listType ) ;
		if( modeType == ModeInfoManager.ModeType.None )
			return ;

		System.Collections.ArrayList pages = receivedData[ "Page" ] as System.Collections.ArrayList ;
		if( pages == null || pages.Count != 2 )
		{
			Debug.LogError( "pages is null or pages.count is not 2" ) ;
			return ;
		}

		int curPage ;
		if( !int.TryParse( pages[ 0 ].ToString(), out curPage ) )
		{
			Debug.LogError( "parse error ! curPage : " + pages[ 0 ] ) ;
			return ;
		}

		int maxPage ;
		if( !int.TryParse( pages[ 1 ].ToString(), out maxPage ) )
		{
			Debug.LogError( "parse error ! maxPage : " + pages[ 1 ] ) ;
			return ;
		}

		List<ModeGuildRankInfo> guildRankInfoList = new List<ModeGuildRankInfo>() ;
		System.Collections.ArrayList rankArray = receivedData[ "Rank" ] as System.Collections.ArrayList ;
		for( int i = 0 ; i < rankArray.Count ; ++i )
		{
			System.Collections.ArrayList guildRank = rankArray[ i ] as System.Collections.ArrayList ;

			// Each row is [seq, name, emblem, rank, score]. A number that does not parse logs and
			// skips only that row; for example ["x", "G", 5, 2, 100] is skipped because "x" is not
			// an int.
			int seq ;
			if( !int.TryParse( guildRank[ 0 ].ToString(), out seq ) )
			{
				Debug.LogError( "parse error ! seq : " + guildRank[ 0 ] ) ;
				continue ;
			}

			string guildName = guildRank[ 1 ].ToString() ;

			int emblemCode ;
			if( !int.TryParse( guildRank[ 2 ].ToString(), out emblemCode ) )
			{
				Debug.LogError( "parse error ! emblemCode : " + guildRank[ 2 ] ) ;
				continue ;
			}

			int rank ;
			if( !int.TryParse( guildRank[ 3 ].ToString(), out rank ) )
			{
				Debug.LogError( "parse error ! rank : " + guildRank[ 3 ] ) ;
				continue ;
			}

			int score ;
			if( !int.TryParse( guildRank[ 4 ].ToString(), out score ) )
			{
				Debug.LogError( "parse error ! score : " + guildRank[ 4 ] ) ;
				continue ;
			}

			guildRankInfoList.Add( new ModeGuildRankInfo( seq, guildName, emblemCode, rank, score ) ) ;
		}

		// Stored per mode, so each mode keeps its own guild page.
		SingletonGameObjectBase<ModeInfoManager>.Instance.SetModeGuildRankInfo( modeType, curPage, maxPage, guildRankInfoList ) ;
	}

	/// <summary>
	/// Tells the server an infinity run is starting (protocol 160303) with the loading indicator;
	/// the reply handler is empty, so only the callback reacts to the reply.
	/// </summary>
	public void RequestStartInfinite( System.Action<bool> afterEvent = null )
	{
		ProtocolData sendData = new ProtocolData() ;
		sendData.AddData( Constants.Networks.ProtocolKey.ZenvalorID, SingletonBase<GameInfo>.Instance._userInfo._ZenvalorID ) ;
		sendData.AddData( Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence ) ;
		sendData.AddData( Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID ) ;
		sendData.AddData( Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq ) ;

		UILoadingIndicator.Show( 0.0f ) ;
		afterEvent += this.HideLodingIndicator ;
		int returnValue = NetworkManager.instance.SendRequest( 160303, sendData, true ) ;
		SetProcessAfterEvent( returnValue, afterEvent ) ;
	}

	private void ReceiveStartInfinite( Dictionary<string, object> receivedData )
	{
	}

	/// <summary>
	/// Boss relay start (protocol 160403), same pattern as the infinity start.
	/// </summary>
	public void RequestStartBossRelay( System.Action<bool> afterEvent = null )
	{
		ProtocolData sendData = new ProtocolData() ;
		sendData.AddData( Constants.Networks.ProtocolKey.ZenvalorID, SingletonBase<GameInfo>.Instance._userInfo._ZenvalorID ) ;
		sendData.AddData( Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence ) ;
		sendData.AddData( Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID ) ;
		sendData.AddData( Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq ) ;

		UILoadingIndicator.Show( 0.0f ) ;
		afterEvent += this.HideLodingIndicator ;
		int returnValue = NetworkManager.instance.SendRequest( 160403, sendData, true ) ;
		SetProcessAfterEvent( returnValue, afterEvent ) ;
	}

	private void ReceiveStartBossRelay( Dictionary<string, object> receivedData )
	{
	}

	/// <summary>
	/// Raid start (protocol 16404). CountAI comes from the "value" column of a data table row: the
	/// boxed value is unboxed as float, which throws if it is stored as another type, and
	/// Convert.ToInt32 then rounds to the nearest int, with halves going to the even number.
	/// </summary>
	public void RequestStartRaid( int raidSeq, int level, System.Action<bool> afterEvent )
	{
		int countAI = System.Convert.ToInt32( (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( 800303014, "value" ) ) ;
		Dictionary<string, object> sendData = Dic( new object[] { Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence, Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, "RaidSeq", raidSeq, "Level", level, "CountAI", countAI } ) ;

		UILoadingIndicator.Show( 0.0f ) ;
		afterEvent += this.HideLodingIndicator ;
		int returnValue = NetworkManager.instance.SendRequest( 16404, sendData ) ;
		SetProcessAfterEvent( returnValue, afterEvent ) ;
	}

	/// <summary>
	/// Each entry in Others with at least two elements has its second element taken as a character
	/// sequence, and the whole reply is registered as that character's remote costume data. Shorter
	/// entries are skipped there but still reach SetOtherInfo in the full list.
	/// </summary>
	private void ReceiveStartRaid( Dictionary<string, object> receivedData )
	{
		if( receivedData.ContainsKey( "Others" ) )
		{
			System.Collections.ArrayList others = receivedData[ "Others" ] as System.Collections.ArrayList ;
			for( int i = 0 ; i < others.Count ; ++i )
			{
				System.Collections.ArrayList other = others[ i ] as System.Collections.ArrayList ;
				if( other != null && 1 < other.Count )
				{
					int otherCharSeq = System.Convert.ToInt32( other[ 1 ] ) ;
					SingletonBase<CostumeItemManager>.Instance.AddRemoteCostume( otherCharSeq, receivedData ) ;
				}
			}

			SingletonGameObjectBase<ModeInfoManager>.Instance.SetOtherInfo( others ) ;
		}
	}

	/// <summary>
	/// Reports an infinity result (protocol 160302): the round reached and monsters killed. The
	/// quest event is raised right after sending, without waiting for the reply.
	/// </summary>
	public void RequestResultInfinite( int round, int monsterCount, System.Action<bool> afterEvent = null )
	{
		ProtocolData sendData = new ProtocolData() ;
		sendData.AddData( Constants.Networks.ProtocolKey.ZenvalorID, SingletonBase<GameInfo>.Instance._userInfo._ZenvalorID ) ;
		sendData.AddData( Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence ) ;
		sendData.AddData( Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID ) ;
		sendData.AddData( Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq ) ;
		sendData.AddData( "round", round ) ;
		sendData.AddData( "monster", monsterCount ) ;

		int returnValue = NetworkManager.instance.SendRequest( 160302, sendData, true ) ;
		SetProcessAfterEvent( returnValue, afterEvent ) ;

		ModeInfinityResultEvent resultEvent = new ModeInfinityResultEvent() ;
		SingletonGameObjectBase<QuestManager>.Instance.OnMessage( this, resultEvent ) ;
	}

	/// <summary>
	/// Applies infinity rewards: coin is added to the hero's current coin value, the property list
	/// is refreshed whether or not coin arrived, and exp goes through the three-step hero update.
	/// </summary>
	private void ReceiveResultInfinite( Dictionary<string, object> receivedData )
	{
		Dictionary<string, object> dataField = receivedData[ Constants.Networks.ProtocolKey.DataField ] as Dictionary<string, object> ;
		if( dataField == null )
			return ;

		if( dataField.ContainsKey( "coin" ) )
		{
			int coin = System.Convert.ToInt32( dataField[ "coin" ] ) ;
			CharacterInfo heroInfo = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info ;
			int heroCoin = heroInfo._HeroCoin._Value ;
			// Coin in the reply is an amount earned; with 120 held and 30 earned, the hero is set
			// to 150.
			SingletonGameObjectBase<CharacterManager>.Instance._Hero.SetProperty_herocoin( heroCoin + coin ) ;
		}

		SingletonGameObjectBase<UIControlManager>.Instance.RefreshPropertyList() ;

		if( dataField.ContainsKey( "exp" ) )
		{
			int exp = System.Convert.ToInt32( dataField[ "exp" ] ) ;
			// Order matters: the exp is queued, the queued delta applied, then level-ups are
			// resolved from the new total.
			SingletonGameObjectBase<CharacterManager>.Instance._Hero.AddDelayUpdateExp( exp, LevelType.Normal, true ) ;
			SingletonGameObjectBase<CharacterManager>.Instance._Hero.ApplyDelayDeltaExp( LevelType.Normal ) ;
			SingletonGameObjectBase<CharacterManager>.Instance._Hero.ApplyLevelUp( LevelType.Normal ) ;
		}
	}

	/// <summary>
	/// Reports a PvP match result (protocol 16502). Negative gold is clamped to 0 and sent as the
	/// second of four money amounts. Own offense and defense are recomputed through GameUtil at
	/// send time, while the opponent's come in as arguments. BattleScore is [own life, opponent
	/// life]. A PvpResultEvent goes to QuestManager right after the send.
	/// </summary>
	public void RequestResultPvp( int life, int buffCount, int remoteUserSeq, int remoteCharSeq, int remoteOffense, int remoteDefense, int remoteBuffCount, int remoteLife, int winLose, int score, int playTime, int gold, System.Action<bool> afterEvent )
	{
		if( gold < 0 )
			gold = 0 ;

		int offense = GameUtil.GetOffense() ;
		int defense = GameUtil.GetDefense() ;
		System.Collections.ArrayList moneyArray = MakeMoneyPaket( 0, gold, 0, 0 ) ;

		System.Collections.ArrayList battleScore = new System.Collections.ArrayList() ;
		battleScore.Add( life ) ;
		battleScore.Add( remoteLife ) ;

		Dictionary<string, object> sendData = Dic( new object[] {
			Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence,
			Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq,
			"Offense", offense,
			"Defense", defense,
			"BuffCount", buffCount,
			"ToUserSeq", remoteUserSeq,
			"ToCharacterSeq", remoteCharSeq,
			"ToOffense", remoteOffense,
			"ToDefense", remoteDefense,
			"ToBuffCount", remoteBuffCount,
			"Score", score,
			"WinLose", winLose,
			"BattleScore", battleScore,
			"PlayTime", playTime,
			"money", moneyArray } ) ;

		int returnValue = NetworkManager.instance.SendRequest( 16502, sendData ) ;
		SetProcessAfterEvent( returnValue, afterEvent ) ;

		PvpResultEvent resultEvent = new PvpResultEvent() ;
		SingletonGameObjectBase<QuestManager>.Instance.OnMessage( this, resultEvent ) ;
	}

	private void ReceiveResultPvp( Dictionary<string, object> receivedData )
	{
		// The whole reply is passed to GameInfo.SetMoney with false, as in the rank reward and
		// raid revival replies.
		SingletonBase<GameInfo>.Instance.SetMoney( receivedData, false ) ;
	}

	/// <summary>
	/// Same payload as RequestResultPvp under protocol 16512, without the quest event; the reply
	/// handler is empty.
	/// </summary>
	public void RequestResultOtherPvp( int life, int buffCount, int remoteUserSeq, int remoteCharSeq, int remoteOffense, int remoteDefense, int remoteBuffCount, int remoteLife, int winLose, int score, int playTime, int gold, System.Action<bool> afterEvent )
	{
		if( gold < 0 )
			gold = 0 ;

		int offense = GameUtil.GetOffense() ;
		int defense = GameUtil.GetDefense() ;
		System.Collections.ArrayList moneyArray = MakeMoneyPaket( 0, gold, 0, 0 ) ;

		System.Collections.ArrayList battleScore = new System.Collections.ArrayList() ;
		battleScore.Add( life ) ;
		battleScore.Add( remoteLife ) ;

		Dictionary<string, object> sendData = Dic( new object[] {
			Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence,
			Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq,
			"Offense", offense,
			"Defense", defense,
			"BuffCount", buffCount,
			"ToUserSeq", remoteUserSeq,
			"ToCharacterSeq", remoteCharSeq,
			"ToOffense", remoteOffense,
			"ToDefense", remoteDefense,
			"ToBuffCount", remoteBuffCount,
			"Score", score,
			"WinLose", winLose,
			"BattleScore", battleScore,
			"PlayTime", playTime,
			"money", moneyArray } ) ;

		int returnValue = NetworkManager.instance.SendRequest( 16512, sendData ) ;
		SetProcessAfterEvent( returnValue, afterEvent ) ;
	}

	private void ReceiveResultOtherPvp( Dictionary<string, object> receivedData )
	{
	}

	/// <summary>
	/// Reports a boss relay result (protocol 160402): the kill count, and the passed list under the
	/// key "untreated" for monsters left with HP.
	/// </summary>
	public void RequestResultBossRelay( int killMonster, System.Collections.ArrayList hpRemainMonsterArr, System.Action<bool> afterEvent = null )
	{
		ProtocolData sendData = new ProtocolData() ;
		sendData.AddData( Constants.Networks.ProtocolKey.ZenvalorID, SingletonBase<GameInfo>.Instance._userInfo._ZenvalorID ) ;
		sendData.AddData( Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence ) ;
		sendData.AddData( Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID ) ;
		sendData.AddData( Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq ) ;
		sendData.AddData( "monster", killMonster ) ;
		sendData.AddData( "untreated", hpRemainMonsterArr ) ;

		int returnValue = NetworkManager.instance.SendRequest( 160402, sendData, true ) ;
		SetProcessAfterEvent( returnValue, afterEvent ) ;
	}

	/// <summary>
	/// Applies boss relay rewards in order: pockets from "receive", inventory changes from "inven",
	/// exp, then point and monster counts go to ModeBossRelayManager. A missing reward, exp, point
	/// or monster key logs and returns. Because exp is applied before the point and monster checks,
	/// a reply lacking those still grants the exp but never calls SetResultBossRelay.
	/// </summary>
	private void ReceiveResultBossRelay( Dictionary<string, object> receivedData )
	{
		Dictionary<string, object> dataField = receivedData[ Constants.Networks.ProtocolKey.DataField ] as Dictionary<string, object> ;
		if( dataField == null )
			return ;

		if( !dataField.ContainsKey( "reward" ) )
		{
			Debug.LogError( "not found key : reward" ) ;
			return ;
		}

		Dictionary<string, object> rewardPocketArr = dataField[ "reward" ] as Dictionary<string, object> ;
		if( rewardPocketArr == null )
		{
			Debug.LogError( "rewardPocketArr == null" ) ;
			return ;
		}

		List<BossRelayPocket> pockets = new List<BossRelayPocket>() ;
		if( rewardPocketArr.ContainsKey( "receive" ) )
		{
			System.Collections.ArrayList receive = rewardPocketArr[ "receive" ] as System.Collections.ArrayList ;
			if( receive == null )
				return ;

			ExtensionMethods.ExForeach( receive, ( object item ) =>
			{
				Dictionary<string, object> pocketDict = item as Dictionary<string, object> ;
				if( pocketDict == null )
					return ;

				// code, item_code and item_count are read with the indexer and must be present in
				// every pocket.
				int pocketCode = System.Convert.ToInt32( pocketDict[ "code" ] ) ;
				int itemCode = System.Convert.ToInt32( pocketDict[ "item_code" ] ) ;
				int itemCount = System.Convert.ToInt32( pocketDict[ "item_count" ] ) ;
				// SetPocket returns a pocket object, which is collected for SetResultBossRelay.
				pockets.Add( SingletonGameObjectBase<ModeBossRelayManager>.Instance.SetPocket( pocketCode, itemCode, itemCount ) ) ;
			} ) ;
		}

		if( rewardPocketArr.ContainsKey( "inven" ) )
		{
			Dictionary<string, object> inven = rewardPocketArr[ "inven" ] as Dictionary<string, object> ;
			if( inven == null )
				return ;

			// Inventory changes arrive as a dictionary and are parsed by ItemManager.
			SingletonBase<ItemManager>.Instance.ParseUpdateItemData( inven ) ;
		}

		if( !dataField.ContainsKey( "exp" ) )
		{
			Debug.LogError( "not found key : exp" ) ;
			return ;
		}

		int exp = System.Convert.ToInt32( dataField[ "exp" ] ) ;
		SingletonGameObjectBase<CharacterManager>.Instance._Hero.AddDelayUpdateExp( exp, LevelType.Normal, true ) ;
		SingletonGameObjectBase<CharacterManager>.Instance._Hero.ApplyDelayDeltaExp( LevelType.Normal ) ;
		SingletonGameObjectBase<CharacterManager>.Instance._Hero.ApplyLevelUp( LevelType.Normal ) ;

		if( !dataField.ContainsKey( "point" ) )
		{
			Debug.LogError( "not found key : point" ) ;
			return ;
		}

		int point = System.Convert.ToInt32( dataField[ "point" ] ) ;

		if( !dataField.ContainsKey( "monster" ) )
		{
			Debug.LogError( "not found key : monster" ) ;
			return ;
		}

		int monster = System.Convert.ToInt32( dataField[ "monster" ] ) ;
		SingletonGameObjectBase<ModeBossRelayManager>.Instance.SetResultBossRelay( point, monster, pockets, exp ) ;

		// The quest message is sent only when such an event exists; completion is read from
		// _EndType after SetResultBossRelay has run.
		if( SingletonGameObjectBase<QuestManager>.Instance.IsExistEvent( CommonEventType.PlayBossRelay ) )
		{
			bool isComplete = SingletonGameObjectBase<ModeBossRelayManager>.Instance._EndType == ModeBossRelayManager.EndType.Complete ;
			SingletonGameObjectBase<QuestManager>.Instance.OnMessage( this, new PlayBossRelayEvent( isComplete ) ) ;
		}
	}

	/// <summary>
	/// Reports a raid result (protocol 16504); isDead is sent as an int flag.
	/// </summary>
	public void RequestResultRaid( int raidSeq, int isDead, int userDamage, System.Action<bool> afterEvent = null )
	{
		Dictionary<string, object> sendData = new Dictionary<string, object>() ;
		sendData.Add( Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence ) ;
		sendData.Add( Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq ) ;
		sendData.Add( "RaidSeq", raidSeq ) ;
		sendData.Add( "IsDead", isDead ) ;
		sendData.Add( "UserDamage", userDamage ) ;

		int returnValue = NetworkManager.instance.SendRequest( 16504, sendData ) ;
		SetProcessAfterEvent( returnValue, afterEvent ) ;
	}

	/// <summary>
	/// Every field is optional: numbers default to 0 and damage strings to empty, and the result is
	/// passed to BossRaidManager in all cases.
	/// </summary>
	private void ReceiveResultRaid( Dictionary<string, object> receivedData )
	{
		int raidSeq = 0 ;
		if( receivedData.ContainsKey( "RaidSeq" ) )
		{
			raidSeq = System.Convert.ToInt32( receivedData[ "RaidSeq" ] ) ;
		}

		int isFinisher = 0 ;
		if( receivedData.ContainsKey( "IsFinisher" ) )
		{
			isFinisher = System.Convert.ToInt32( receivedData[ "IsFinisher" ] ) ;
		}

		int result = 0 ;
		if( receivedData.ContainsKey( "Result" ) )
		{
			result = System.Convert.ToInt32( receivedData[ "Result" ] ) ;
		}

		// Damage values stay strings, as elsewhere in raid data.
		string userDamage = string.Empty ;
		if( receivedData.ContainsKey( "UserDamage" ) )
		{
			userDamage = System.Convert.ToString( receivedData[ "UserDamage" ] ) ;
		}

		string totalDamage = string.Empty ;
		if( receivedData.ContainsKey( "TotalDamage" ) )
		{
			totalDamage = System.Convert.ToString( receivedData[ "TotalDamage" ] ) ;
		}

		int userRank = 0 ;
		if( receivedData.ContainsKey( "UserRank" ) )
		{
			userRank = System.Convert.ToInt32( receivedData[ "UserRank" ] ) ;
		}

		int totalRank = 0 ;
		if( receivedData.ContainsKey( "TotalRank" ) )
		{
			totalRank = System.Convert.ToInt32( receivedData[ "TotalRank" ] ) ;
		}

		SingletonGameObjectBase<BossRaidManager>.Instance.ReceiveRaidResult( raidSeq, isFinisher, result, userDamage, totalDamage, userRank, totalRank ) ;
	}

	/// <summary>
	/// Claims one PvP rank reward (protocol 16602). The sent Reward array copies myRankRewards with
	/// the slot at getIndex set to 1; for example [0, 1, 0] with getIndex 2 sends [0, 1, 1]. An
	/// out-of-range getIndex sends an unchanged copy. gem is the first money amount.
	/// </summary>
	public void RequestRankReward( int[] myRankRewards, int getIndex, int gem, System.Action<bool> afterEvent )
	{
		System.Collections.ArrayList rewardArray = new System.Collections.ArrayList() ;
		for( int i = 0 ; i < myRankRewards.Length ; ++i )
		{
			rewardArray.Add( i == getIndex ? 1 : myRankRewards[ i ] ) ;
		}

		System.Collections.ArrayList moneyArray = MakeMoneyPaket( gem, 0, 0, 0 ) ;
		Dictionary<string, object> sendData = Dic( new object[] { Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence, Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, "Reward", rewardArray, "money", moneyArray } ) ;

		int returnValue = NetworkManager.instance.SendRequest( 16602, sendData ) ;
		SetProcessAfterEvent( returnValue, afterEvent ) ;
	}

	/// <summary>
	/// Stores the updated reward table, then the money from the same reply.
	/// </summary>
	private void ReceivedRankReward( Dictionary<string, object> receivedData )
	{
		if( receivedData.ContainsKey( "Reward" ) )
		{
			System.Collections.ArrayList rewardArray = receivedData[ "Reward" ] as System.Collections.ArrayList ;
			SingletonGameObjectBase<ModeInfoManager>.Instance.SetPvpRankReward( rewardArray ) ;
		}

		SingletonBase<GameInfo>.Instance.SetMoney( receivedData, false ) ;
	}

	/// <summary>
	/// Requests the special PvP rankers (protocol 16702).
	/// </summary>
	public void RequestSpecialRanker( System.Action<bool> afterEvent = null )
	{
		Dictionary<string, object> sendData = Dic( new object[] { Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence, Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq } ) ;

		int returnValue = NetworkManager.instance.SendRequest( 16702, sendData ) ;
		SetProcessAfterEvent( returnValue, afterEvent ) ;
	}

	/// <summary>
	/// Adds a ranker for one category only when its key holds an array of at least three entries.
	/// Dictionary.Add would throw on a repeated type, but each call from ReceivedSpecialRanker uses
	/// a different type on a fresh dictionary.
	/// </summary>
	private void SetSpecialRankder( Dictionary<string, object> receivedData, string protocolKey, SpecialRankType type, Dictionary<SpecialRankType, SpecialRanker> dic )
	{
		if( receivedData.ContainsKey( protocolKey ) )
		{
			System.Collections.ArrayList rankerArray = receivedData[ protocolKey ] as System.Collections.ArrayList ;
			if( rankerArray == null || rankerArray.Count < 3 )
				return ;

			dic.Add( type, new SpecialRanker( rankerArray, type ) ) ;
		}
	}

	/// <summary>
	/// Builds a fresh map of up to four categories; a category missing from the reply is simply
	/// absent, and the map goes to the static UIPvp.CallSetSpecialRanker.
	/// </summary>
	private void ReceivedSpecialRanker( Dictionary<string, object> receivedData )
	{
		Dictionary<SpecialRankType, SpecialRanker> specialRankerDic = new Dictionary<SpecialRankType, SpecialRanker>() ;
		SetSpecialRankder( receivedData, "Win", SpecialRankType.Win, specialRankerDic ) ;
		SetSpecialRankder( receivedData, "Lose", SpecialRankType.Lose, specialRankerDic ) ;
		SetSpecialRankder( receivedData, "Draw", SpecialRankType.Draw, specialRankerDic ) ;
		SetSpecialRankder( receivedData, "Winnings", SpecialRankType.Winnings, specialRankerDic ) ;
		UIPvp.CallSetSpecialRanker( specialRankerDic ) ;
	}

	/// <summary>
	/// Requests last-season PvP results (protocol 16902).
	/// </summary>
	public void RequstLastSeasonPvp( System.Action<bool> afterEvent = null )
	{
		Dictionary<string, object> sendData = new Dictionary<string, object>() ;
		sendData.Add( Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence ) ;
		sendData.Add( Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq ) ;

		int returnValue = NetworkManager.instance.SendRequest( 16902, sendData ) ;
		SetProcessAfterEvent( returnValue, afterEvent ) ;
	}

	/// <summary>
	/// Opens a normal last-season reward panel and fills it from flat keys, like
	/// ReceivedLastSeasonGuild but with player rankers instead of guild rankers.
	/// </summary>
	private void ReceivedLastSeasonPvp( Dictionary<string, object> receivedData )
	{
		UILastSeasonReward lastSeasonInfo = UILastSeasonReward.Create( UILastSeasonReward.RewardType.Normal ) ;

		if( receivedData.ContainsKey( "Rank" ) && receivedData.ContainsKey( "Score" ) )
		{
			int rank = System.Convert.ToInt32( receivedData[ "Rank" ] ) ;
			int score = System.Convert.ToInt32( receivedData[ "Score" ] ) ;
			lastSeasonInfo.SetMyInfo( ModeInfoManager.ModeType.Pvp, rank, score ) ;
		}

		if( receivedData.ContainsKey( "RewardMoney" ) && receivedData.ContainsKey( "RewardItem" ) )
		{
			UILastSeasonReward.SeasonReward seasonReward = new UILastSeasonReward.SeasonReward() ;

			System.Collections.ArrayList money = receivedData[ "RewardMoney" ] as System.Collections.ArrayList ;
			if( money != null && money.Count == 4 )
			{
				seasonReward.SetMoney( System.Convert.ToInt32( money[ 0 ] ), System.Convert.ToInt32( money[ 1 ] ), System.Convert.ToInt32( money[ 2 ] ), System.Convert.ToInt32( money[ 3 ] ) ) ;
			}

			System.Collections.ArrayList item = receivedData[ "RewardItem" ] as System.Collections.ArrayList ;
			if( item != null && item.Count == 2 )
			{
				seasonReward.AddItem( System.Convert.ToInt32( item[ 0 ] ), System.Convert.ToInt32( item[ 1 ] ) ) ;
			}

			lastSeasonInfo.SetReward( seasonReward ) ;
		}

		if( receivedData.ContainsKey( "Ranking" ) )
		{
			List<ModeRankInfo> rankInfoList = new List<ModeRankInfo>() ;
			System.Collections.ArrayList rankers = receivedData[ "Ranking" ] as System.Collections.ArrayList ;
			if( rankers != null )
			{
				for( int i = 0 ; i < rankers.Count ; ++i )
				{
					// Rankers use the nine-element layout of ReceiveInformPvps, with level and vip
					// taken as plain numbers.
					System.Collections.ArrayList ranker = rankers[ i ] as System.Collections.ArrayList ;
					int userSeq = System.Convert.ToInt32( ranker[ 0 ] ) ;
					int charSeq = System.Convert.ToInt32( ranker[ 1 ] ) ;
					int charCode = System.Convert.ToInt32( ranker[ 2 ] ) ;
					string charName = System.Convert.ToString( ranker[ 3 ] ) ;
					int level = System.Convert.ToInt32( ranker[ 4 ] ) ;
					int paraLevel = System.Convert.ToInt32( ranker[ 5 ] ) ;
					int vip = System.Convert.ToInt32( ranker[ 6 ] ) ;
					int point = System.Convert.ToInt32( ranker[ 7 ] ) ;
					int rank = System.Convert.ToInt32( ranker[ 8 ] ) ;
					rankInfoList.Add( new ModeRankInfo( userSeq, charSeq, charCode, charName, level, paraLevel, vip, point, rank ) ) ;
				}
			}

			lastSeasonInfo.SetRanker( rankInfoList ) ;
		}
	}

	/// <summary>
	/// Requests last-season raid results (protocol 16904).
	/// </summary>
	public void RequestLastSeasonRaid( System.Action<bool> afterEvent = null )
	{
		Dictionary<string, object> sendData = new Dictionary<string, object>() ;
		sendData.Add( Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence ) ;
		sendData.Add( Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq ) ;

		int returnValue = NetworkManager.instance.SendRequest( 16904, sendData ) ;
		SetProcessAfterEvent( returnValue, afterEvent ) ;
	}

	/// <summary>
	/// Raid variant of the last-season panel: the score is a string, the reward goes through
	/// SetRaidReward, and RewardItem is a list of [code, count] pairs instead of a single pair;
	/// pairs of any other size are skipped.
	/// </summary>
	private void ReceivedLastSeasonRaid( Dictionary<string, object> receivedData )
	{
		UILastSeasonReward lastSeasonInfo = UILastSeasonReward.Create( UILastSeasonReward.RewardType.Normal ) ;

		if( receivedData.ContainsKey( "Rank" ) && receivedData.ContainsKey( "Score" ) )
		{
			int rank = System.Convert.ToInt32( receivedData[ "Rank" ] ) ;
			string score = System.Convert.ToString( receivedData[ "Score" ] ) ;
			lastSeasonInfo.SetRaidMyInfo( rank, score ) ;
		}

		if( receivedData.ContainsKey( "RewardMoney" ) && receivedData.ContainsKey( "RewardItem" ) )
		{
			UILastSeasonReward.SeasonReward seasonReward = new UILastSeasonReward.SeasonReward() ;

			System.Collections.ArrayList money = receivedData[ "RewardMoney" ] as System.Collections.ArrayList ;
			if( money != null && money.Count == 4 )
			{
				seasonReward.SetMoney( System.Convert.ToInt32( money[ 0 ] ), System.Convert.ToInt32( money[ 1 ] ), System.Convert.ToInt32( money[ 2 ] ), System.Convert.ToInt32( money[ 3 ] ) ) ;
			}

			System.Collections.ArrayList items = receivedData[ "RewardItem" ] as System.Collections.ArrayList ;
			if( items != null && items.Count > 0 )
			{
				int itemCount = items.Count ;
				for( int i = 0 ; i < itemCount ; ++i )
				{
					System.Collections.ArrayList item = items[ i ] as System.Collections.ArrayList ;
					if( item != null && item.Count == 2 )
					{
						seasonReward.AddItem( System.Convert.ToInt32( item[ 0 ] ), System.Convert.ToInt32( item[ 1 ] ) ) ;
					}
				}
			}

			lastSeasonInfo.SetRaidReward( seasonReward ) ;
		}

		if( receivedData.ContainsKey( "Ranking" ) )
		{
			List<RaidRankerInfo> rankerList = new List<RaidRankerInfo>() ;
			System.Collections.ArrayList rankers = receivedData[ "Ranking" ] as System.Collections.ArrayList ;
			if( rankers != null )
			{
				for( int i = 0 ; i < rankers.Count ; ++i )
				{
					System.Collections.ArrayList ranker = rankers[ i ] as System.Collections.ArrayList ;
					int userSeq = System.Convert.ToInt32( ranker[ 0 ] ) ;
					int charSeq = System.Convert.ToInt32( ranker[ 1 ] ) ;
					int charCode = System.Convert.ToInt32( ranker[ 2 ] ) ;
					string charName = System.Convert.ToString( ranker[ 3 ] ) ;
					int level = System.Convert.ToInt32( ranker[ 4 ] ) ;
					int paraLevel = System.Convert.ToInt32( ranker[ 5 ] ) ;
					int vip = System.Convert.ToInt32( ranker[ 6 ] ) ;
					// Score is kept as text, matching the raid ranking lists.
					string score = System.Convert.ToString( ranker[ 7 ] ) ;
					int rank = System.Convert.ToInt32( ranker[ 8 ] ) ;
					rankerList.Add( new RaidRankerInfo( userSeq, charSeq, charCode, charName, level, paraLevel, vip, score, rank ) ) ;
				}
			}

			lastSeasonInfo.SetRaidRanker( rankerList ) ;
		}
	}

	/// <summary>
	/// Claims a raid reward (protocol 16604) for one raid.
	/// </summary>
	public void RequestRewardRaid( int raidSeq, System.Action<bool> afterEvent = null )
	{
		Dictionary<string, object> sendData = new Dictionary<string, object>() ;
		sendData.Add( Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence ) ;
		sendData.Add( Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq ) ;
		sendData.Add( "RaidSeq", raidSeq ) ;

		int returnValue = NetworkManager.instance.SendRequest( 16604, sendData ) ;
		SetProcessAfterEvent( returnValue, afterEvent ) ;
	}

	/// <summary>
	/// Raid must have exactly three entries: the sequence and two values kept as strings for
	/// SetRewardRaidInfo. The reward array is passed on whenever it is an array.
	/// </summary>
	private void ReceivedRewardRaid( Dictionary<string, object> receivedData )
	{
		if( receivedData.ContainsKey( "Raid" ) )
		{
			System.Collections.ArrayList raidArray = receivedData[ "Raid" ] as System.Collections.ArrayList ;
			if( raidArray != null && raidArray.Count == 3 )
			{
				int raidSeq = System.Convert.ToInt32( raidArray[ 0 ] ) ;
				string raidValue1 = System.Convert.ToString( raidArray[ 1 ] ) ;
				string raidValue2 = System.Convert.ToString( raidArray[ 2 ] ) ;
				SingletonGameObjectBase<ModeInfoManager>.Instance.SetRewardRaidInfo( raidSeq, raidValue1, raidValue2 ) ;
			}
		}

		if( receivedData.ContainsKey( "Reward" ) )
		{
			System.Collections.ArrayList rewardArray = receivedData[ "Reward" ] as System.Collections.ArrayList ;
			if( rewardArray != null )
			{
				SingletonGameObjectBase<ModeInfoManager>.Instance.ReceiveRaidReward( rewardArray ) ;
			}
		}
	}

	/// <summary>
	/// The guild last-season requests differ only in protocol: 16911 for infinity, 16912 for PvP
	/// and 16913 for boss relay. Each reply comes back through its own wrapper into the shared
	/// parser.
	/// </summary>
	public void RequestLastSeasonGuildInfinite( System.Action<bool> afterEvent = null )
	{
		Dictionary<string, object> sendData = new Dictionary<string, object>() ;
		sendData.Add( Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence ) ;
		sendData.Add( Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq ) ;

		int returnValue = NetworkManager.instance.SendRequest( 16911, sendData ) ;
		SetProcessAfterEvent( returnValue, afterEvent ) ;
	}

	private void ReceivedLastSeansonGuildInfinite( Dictionary<string, object> receivedData )
	{
		// Supplies the mode the shared parser cannot read from the reply.
		ReceivedLastSeasonGuild( ModeInfoManager.ModeType.Infinity, receivedData ) ;
	}

	public void RequestLastSeasonGuildPvp( System.Action<bool> afterEvent = null )
	{
		Dictionary<string, object> sendData = new Dictionary<string, object>() ;
		sendData.Add( Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence ) ;
		sendData.Add( Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq ) ;

		int returnValue = NetworkManager.instance.SendRequest( 16912, sendData ) ;
		SetProcessAfterEvent( returnValue, afterEvent ) ;
	}

	private void ReceivedLastSeansonGuildPvp( Dictionary<string, object> receivedData )
	{
		ReceivedLastSeasonGuild( ModeInfoManager.ModeType.Pvp, receivedData ) ;
	}

	public void RequestLastSeasonGuildRelay( System.Action<bool> afterEvent = null )
	{
		Dictionary<string, object> sendData = new Dictionary<string, object>() ;
		sendData.Add( Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence ) ;
		sendData.Add( Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq ) ;

		int returnValue = NetworkManager.instance.SendRequest( 16913, sendData ) ;
		SetProcessAfterEvent( returnValue, afterEvent ) ;
	}

	private void ReceivedLastSeansonGuildRelay( Dictionary<string, object> receivedData )
	{
		ReceivedLastSeasonGuild( ModeInfoManager.ModeType.BossRelay, receivedData ) ;
	}

	/// <summary>
	/// Sends damage dealt to the raid boss (protocol 16854).
	/// </summary>
	public void RequestAttackRaid( int raidSeq, int damage, System.Action<bool> afterEvent = null )
	{
		Dictionary<string, object> sendData = new Dictionary<string, object>() ;
		sendData.Add( Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence ) ;
		sendData.Add( Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq ) ;
		sendData.Add( "RaidSeq", raidSeq ) ;
		sendData.Add( "UserDamage", damage ) ;

		int returnValue = NetworkManager.instance.SendRequest( 16854, sendData ) ;
		SetProcessAfterEvent( returnValue, afterEvent ) ;
	}

	/// <summary>
	/// Updates BossRaidManager: next attack timing, total score as a string, and boss state.
	/// MobInfo must have exactly five entries; the third is read as a double and the rest as ints,
	/// all passed in order to ReceiveAttack.
	/// </summary>
	private void ReceivedAttackRaid( Dictionary<string, object> receivedData )
	{
		if( receivedData.ContainsKey( "AttackPacketTime" ) )
		{
			int attackPacketTime = System.Convert.ToInt32( receivedData[ "AttackPacketTime" ] ) ;
			SingletonGameObjectBase<BossRaidManager>.Instance.SetAttackPacketTime( attackPacketTime ) ;
		}

		if( receivedData.ContainsKey( "TotalDamage" ) )
		{
			SingletonGameObjectBase<BossRaidManager>.Instance.SetScore( System.Convert.ToString( receivedData[ "TotalDamage" ] ) ) ;
		}

		if( receivedData.ContainsKey( "MobInfo" ) )
		{
			System.Collections.ArrayList mobInfo = receivedData[ "MobInfo" ] as System.Collections.ArrayList ;
			if( mobInfo != null && mobInfo.Count == 5 )
			{
				int mobValue0 = System.Convert.ToInt32( mobInfo[ 0 ] ) ;
				int mobValue1 = System.Convert.ToInt32( mobInfo[ 1 ] ) ;
				double mobHp = System.Convert.ToDouble( mobInfo[ 2 ] ) ;
				int mobValue3 = System.Convert.ToInt32( mobInfo[ 3 ] ) ;
				int mobValue4 = System.Convert.ToInt32( mobInfo[ 4 ] ) ;
				SingletonGameObjectBase<BossRaidManager>.Instance.ReceiveAttack( mobValue0, mobValue1, mobHp, mobValue3, mobValue4 ) ;
			}
		}
	}

	/// <summary>
	/// Requests a raid revival (protocol 16954); the caller supplies the money array, and the
	/// loading indicator covers the wait.
	/// </summary>
	public void RequestRevivalRaid( int raidSeq, int reviveState, System.Collections.ArrayList moneyArray, System.Action<bool> afterEvent = null )
	{
		Dictionary<string, object> sendData = new Dictionary<string, object>() ;
		sendData.Add( Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence ) ;
		sendData.Add( Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq ) ;
		sendData.Add( "RaidSeq", raidSeq ) ;
		sendData.Add( "RevivalState", reviveState ) ;
		sendData.Add( "money", moneyArray ) ;

		UILoadingIndicator.Show( 0.0f ) ;
		afterEvent += this.HideLodingIndicator ;
		int returnValue = NetworkManager.instance.SendRequest( 16954, sendData ) ;
		SetProcessAfterEvent( returnValue, afterEvent ) ;
	}

	/// <summary>
	/// Attack timing and revive counts are updated first, then money, and ReceiveRevive gets the
	/// revival state last, 0 when missing.
	/// </summary>
	private void ReceivedRevivalRaid( Dictionary<string, object> receivedData )
	{
		if( receivedData.ContainsKey( "AttackPacketTime" ) )
		{
			int attackPacketTime = System.Convert.ToInt32( receivedData[ "AttackPacketTime" ] ) ;
			SingletonGameObjectBase<BossRaidManager>.Instance.SetAttackPacketTime( attackPacketTime ) ;
		}

		if( receivedData.ContainsKey( "RevivalCount" ) )
		{
			System.Collections.ArrayList revivalCount = receivedData[ "RevivalCount" ] as System.Collections.ArrayList ;
			if( revivalCount != null )
			{
				SingletonGameObjectBase<ModeInfoManager>.Instance.SetRaidReviveCount( revivalCount ) ;
			}
		}

		int revivalState = 0 ;
		if( receivedData.ContainsKey( "RevivalState" ) )
		{
			revivalState = System.Convert.ToInt32( receivedData[ "RevivalState" ] ) ;
		}

		SingletonBase<GameInfo>.Instance.SetMoney( receivedData, false ) ;
		SingletonGameObjectBase<BossRaidManager>.Instance.ReceiveRevive( revivalState ) ;
	}

	/// <summary>
	/// Requests the live PvP overview (protocol 160101).
	/// </summary>
	public void RequestInformPVP( System.Action<bool> afterEvent = null )
	{
		ProtocolData sendData = new ProtocolData() ;
		sendData.AddData( Constants.Networks.ProtocolKey.ZenvalorID, SingletonBase<GameInfo>.Instance._userInfo._ZenvalorID ) ;
		sendData.AddData( Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence ) ;
		sendData.AddData( Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID ) ;
		sendData.AddData( Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq ) ;

		int returnValue = NetworkManager.instance.SendRequest( 160101, sendData, true ) ;
		SetProcessAfterEvent( returnValue, afterEvent ) ;
	}

	/// <summary>
	/// Loads the live PvP overview into the static PVPSystem: entry state, sorted total and friend
	/// rankings, three special rankers, own stats, season info, an optional promotion popup, an
	/// optional last-season panel and the match server address. It then mirrors own stats into
	/// ModeInfoManager. The list sections are optional, but the own-stat keys are read with no
	/// checks.
	/// </summary>
	private void ReceiveInformPVP( Dictionary<string, object> receivedData )
	{
		if( !receivedData.ContainsKey( Constants.Networks.ProtocolKey.DataField ) )
			return ;

		Dictionary<string, object> dataField = receivedData[ Constants.Networks.ProtocolKey.DataField ] as Dictionary<string, object> ;
		if( dataField == null )
			return ;

		if( dataField.ContainsKey( "daily" ) )
		{
			Dictionary<string, object> daily = dataField[ "daily" ] as Dictionary<string, object> ;
			if( daily != null )
			{
				// The daily block is parsed into the shared EnteringState object.
				PVPSystem.EnteringStateParser.Parse( PVPSystem.EnteringState, daily ) ;
			}
		}

		if( dataField.ContainsKey( "lists" ) )
		{
			Dictionary<string, object> lists = dataField[ "lists" ] as Dictionary<string, object> ;
			if( lists != null )
			{
				if( lists.ContainsKey( "total" ) )
				{
					System.Collections.ArrayList total = lists[ "total" ] as System.Collections.ArrayList ;
					List<PVPSystem.Info.Ranker> rankerList = new List<PVPSystem.Info.Ranker>() ;
					for( int i = 0 ; i < total.Count ; ++i )
					{
						Dictionary<string, object> rankerDict = total[ i ] as Dictionary<string, object> ;
						rankerList.Add( PVPSystem.RankerParser.Parse( new PVPSystem.Info.Ranker(), rankerDict ) ) ;
					}
					// Both lists are sorted by ascending rank, so index 0 is the top ranker
					// whatever order the server used.
					rankerList.Sort( ( PVPSystem.Info.Ranker lhs, PVPSystem.Info.Ranker rhs ) => lhs._rank.CompareTo( rhs._rank ) ) ;
					PVPSystem.RankerList = rankerList ;
				}

				if( lists.ContainsKey( "friend" ) )
				{
					System.Collections.ArrayList friends = lists[ "friend" ] as System.Collections.ArrayList ;
					List<PVPSystem.Info.Ranker> friendList = new List<PVPSystem.Info.Ranker>() ;
					for( int i = 0 ; i < friends.Count ; ++i )
					{
						Dictionary<string, object> rankerDict = friends[ i ] as Dictionary<string, object> ;
						friendList.Add( PVPSystem.RankerParser.Parse( new PVPSystem.Info.Ranker(), rankerDict ) ) ;
					}
					friendList.Sort( ( PVPSystem.Info.Ranker lhs, PVPSystem.Info.Ranker rhs ) => lhs._rank.CompareTo( rhs._rank ) ) ;
					PVPSystem.FriendList = friendList ;
				}

				if( lists.ContainsKey( "special" ) )
				{
					Dictionary<string, object> special = lists[ "special" ] as Dictionary<string, object> ;
					if( special != null && special.Count > 0 )
					{
						List<PVPSystem.Info.SpecialRanker> specialRankerList = new List<PVPSystem.Info.SpecialRanker>() ;
						// Special rankers are written in the fixed order victory, defeat,
						// max_victory, one entry per key, so the list has three entries whenever
						// the loop completes.
						List<string> specialKeys = new List<string>() ;
						specialKeys.Add( "victory" ) ;
						specialKeys.Add( "defeat" ) ;
						specialKeys.Add( "max_victory" ) ;

						for( int i = 0 ; i < specialKeys.Count ; ++i )
						{
							string specialKey = specialKeys[ i ] ;
							if( !special.ContainsKey( specialKey ) )
							{
								// A missing key yields a blank ranker without a reward code; an
								// empty array yields a blank ranker carrying the reward code for
								// that key; otherwise only the first entry is parsed, together
								// with the key.
								specialRankerList.Add( new PVPSystem.Info.SpecialRanker() ) ;
								continue ;
							}

							System.Collections.ArrayList specialArray = special[ specialKey ] as System.Collections.ArrayList ;
							if( specialArray.Count == 0 )
							{
								PVPSystem.Info.SpecialRanker emptyRanker = new PVPSystem.Info.SpecialRanker() ;
								emptyRanker._rankingRewardCode = PVPSystem.RankerParser.SpecialRankType2RewardCode( specialKey ) ;
								specialRankerList.Add( emptyRanker ) ;
							}
							else
							{
								specialRankerList.Add( PVPSystem.RankerParser.SpecialParse( new PVPSystem.Info.SpecialRanker(), specialKey, specialArray[ 0 ] as Dictionary<string, object> ) ) ;
							}
						}

						PVPSystem.SpecialRankerList = specialRankerList ;
					}
				}
			}
		}

		// From here keys are read with the indexer; a missing one, such as "mpoint" or
		// "season_play", throws KeyNotFoundException and leaves every later section unapplied.
		Dictionary<string, object> character = dataField[ "character" ] as Dictionary<string, object> ;
		// _elo comes from the character block's point, while rank and win/loss counts come from
		// the top level.
		PVPSystem.Self._elo = System.Convert.ToInt32( character[ "point" ] ) ;
		PVPSystem.Self._rank = System.Convert.ToInt32( dataField[ "rank" ] ) ;
		PVPSystem.Self._win = System.Convert.ToInt32( dataField[ "victory" ] ) ;
		PVPSystem.Self._lose = System.Convert.ToInt32( dataField[ "defeat" ] ) ;
		PVPSystem.Self._totalPlayCount = System.Convert.ToInt32( dataField[ "season_play" ] ) ;
		PVPSystem.Self._winnings = System.Convert.ToInt32( dataField[ "ing_victory" ] ) ;
		PVPSystem.Self._gradeRewardDic = PVPSystem.RankerParser.RewardDicParse( dataField ) ;
		PVPSystem.Self._matchingPoint = System.Convert.ToInt32( dataField[ "mpoint" ] ) ;

		Dictionary<string, object> currentSeason = dataField[ "current_season" ] as Dictionary<string, object> ;
		PVPSystem.Info.Season season = PVPSystem.Season ;
		season._totalUserCount = System.Convert.ToInt32( dataField[ "participant" ] ) ;
		season._remainDay = System.Convert.ToInt32( currentSeason[ "remain" ] ) ;

		// A positive advancement opens the promotion popup; the code passed is 710110000 plus
		// GameUtil.ELOIndex of the elo just stored.
		if( System.Convert.ToInt32( dataField[ "advancement" ] ) > 0 )
		{
			UIModePvpPromotion.Create( ModeInfoManager.ModeType.Pvp, 710110000 + GameUtil.ELOIndex( PVPSystem.Self._elo, 1 ) ) ;
		}

		if( dataField.ContainsKey( "last_season" ) )
		{
			Dictionary<string, object> lastSeason = dataField[ "last_season" ] as Dictionary<string, object> ;
			if( lastSeason != null )
			{
				// Any last_season dictionary, even an empty one, creates the reward panel.
				UILastSeasonReward lastSeasonInfo = UILastSeasonReward.Create( UILastSeasonReward.RewardType.Normal ) ;

				if( lastSeason.ContainsKey( "rank" ) && lastSeason.ContainsKey( "point" ) )
				{
					int rank = System.Convert.ToInt32( lastSeason[ "rank" ] ) ;
					int point = System.Convert.ToInt32( lastSeason[ "point" ] ) ;
					lastSeasonInfo.SetMyInfo( ModeInfoManager.ModeType.Pvp, rank, point ) ;
				}

				if( lastSeason.ContainsKey( "reward" ) )
				{
					Dictionary<string, object> reward = lastSeason[ "reward" ] as Dictionary<string, object> ;
					if( reward != null )
					{
						UILastSeasonReward.SeasonReward seasonReward = new UILastSeasonReward.SeasonReward() ;
						int cash = 0 ;
						int gold = 0 ;
						int honor = 0 ;
						int heroCoin = 0 ;

						// Every reward kind is walked but only "cash" is kept; gold, honor and
						// hero coin reach SetMoney as 0. If cash holds several entries, the last
						// count wins.
						foreach( KeyValuePair<string, object> rewardPair in reward )
						{
							System.Collections.ArrayList rewardArray = rewardPair.Value as System.Collections.ArrayList ;
							for( int i = 0 ; i < rewardArray.Count ; ++i )
							{
								Dictionary<string, object> rewardDict = rewardArray[ i ] as Dictionary<string, object> ;
								switch( rewardPair.Key )
								{
									case "cash":
										cash = System.Convert.ToInt32( rewardDict[ "count" ] ) ;
										break ;
								}
							}
						}

						seasonReward.SetMoney( cash, gold, honor, heroCoin ) ;
						lastSeasonInfo.SetReward( seasonReward ) ;
					}
				}

				if( lastSeason.ContainsKey( "ranker" ) )
				{
					System.Collections.ArrayList rankers = lastSeason[ "ranker" ] as System.Collections.ArrayList ;
					if( rankers != null )
					{
						List<ModeRankInfo> rankInfoList = new List<ModeRankInfo>() ;
						for( int i = 0 ; i < rankers.Count ; ++i )
						{
							Dictionary<string, object> ranker = rankers[ i ] as Dictionary<string, object> ;
							int userSeq = System.Convert.ToInt32( ranker[ Constants.Networks.ProtocolKey.UserSeq ] ) ;
							int charSeq = System.Convert.ToInt32( ranker[ Constants.Networks.ProtocolKey.CharacterSeq ] ) ;
							int charCode = System.Convert.ToInt32( ranker[ "character_code" ] ) ;
							string charName = System.Convert.ToString( ranker[ "character_name" ] ) ;
							// GetLevels takes the level code and the paragon code; index 0 is the
							// level and index 1 the paragon level.
							int[] levels = GameUtil.Level.GetLevels( System.Convert.ToInt32( ranker[ "character_level_code" ] ), System.Convert.ToInt32( ranker[ "character_paragon_code" ] ) ) ;
							// VIP is reduced to its last two digits here; for example code 1207
							// gives 7.
							int vip = System.Convert.ToInt32( ranker[ "vip_code" ] ) % 100 ;
							int point = System.Convert.ToInt32( ranker[ "point" ] ) ;
							int rank = System.Convert.ToInt32( ranker[ "rank" ] ) ;
							rankInfoList.Add( new ModeRankInfo( userSeq, charSeq, charCode, charName, levels[ 0 ], levels[ 1 ], vip, point, rank ) ) ;
						}

						lastSeasonInfo.SetRanker( rankInfoList ) ;
					}
				}
			}
		}

		// The channel block sets the live PvP server address; a missing ip or port leaves an empty
		// string or 0.
		if( dataField.ContainsKey( "channel" ) )
		{
			Dictionary<string, object> channel = dataField[ "channel" ] as Dictionary<string, object> ;
			if( channel != null )
			{
				string ip = string.Empty ;
				if( channel.ContainsKey( "ip" ) )
				{
					// ip is a direct cast and must be a string; port goes through
					// Convert.ToUInt16, which throws OverflowException for values above 65535.
					ip = (string)channel[ "ip" ] ;
				}

				ushort port = 0 ;
				if( channel.ContainsKey( "port" ) )
				{
					port = System.Convert.ToUInt16( channel[ "port" ] ) ;
				}

				PVPSystem.Server._ip = ip ;
				PVPSystem.Server._port = port ;
			}
		}

		// Built from PVPSystem.Self after the assignments above, so it must stay after them; games
		// played here is season_play, not win + lose.
		SingletonGameObjectBase<ModeInfoManager>.Instance.SetModeRewardInfoList( ModeInfoManager.ModeType.Pvp, new PvpRewardInfo( SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, PVPSystem.Self._rank, PVPSystem.Self._elo, PVPSystem.Self._win, PVPSystem.Self._lose, PVPSystem.Self._totalPlayCount, season._totalUserCount, PVPSystem.Self._winnings, null ) ) ;
		if( dataField.ContainsKey( "Reward" ) )
		{
			SingletonGameObjectBase<ModeInfoManager>.Instance.SetPvpRankReward( dataField[ "Reward" ] as System.Collections.ArrayList ) ;
		}
	}

	/// <summary>
	/// Tells the server the player matched a target (protocol 160103).
	/// </summary>
	public void RequestPVPMatched( int targetSeq, System.Action<bool> afterEvent = null )
	{
		ProtocolData sendData = new ProtocolData() ;
		sendData.AddData( Constants.Networks.ProtocolKey.ZenvalorID, SingletonBase<GameInfo>.Instance._userInfo._ZenvalorID ) ;
		sendData.AddData( Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence ) ;
		sendData.AddData( Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID ) ;
		sendData.AddData( Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq ) ;
		sendData.AddData( "target_seq", targetSeq ) ;

		int returnValue = NetworkManager.instance.SendRequest( 160103, sendData, true ) ;
		SetProcessAfterEvent( returnValue, afterEvent ) ;
	}

	/// <summary>
	/// Only a reply whose data field contains "character" counts as a match; anything else shows a
	/// network error popup.
	/// </summary>
	private void ReceivePVPMatched( Dictionary<string, object> receivedData )
	{
		bool isMatched = false ;
		if( receivedData.ContainsKey( Constants.Networks.ProtocolKey.DataField ) )
		{
			Dictionary<string, object> dataField = receivedData[ Constants.Networks.ProtocolKey.DataField ] as Dictionary<string, object> ;
			if( dataField != null && dataField.ContainsKey( "character" ) )
			{
				isMatched = true ;
			}
		}

		if( !isMatched )
		{
			// The popup's OK callback destroys any open UICtnLoadingScene3 object and forces the
			// scene to Intro.
			UISystemPopUp.Show( new SystemPopupInfo( StringConstants.StringConst.NetworkError, StringConstants.StringConst.NetworkError, () =>
			{
				UICtnLoadingScene3 loadingScene = UnityEngine.Object.FindObjectOfType<UICtnLoadingScene3>() ;
				if( loadingScene != null )
				{
					SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject( loadingScene.gameObject, 0.0f ) ;
				}
				SingletonGameObjectBase<SceneManager>.Instance.AbsoluteChangeState( SceneType.Intro ) ;
			}, null, UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode.None, null, null, -1, 0, null ), false ) ;
		}
	}

	/// <summary>
	/// Requests the live PvP result (protocol 160107).
	/// </summary>
	public void RequestPVPResult( System.Action<bool> afterEvent = null )
	{
		ProtocolData sendData = new ProtocolData() ;
		sendData.AddData( Constants.Networks.ProtocolKey.ZenvalorID, SingletonBase<GameInfo>.Instance._userInfo._ZenvalorID ) ;
		sendData.AddData( Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence ) ;
		sendData.AddData( Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID ) ;
		sendData.AddData( Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq ) ;

		int returnValue = NetworkManager.instance.SendRequest( 160107, sendData, true ) ;
		SetProcessAfterEvent( returnValue, afterEvent ) ;
	}

	/// <summary>
	/// Sends point, coin and exp to the result screen if it is open. A top-level "point" overrides
	/// the one from the character block when both are present, and gold stays 0 in this handler.
	/// </summary>
	private void ReceivePVPResult( Dictionary<string, object> receivedData )
	{
		if( !receivedData.ContainsKey( Constants.Networks.ProtocolKey.DataField ) )
			return ;

		Dictionary<string, object> dataField = receivedData[ Constants.Networks.ProtocolKey.DataField ] as Dictionary<string, object> ;
		if( dataField == null )
			return ;

		int point = 0 ;
		if( dataField.ContainsKey( "character" ) )
		{
			Dictionary<string, object> character = dataField[ "character" ] as Dictionary<string, object> ;
			if( character != null )
			{
				point = System.Convert.ToInt32( character[ "point" ] ) ;
			}
		}

		int gold = 0 ;
		int exp = 0 ;
		int coin = 0 ;

		if( dataField.ContainsKey( "point" ) )
		{
			point = System.Convert.ToInt32( dataField[ "point" ] ) ;
		}

		if( dataField.ContainsKey( "exp" ) )
		{
			exp = System.Convert.ToInt32( dataField[ "exp" ] ) ;
		}

		if( dataField.ContainsKey( "coin" ) )
		{
			coin = System.Convert.ToInt32( dataField[ "coin" ] ) ;
		}

		UIModeResultPvp resultPvp = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase( UIModeResultPvp.GetDefaultName() ) as UIModeResultPvp ;
		if( resultPvp != null )
		{
			resultPvp.SetPVPResultValue( point, gold, coin, exp ) ;
		}

		// The quest message is sent only when such an event exists.
		if( SingletonGameObjectBase<QuestManager>.Instance.IsExistEvent( CommonEventType.PlaySyncPvP ) )
		{
			SingletonGameObjectBase<QuestManager>.Instance.OnMessage( this, new PlaySyncPvPEvent() ) ;
		}
	}

	/// <summary>
	/// Leaves live PvP (protocol 160005); the reply handler is empty.
	/// </summary>
	public void RequestPVPLeave( System.Action<bool> afterEvent = null )
	{
		ProtocolData sendData = new ProtocolData() ;
		sendData.AddData( Constants.Networks.ProtocolKey.ZenvalorID, SingletonBase<GameInfo>.Instance._userInfo._ZenvalorID ) ;
		sendData.AddData( Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence ) ;
		sendData.AddData( Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID ) ;
		sendData.AddData( Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq ) ;

		int returnValue = NetworkManager.instance.SendRequest( 160005, sendData, true ) ;
		SetProcessAfterEvent( returnValue, afterEvent ) ;
	}

	private void ReceivePVPLeave( Dictionary<string, object> receivedData )
	{
	}

	/// <summary>
	/// Requests another player's live PvP build (protocol 161000); only the remote character
	/// sequence is sent, without the identity block.
	/// </summary>
	public void RequestInformPVPUser( int RemoteCharacterSeq, System.Action<bool> afterEvent = null )
	{
		ProtocolData sendData = new ProtocolData() ;
		sendData.AddData( Constants.Networks.ProtocolKey.CharacterSeq, RemoteCharacterSeq ) ;

		int returnValue = NetworkManager.instance.SendRequest( 161000, sendData, true ) ;
		SetProcessAfterEvent( returnValue, afterEvent ) ;
	}

	/// <summary>
	/// Rebuilds the opponent's data locally under its character sequence: equipment, runes, pets
	/// with their stat conversion, and skills. The character block and its sequence are required.
	/// </summary>
	private void ReceiveInformPVPUser( Dictionary<string, object> receivedData )
	{
		if( !receivedData.ContainsKey( Constants.Networks.ProtocolKey.DataField ) )
			return ;

		Dictionary<string, object> dataField = receivedData[ Constants.Networks.ProtocolKey.DataField ] as Dictionary<string, object> ;
		if( dataField == null )
			return ;

		if( !dataField.ContainsKey( "character" ) )
			return ;

		Dictionary<string, object> character = dataField[ "character" ] as Dictionary<string, object> ;
		int charSeq = System.Convert.ToInt32( character[ Constants.Networks.ProtocolKey.CharacterSeq ] ) ;

		if( SingletonBase<ItemManager>.Instance.IsExistInventory( charSeq ) )
		{
			// Both the excluded items and the inventory for this character are removed before
			// rebuilding, so repeated lookups do not stack items.
			SingletonBase<ItemManager>.Instance.RemoveExcludeInven( charSeq ) ;
			SingletonBase<ItemManager>.Instance.RemoveInven( charSeq ) ;
		}

		if( dataField.ContainsKey( "equip" ) )
		{
			System.Collections.ArrayList equip = dataField[ "equip" ] as System.Collections.ArrayList ;
			for( int i = 0 ; i < equip.Count ; ++i )
			{
				Dictionary<string, object> equipDict = equip[ i ] as Dictionary<string, object> ;
				if( equipDict == null )
					continue ;

				// Each equipment dictionary becomes an item in that character's CharacterEquip
				// inventory; non-dictionary entries are skipped.
				SingletonBase<ItemManager>.Instance.CreateAndAddItem( charSeq, equipDict, InventoryCategory.CharacterEquip ) ;
			}
		}

		if( dataField.ContainsKey( "runes" ) )
		{
			System.Collections.ArrayList runes = dataField[ "runes" ] as System.Collections.ArrayList ;
			if( runes != null )
			{
				// Every other-player rune is cleared once before the loop, even when the list is
				// empty.
				SingletonBase<RuneManager>.Instance.ClearOtherPlayerRune() ;
				for( int i = 0 ; i < runes.Count ; ++i )
				{
					if( runes[ i ] == null )
						continue ;

					Dictionary<string, object> runeDict = runes[ i ] as Dictionary<string, object> ;
					if( runeDict == null )
						continue ;

					// All eight rune keys are read with the indexer and must be present.
					int idx = System.Convert.ToInt32( runeDict[ "idx" ] ) ;
					int runeCharSeq = System.Convert.ToInt32( runeDict[ Constants.Networks.ProtocolKey.CharacterSeq ] ) ;
					int runeCode = System.Convert.ToInt32( runeDict[ "rune_code" ] ) ;
					int runeRank = System.Convert.ToInt32( runeDict[ "rune_rank" ] ) ;
					int runeOption = System.Convert.ToInt32( runeDict[ "rune_option" ] ) ;
					int runeShape = System.Convert.ToInt32( runeDict[ "rune_shape" ] ) ;
					int runeEquip = System.Convert.ToInt32( runeDict[ "rune_equip" ] ) ;
					int runeEquipPlace = System.Convert.ToInt32( runeDict[ "rune_equip_place" ] ) ;

					Rune rune = new Rune( idx, runeCode, runeRank, runeOption, runeShape, runeEquip, runeEquipPlace ) ;
					// The rune page is derived from the equip place, and the rune is equipped
					// under the character sequence found in its own dictionary.
					int runePage = SingletonBase<RuneManager>.Instance.GetRunePageNumber( runeEquipPlace ) ;
					SingletonBase<RuneManager>.Instance.OtherEquip( runePage, runeCharSeq, rune, runeEquipPlace ) ;
				}
			}
		}

		if( dataField.ContainsKey( "pet" ) )
		{
			Dictionary<string, object> pet = dataField[ "pet" ] as Dictionary<string, object> ;
			if( pet != null )
			{
				// Once a pet block exists, "equips" is read with the indexer and must be present.
				System.Collections.ArrayList petEquips = pet[ "equips" ] as System.Collections.ArrayList ;
				if( petEquips != null )
				{
					List<int> petSeqList = new List<int>() ;
					// CreatePetInfoList fills petSeqList through ref alongside the returned info
					// list.
					List<PetInfo> petInfoList = PetInfo.CreatePetInfoList( petEquips, ref petSeqList ) ;
					SingletonGameObjectBase<PetManager>.Instance.SetPetList( charSeq, petSeqList, petInfoList ) ;
				}

				if( pet.ContainsKey( "stats" ) )
				{
					Dictionary<string, object> stats = pet[ "stats" ] as Dictionary<string, object> ;
					if( stats != null )
					{
						// hp, mp, atk and def are all required once a stats block exists.
						int hp = System.Convert.ToInt32( stats[ "hp" ] ) ;
						int mp = System.Convert.ToInt32( stats[ "mp" ] ) ;
						int atk = System.Convert.ToInt32( stats[ "atk" ] ) ;
						int def = System.Convert.ToInt32( stats[ "def" ] ) ;
						SingletonGameObjectBase<PetManager>.Instance.SetPetStatConversionValuse( charSeq, hp, mp, atk, def ) ;
					}
				}
			}
		}

		if( dataField.ContainsKey( "skill" ) )
		{
			System.Collections.ArrayList skills = dataField[ "skill" ] as System.Collections.ArrayList ;
			// Skills go to CharacterSkillManager as the raw array, null if the value is not an
			// array.
			SingletonBase<CharacterSkillManager>.Instance.SetSkillList( charSeq, skills ) ;
		}
	}

	/// <summary>
	/// Requests the async PvP overview (protocol 160201).
	/// </summary>
	public void RequestInformAsyncPvps( System.Action<bool> afterEvent = null )
	{
		ProtocolData sendData = new ProtocolData() ;
		sendData.AddData( Constants.Networks.ProtocolKey.ZenvalorID, SingletonBase<GameInfo>.Instance._userInfo._ZenvalorID ) ;
		sendData.AddData( Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence ) ;
		sendData.AddData( Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID ) ;
		sendData.AddData( Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq ) ;

		int returnValue = NetworkManager.instance.SendRequest( 160201, sendData, true ) ;
		SetProcessAfterEvent( returnValue, afterEvent ) ;
	}

	/// <summary>
	/// Loads async PvP state into AsyncPvpManager: league coin, daily limits, two flags, season
	/// blocks, own record, and the challenge, league and friend lists. The property list refreshes
	/// at the end even when the reply had no data field.
	/// </summary>
	private void ReceiveInformAsyncPvps( Dictionary<string, object> receivedData )
	{
		if( receivedData.ContainsKey( Constants.Networks.ProtocolKey.DataField ) )
		{
			Dictionary<string, object> dataField = receivedData[ Constants.Networks.ProtocolKey.DataField ] as Dictionary<string, object> ;
			if( dataField != null )
			{
				if( dataField.ContainsKey( "character" ) )
				{
					Dictionary<string, object> character = dataField[ "character" ] as Dictionary<string, object> ;
					int leagueCoin = 0 ;
					if( character.ContainsKey( "async_pvp_league_coin" ) )
					{
						leagueCoin = System.Convert.ToInt32( character[ "async_pvp_league_coin" ] ) ;
					}
					// League coin is set whenever a character block exists, to 0 if its key is
					// missing.
					SingletonGameObjectBase<CharacterManager>.Instance._Hero.SetProperty_asyncLeagueCoin( leagueCoin ) ;
				}

				if( dataField.ContainsKey( "daily" ) )
				{
					Dictionary<string, object> daily = dataField[ "daily" ] as Dictionary<string, object> ;
					if( daily != null )
					{
						AsyncPvpDailyInfo dailyInfo = new AsyncPvpDailyInfo( daily ) ;
						SingletonGameObjectBase<AsyncPvpManager>.Instance.SetDailyInfo( dailyInfo ) ;
					}
				}

				if( dataField.ContainsKey( "advancement" ) )
				{
					int advancement = System.Convert.ToInt32( dataField[ "advancement" ] ) ;
					// Advancement and compensation count as true only for 1.
					SingletonGameObjectBase<AsyncPvpManager>.Instance.SetAdvancement( advancement == 1 ) ;
				}

				if( dataField.ContainsKey( "compensation" ) )
				{
					int compensation = System.Convert.ToInt32( dataField[ "compensation" ] ) ;
					SingletonGameObjectBase<AsyncPvpManager>.Instance.SetDCompensation( compensation == 1 ) ;
				}

				if( dataField.ContainsKey( "advance" ) )
				{
					// The advance list and season blocks are passed on as dictionaries, null if a
					// value has another type.
					SingletonGameObjectBase<AsyncPvpManager>.Instance.SetAdvanceList( dataField[ "advance" ] as Dictionary<string, object> ) ;
				}

				if( dataField.ContainsKey( "current_season" ) )
				{
					SingletonGameObjectBase<AsyncPvpManager>.Instance.SetCurSeasonInfo( dataField[ "current_season" ] as Dictionary<string, object> ) ;
				}

				if( dataField.ContainsKey( "week_season" ) )
				{
					SingletonGameObjectBase<AsyncPvpManager>.Instance.SetWeekSeasonInfo( dataField[ "week_season" ] as Dictionary<string, object> ) ;
				}

				if( dataField.ContainsKey( "last_season" ) )
				{
					SingletonGameObjectBase<AsyncPvpManager>.Instance.SetLastSeasonInfo( dataField[ "last_season" ] as Dictionary<string, object> ) ;
				}

				int participant = 0 ;
				if( dataField.ContainsKey( "participant" ) )
				{
					participant = System.Convert.ToInt32( dataField[ "participant" ] ) ;
				}

				int point = 0 ;
				if( dataField.ContainsKey( "point" ) )
				{
					point = System.Convert.ToInt32( dataField[ "point" ] ) ;
				}

				int rank = 0 ;
				if( dataField.ContainsKey( "rank" ) )
				{
					rank = System.Convert.ToInt32( dataField[ "rank" ] ) ;
				}

				int victory = 0 ;
				if( dataField.ContainsKey( "victory" ) )
				{
					victory = System.Convert.ToInt32( dataField[ "victory" ] ) ;
				}

				int defeat = 0 ;
				if( dataField.ContainsKey( "defeat" ) )
				{
					defeat = System.Convert.ToInt32( dataField[ "defeat" ] ) ;
				}

				int weekPoint = 0 ;
				if( dataField.ContainsKey( "wpoint" ) )
				{
					weekPoint = System.Convert.ToInt32( dataField[ "wpoint" ] ) ;
				}

				// Own record fields default to 0 and are set together every time the data field
				// exists.
				SingletonGameObjectBase<AsyncPvpManager>.Instance.SetMyInfo( point, rank, participant, victory, defeat, weekPoint ) ;

				if( dataField.ContainsKey( "lists" ) )
				{
					Dictionary<string, object> lists = dataField[ "lists" ] as Dictionary<string, object> ;
					if( lists != null )
					{
						if( lists.ContainsKey( "challenge" ) )
						{
							// "total" feeds the League type. Each list is first converted by
							// GetListFromReceiveData and then stored; the (ArrayList) cast throws
							// if a value is not an array.
							SingletonGameObjectBase<AsyncPvpManager>.Instance.ReceiveAsyncPvpInfoList( AsyncPvpInfo.InfoType.Challenge, SingletonGameObjectBase<AsyncPvpManager>.Instance.GetListFromReceiveData( AsyncPvpInfo.InfoType.Challenge, (System.Collections.ArrayList)lists[ "challenge" ] ) ) ;
						}

						if( lists.ContainsKey( "total" ) )
						{
							SingletonGameObjectBase<AsyncPvpManager>.Instance.ReceiveAsyncPvpInfoList( AsyncPvpInfo.InfoType.League, SingletonGameObjectBase<AsyncPvpManager>.Instance.GetListFromReceiveData( AsyncPvpInfo.InfoType.League, (System.Collections.ArrayList)lists[ "total" ] ) ) ;
						}

						if( lists.ContainsKey( "friend" ) )
						{
							SingletonGameObjectBase<AsyncPvpManager>.Instance.ReceiveAsyncPvpInfoList( AsyncPvpInfo.InfoType.Friend, SingletonGameObjectBase<AsyncPvpManager>.Instance.GetListFromReceiveData( AsyncPvpInfo.InfoType.Friend, (System.Collections.ArrayList)lists[ "friend" ] ) ) ;
						}
					}

					// The UI refresh runs only when the reply carries lists.
					SingletonGameObjectBase<AsyncPvpManager>.Instance.RefreshUI() ;
				}
			}
		}

		SingletonGameObjectBase<UIControlManager>.Instance.RefreshPropertyList() ;
	}

	/// <summary>
	/// Reports an async PvP result (protocol 160202), with the result enum sent as its int value.
	/// </summary>
	public void RequestResultAsyncPvp( AsyncPvpManager.ResultType resultType, System.Action<bool> afterEvent = null )
	{
		ProtocolData sendData = new ProtocolData() ;
		sendData.AddData( Constants.Networks.ProtocolKey.ZenvalorID, SingletonBase<GameInfo>.Instance._userInfo._ZenvalorID ) ;
		sendData.AddData( Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence ) ;
		sendData.AddData( Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID ) ;
		sendData.AddData( Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq ) ;
		sendData.AddData( "result", (int)resultType ) ;

		int returnValue = NetworkManager.instance.SendRequest( 160202, sendData, true ) ;
		SetProcessAfterEvent( returnValue, afterEvent ) ;
	}

	/// <summary>
	/// totalPoint and totalRank come from the character block, point and rank from the top level.
	/// Exp is applied even when 0, then every value goes to ReceiveResult.
	/// </summary>
	private void ReceiveResultAsyncPvp( Dictionary<string, object> receivedData )
	{
		if( !receivedData.ContainsKey( Constants.Networks.ProtocolKey.DataField ) )
			return ;

		Dictionary<string, object> dataField = receivedData[ Constants.Networks.ProtocolKey.DataField ] as Dictionary<string, object> ;
		if( dataField == null )
			return ;

		int totalPoint = 0 ;
		int totalRank = 0 ;
		if( dataField.ContainsKey( "character" ) )
		{
			Dictionary<string, object> character = dataField[ "character" ] as Dictionary<string, object> ;
			if( character != null )
			{
				if( character.ContainsKey( "point" ) )
				{
					totalPoint = System.Convert.ToInt32( character[ "point" ] ) ;
				}
				if( character.ContainsKey( "rank" ) )
				{
					totalRank = System.Convert.ToInt32( character[ "rank" ] ) ;
				}
			}
		}

		int exp = 0 ;
		if( dataField.ContainsKey( "exp" ) )
		{
			exp = System.Convert.ToInt32( dataField[ "exp" ] ) ;
		}

		int coin = 0 ;
		if( dataField.ContainsKey( "coin" ) )
		{
			coin = System.Convert.ToInt32( dataField[ "coin" ] ) ;
		}

		int point = 0 ;
		if( dataField.ContainsKey( "point" ) )
		{
			point = System.Convert.ToInt32( dataField[ "point" ] ) ;
		}

		int rank = 0 ;
		if( dataField.ContainsKey( "rank" ) )
		{
			rank = System.Convert.ToInt32( dataField[ "rank" ] ) ;
		}

		SingletonGameObjectBase<CharacterManager>.Instance._Hero.AddDelayUpdateExp( exp, LevelType.Normal, true ) ;
		SingletonGameObjectBase<CharacterManager>.Instance._Hero.ApplyDelayDeltaExp( LevelType.Normal ) ;
		SingletonGameObjectBase<CharacterManager>.Instance._Hero.ApplyLevelUp( LevelType.Normal ) ;
		SingletonGameObjectBase<AsyncPvpManager>.Instance.ReceiveResult( totalPoint, point, totalRank, rank, coin, exp ) ;
	}

	/// <summary>
	/// Joins an async PvP match (protocol 160203) against a target character, sending the challenge
	/// index as given.
	/// </summary>
	public void RequestJoinAsyncPvp( int targetCharSeq, int challengeIndex, System.Action<bool> afterEvent = null )
	{
		ProtocolData sendData = new ProtocolData() ;
		sendData.AddData( Constants.Networks.ProtocolKey.ZenvalorID, SingletonBase<GameInfo>.Instance._userInfo._ZenvalorID ) ;
		sendData.AddData( Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence ) ;
		sendData.AddData( Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID ) ;
		sendData.AddData( Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq ) ;
		sendData.AddData( "target_seq", targetCharSeq ) ;
		sendData.AddData( "challenge", challengeIndex ) ;

		int returnValue = NetworkManager.instance.SendRequest( 160203, sendData, true ) ;
		SetProcessAfterEvent( returnValue, afterEvent ) ;
	}

	private void ReceiveJoinAsyncPvp( Dictionary<string, object> receivedData )
	{
		SingletonGameObjectBase<AsyncPvpManager>.Instance.ReceiveJoinAsyncPvp() ;
	}

	/// <summary>
	/// Buys an extra async PvP entry (protocol 160204).
	/// </summary>
	public void RequestPurchaseJoinAsyncPvp( System.Action<bool> afterEvent = null )
	{
		ProtocolData sendData = new ProtocolData() ;
		sendData.AddData( Constants.Networks.ProtocolKey.ZenvalorID, SingletonBase<GameInfo>.Instance._userInfo._ZenvalorID ) ;
		sendData.AddData( Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence ) ;
		sendData.AddData( Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID ) ;
		sendData.AddData( Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq ) ;

		int returnValue = NetworkManager.instance.SendRequest( 160204, sendData, true ) ;
		SetProcessAfterEvent( returnValue, afterEvent ) ;
	}

	/// <summary>
	/// Daily limits and the gem balance are updated when present; ReceivePuchaseJoinAsyncPvp runs
	/// in every case.
	/// </summary>
	private void ReceivePurchaseJoinAsyncPvp( Dictionary<string, object> receivedData )
	{
		if( receivedData.ContainsKey( Constants.Networks.ProtocolKey.DataField ) )
		{
			Dictionary<string, object> dataField = receivedData[ Constants.Networks.ProtocolKey.DataField ] as Dictionary<string, object> ;
			if( dataField != null )
			{
				if( dataField.ContainsKey( "daily" ) )
				{
					Dictionary<string, object> daily = dataField[ "daily" ] as Dictionary<string, object> ;
					if( daily != null )
					{
						AsyncPvpDailyInfo dailyInfo = new AsyncPvpDailyInfo( daily ) ;
						SingletonGameObjectBase<AsyncPvpManager>.Instance.SetDailyInfo( dailyInfo ) ;
					}
				}

				if( dataField.ContainsKey( "character" ) )
				{
					Dictionary<string, object> character = dataField[ "character" ] as Dictionary<string, object> ;
					if( character != null && character.ContainsKey( "cash" ) )
					{
						// The gem balance is replaced by the character's cash value, not adjusted
						// by a difference.
						SingletonBase<GameInfo>.Instance._userInfo.SetGem( System.Convert.ToInt32( character[ "cash" ] ) ) ;
					}
				}
			}
		}

		SingletonGameObjectBase<AsyncPvpManager>.Instance.ReceivePuchaseJoinAsyncPvp() ;
	}

	/// <summary>
	/// Renews the async PvP challenge list (protocol 160205).
	/// </summary>
	public void RequestRenewAsyncPvp( System.Action<bool> afterEvent = null )
	{
		ProtocolData sendData = new ProtocolData() ;
		sendData.AddData( Constants.Networks.ProtocolKey.ZenvalorID, SingletonBase<GameInfo>.Instance._userInfo._ZenvalorID ) ;
		sendData.AddData( Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence ) ;
		sendData.AddData( Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID ) ;
		sendData.AddData( Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq ) ;

		int returnValue = NetworkManager.instance.SendRequest( 160205, sendData, true ) ;
		SetProcessAfterEvent( returnValue, afterEvent ) ;
	}

	/// <summary>
	/// Updates daily info and the challenge list; the challenge tab is refreshed even if nothing
	/// was updated.
	/// </summary>
	private void ReceiveRenewAsyncPvp( Dictionary<string, object> receivedData )
	{
		if( receivedData.ContainsKey( Constants.Networks.ProtocolKey.DataField ) )
		{
			Dictionary<string, object> dataField = receivedData[ Constants.Networks.ProtocolKey.DataField ] as Dictionary<string, object> ;
			if( dataField != null )
			{
				if( dataField.ContainsKey( "daily" ) )
				{
					Dictionary<string, object> daily = dataField[ "daily" ] as Dictionary<string, object> ;
					if( daily != null )
					{
						AsyncPvpDailyInfo dailyInfo = new AsyncPvpDailyInfo( daily ) ;
						SingletonGameObjectBase<AsyncPvpManager>.Instance.SetDailyInfo( dailyInfo ) ;
					}
				}

				if( dataField.ContainsKey( "challenge" ) )
				{
					SingletonGameObjectBase<AsyncPvpManager>.Instance.ReceiveAsyncPvpInfoList( AsyncPvpInfo.InfoType.Challenge, SingletonGameObjectBase<AsyncPvpManager>.Instance.GetListFromReceiveData( AsyncPvpInfo.InfoType.Challenge, (System.Collections.ArrayList)dataField[ "challenge" ] ) ) ;
				}
			}
		}

		SingletonGameObjectBase<AsyncPvpManager>.Instance.RefreshUI( AsyncPvpInfo.InfoType.Challenge ) ;
	}

	/// <summary>
	/// Paid renewal of the challenge list (protocol 160206).
	/// </summary>
	public void RequestPurchaseRenewAsyncPvp( System.Action<bool> afterEvent = null )
	{
		ProtocolData sendData = new ProtocolData() ;
		sendData.AddData( Constants.Networks.ProtocolKey.ZenvalorID, SingletonBase<GameInfo>.Instance._userInfo._ZenvalorID ) ;
		sendData.AddData( Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence ) ;
		sendData.AddData( Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID ) ;
		sendData.AddData( Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq ) ;

		int returnValue = NetworkManager.instance.SendRequest( 160206, sendData, true ) ;
		SetProcessAfterEvent( returnValue, afterEvent ) ;
	}

	/// <summary>
	/// Same updates as the join purchase, ending with ReceivePurchaseRenew in every case.
	/// </summary>
	private void ReceivePurchaseRenewAsyncPvp( Dictionary<string, object> receivedData )
	{
		if( receivedData.ContainsKey( Constants.Networks.ProtocolKey.DataField ) )
		{
			Dictionary<string, object> dataField = receivedData[ Constants.Networks.ProtocolKey.DataField ] as Dictionary<string, object> ;
			if( dataField != null )
			{
				if( dataField.ContainsKey( "daily" ) )
				{
					Dictionary<string, object> daily = dataField[ "daily" ] as Dictionary<string, object> ;
					if( daily != null )
					{
						AsyncPvpDailyInfo dailyInfo = new AsyncPvpDailyInfo( daily ) ;
						SingletonGameObjectBase<AsyncPvpManager>.Instance.SetDailyInfo( dailyInfo ) ;
					}
				}

				if( dataField.ContainsKey( "character" ) )
				{
					Dictionary<string, object> character = dataField[ "character" ] as Dictionary<string, object> ;
					if( character != null && character.ContainsKey( "cash" ) )
					{
						SingletonBase<GameInfo>.Instance._userInfo.SetGem( System.Convert.ToInt32( character[ "cash" ] ) ) ;
					}
				}
			}
		}

		SingletonGameObjectBase<AsyncPvpManager>.Instance.ReceivePurchaseRenew() ;
	}

	/// <summary>
	/// Requests ticket state for one or more modes (protocol 162000). The mode list is sent as enum
	/// member names: pvp expands to pvp_async and pvp_sync, the four specific modes send their own
	/// name, and any other mode sends an empty list.
	/// </summary>
	public void RequestInformModeTicket( Constants.ModeType modeType, System.Action<bool> afterEvent = null )
	{
		ProtocolData sendData = new ProtocolData() ;
		sendData.AddData( Constants.Networks.ProtocolKey.ZenvalorID, SingletonBase<GameInfo>.Instance._userInfo._ZenvalorID ) ;
		sendData.AddData( Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence ) ;
		sendData.AddData( Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID ) ;
		sendData.AddData( Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq ) ;

		System.Collections.ArrayList modeArray = new System.Collections.ArrayList() ;
		switch( modeType )
		{
			case Constants.ModeType.pvp:
				modeArray.Add( Constants.ModeType.pvp_async.ToString() ) ;
				modeArray.Add( Constants.ModeType.pvp_sync.ToString() ) ;
				break ;
			case Constants.ModeType.pvp_async:
			case Constants.ModeType.pvp_sync:
			case Constants.ModeType.infinity:
			case Constants.ModeType.relay:
				modeArray.Add( modeType.ToString() ) ;
				break ;
			default:
				break ;
		}
		sendData.AddData( "mode", modeArray ) ;

		int returnValue = NetworkManager.instance.SendRequest( 162000, sendData, true ) ;
		SetProcessAfterEvent( returnValue, afterEvent ) ;
	}

	/// <summary>
	/// Each mode block goes to its own owner: infinity and relay to the hero's ticket info,
	/// pvp_async to AsyncPvpManager, pvp_sync to PVPSystem's entering state. A non-dictionary
	/// infinity or relay block returns early and skips the blocks after it.
	/// </summary>
	public void ReceiveInformModeTicket( Dictionary<string, object> receivedData )
	{
		Dictionary<string, object> dataField = receivedData[ Constants.Networks.ProtocolKey.DataField ] as Dictionary<string, object> ;
		if( dataField == null )
			return ;

		if( dataField.ContainsKey( "infinity" ) )
		{
			Dictionary<string, object> infinity = dataField[ "infinity" ] as Dictionary<string, object> ;
			if( infinity == null )
				return ;

			SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info.SetParseTicketInfo( ModeTicketInfo.TicketType.Infinity, infinity ) ;
		}

		if( dataField.ContainsKey( "relay" ) )
		{
			Dictionary<string, object> relay = dataField[ "relay" ] as Dictionary<string, object> ;
			if( relay == null )
				return ;

			SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info.SetParseTicketInfo( ModeTicketInfo.TicketType.BossRelay, relay ) ;
		}

		if( dataField.ContainsKey( "pvp_async" ) )
		{
			Dictionary<string, object> pvpAsync = dataField[ "pvp_async" ] as Dictionary<string, object> ;
			if( pvpAsync != null )
			{
				AsyncPvpDailyInfo dailyInfo = new AsyncPvpDailyInfo( pvpAsync ) ;
				SingletonGameObjectBase<AsyncPvpManager>.Instance.SetDailyInfo( dailyInfo ) ;
			}
		}

		if( dataField.ContainsKey( "pvp_sync" ) )
		{
			Dictionary<string, object> pvpSync = dataField[ "pvp_sync" ] as Dictionary<string, object> ;
			if( pvpSync != null )
			{
				PVPSystem.EnteringStateParser.Parse( PVPSystem.EnteringState, pvpSync ) ;
			}
		}
	}

	/// <summary>
	/// Buys an infinity ticket (protocol 160304); the reply refreshes the Infinity ticket from its
	/// daily block.
	/// </summary>
	public void RequestPurchaseInfinityTicket( System.Action<bool> afterEvent = null )
	{
		ProtocolData sendData = new ProtocolData() ;
		sendData.AddData( Constants.Networks.ProtocolKey.ZenvalorID, SingletonBase<GameInfo>.Instance._userInfo._ZenvalorID ) ;
		sendData.AddData( Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence ) ;
		sendData.AddData( Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID ) ;
		sendData.AddData( Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq ) ;

		int returnValue = NetworkManager.instance.SendRequest( 160304, sendData, true ) ;
		SetProcessAfterEvent( returnValue, afterEvent ) ;
	}

	private void ReceivedPurchaseInfinityTicket( Dictionary<string, object> receivedData )
	{
		Dictionary<string, object> dataField = receivedData[ Constants.Networks.ProtocolKey.DataField ] as Dictionary<string, object> ;
		if( dataField == null )
			return ;

		if( dataField.ContainsKey( "daily" ) )
		{
			Dictionary<string, object> daily = dataField[ "daily" ] as Dictionary<string, object> ;
			if( daily == null )
				return ;

			SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info.SetParseTicketInfo( ModeTicketInfo.TicketType.Infinity, daily ) ;
		}
	}

	/// <summary>
	/// Buys a boss relay ticket (protocol 160404).
	/// </summary>
	public void RequestPurchaseBossRelayTicket( System.Action<bool> afterEvent = null )
	{
		ProtocolData sendData = new ProtocolData() ;
		sendData.AddData( Constants.Networks.ProtocolKey.ZenvalorID, SingletonBase<GameInfo>.Instance._userInfo._ZenvalorID ) ;
		sendData.AddData( Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence ) ;
		sendData.AddData( Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID ) ;
		sendData.AddData( Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq ) ;

		int returnValue = NetworkManager.instance.SendRequest( 160404, sendData, true ) ;
		SetProcessAfterEvent( returnValue, afterEvent ) ;
	}

	/// <summary>
	/// Same as the infinity ticket handler, writing the BossRelay ticket.
	/// </summary>
	private void ReceivedPurchaseBossRelayTicket( Dictionary<string, object> receivedData )
	{
		Dictionary<string, object> dataField = receivedData[ Constants.Networks.ProtocolKey.DataField ] as Dictionary<string, object> ;
		if( dataField == null )
			return ;

		if( dataField.ContainsKey( "daily" ) )
		{
			Dictionary<string, object> daily = dataField[ "daily" ] as Dictionary<string, object> ;
			if( daily == null )
				return ;

			SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info.SetParseTicketInfo( ModeTicketInfo.TicketType.BossRelay, daily ) ;
		}
	}

	/// <summary>
	/// Requests a random AI opponent (protocol 161200) with the default payload built by
	/// GameUtil.AllocSendProtocolData.
	/// </summary>
	public void RequestInformRandomAIPlayer( System.Action<bool> afterEvent = null )
	{
		ProtocolData sendData = GameUtil.AllocSendProtocolData() ;
		int returnValue = NetworkManager.instance.SendRequest( 161200, sendData, true ) ;
		SetProcessAfterEvent( returnValue, afterEvent ) ;
	}

	/// <summary>
	/// Rebuilds the AI player's equipment and pets under its character sequence, as
	/// ReceiveInformPVPUser does but without runes or skills, then hands a matched-player summary
	/// to the stage-prepare screen when it is open.
	/// </summary>
	private void ReceiveInformRandomAIPlayer( Dictionary<string, object> receivedData )
	{
		if( !receivedData.ContainsKey( Constants.Networks.ProtocolKey.DataField ) )
			return ;

		Dictionary<string, object> dataField = receivedData[ Constants.Networks.ProtocolKey.DataField ] as Dictionary<string, object> ;
		if( dataField == null )
			return ;

		if( !dataField.ContainsKey( "character" ) )
			return ;

		Dictionary<string, object> character = dataField[ "character" ] as Dictionary<string, object> ;
		int charSeq = System.Convert.ToInt32( character[ Constants.Networks.ProtocolKey.CharacterSeq ] ) ;

		if( SingletonBase<ItemManager>.Instance.IsExistInventory( charSeq ) )
		{
			SingletonBase<ItemManager>.Instance.RemoveExcludeInven( charSeq ) ;
			SingletonBase<ItemManager>.Instance.RemoveInven( charSeq ) ;
		}

		// "user" is read without a key check; it is used only for the VIP code below.
		Dictionary<string, object> user = dataField[ "user" ] as Dictionary<string, object> ;

		if( dataField.ContainsKey( "equip" ) )
		{
			System.Collections.ArrayList equip = dataField[ "equip" ] as System.Collections.ArrayList ;
			for( int i = 0 ; i < equip.Count ; ++i )
			{
				Dictionary<string, object> equipDict = equip[ i ] as Dictionary<string, object> ;
				if( equipDict == null )
					continue ;

				SingletonBase<ItemManager>.Instance.CreateAndAddItem( charSeq, equipDict, InventoryCategory.CharacterEquip ) ;
			}
		}

		if( dataField.ContainsKey( "pet" ) )
		{
			Dictionary<string, object> pet = dataField[ "pet" ] as Dictionary<string, object> ;
			if( pet != null )
			{
				System.Collections.ArrayList petEquips = pet[ "equips" ] as System.Collections.ArrayList ;
				if( petEquips != null )
				{
					List<int> petSeqList = new List<int>() ;
					List<PetInfo> petInfoList = PetInfo.CreatePetInfoList( petEquips, ref petSeqList ) ;
					SingletonGameObjectBase<PetManager>.Instance.SetPetList( charSeq, petSeqList, petInfoList ) ;
				}

				if( pet.ContainsKey( "stats" ) )
				{
					Dictionary<string, object> stats = pet[ "stats" ] as Dictionary<string, object> ;
					if( stats != null )
					{
						int hp = System.Convert.ToInt32( stats[ "hp" ] ) ;
						int mp = System.Convert.ToInt32( stats[ "mp" ] ) ;
						int atk = System.Convert.ToInt32( stats[ "atk" ] ) ;
						int def = System.Convert.ToInt32( stats[ "def" ] ) ;
						SingletonGameObjectBase<PetManager>.Instance.SetPetStatConversionValuse( charSeq, hp, mp, atk, def ) ;
					}
				}
			}
		}

		if( SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer( UIStagePrepare.GetDefaultName() ) )
		{
			UIStagePrepare stagePrepare = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase( UIStagePrepare.GetDefaultName() ) as UIStagePrepare ;
			// The wait countdown is set to null before the matched player is delivered to the
			// screen.
			stagePrepare.SetWaitCountdown( null ) ;

			int userSeq = System.Convert.ToInt32( character[ Constants.Networks.ProtocolKey.UserSeq ] ) ;
			string charName = (string)character[ "character_name" ] ;
			int charCode = System.Convert.ToInt32( character[ "character_code" ] ) ;
			int[] levels = GameUtil.Level.GetLevels( System.Convert.ToInt32( character[ "character_level_code" ] ), System.Convert.ToInt32( character[ "character_paragon_code" ] ) ) ;
			// GetWeaponForgeLevel is called after the equipment loop above, for the same character
			// sequence.
			int weaponForgeLevel = GameUtil.GetWeaponForgeLevel( charSeq ) ;
			// VIP here goes through GameUtil.VipCode2Level, and every character key in this block
			// is read with the indexer.
			int vipLevel = GameUtil.VipCode2Level( System.Convert.ToInt32( user[ "vip_code" ] ) ) ;
			int gs = System.Convert.ToInt32( character[ "character_gs" ] ) ;
			stagePrepare.ReceiveRandomMatchingPlayer( new PartyMatchedPlayerInfo( userSeq, charSeq, charName, charCode, levels[ 0 ], levels[ 1 ], weaponForgeLevel, vipLevel, gs ) ) ;
		}
	}

	/// <summary>
	/// Requests friendly PvP state (protocol 162100) with the default payload.
	/// </summary>
	public void RequestInformFriendlyPVP( System.Action<bool> afterEvent = null )
	{
		ProtocolData sendData = GameUtil.AllocSendProtocolData() ;
		int returnValue = NetworkManager.instance.SendRequest( 162100, sendData, true ) ;
		SetProcessAfterEvent( returnValue, afterEvent ) ;
	}

	/// <summary>
	/// Stores the player's live PvP record from the pvp_sync block: rank, point and participant
	/// come from its character block, while victory, defeat, games played and winnings come from
	/// pvp_sync itself. All these keys are read directly and must be present.
	/// </summary>
	private void ReceiveInformFriendlyPVP( Dictionary<string, object> receivedData )
	{
		if( !receivedData.ContainsKey( Constants.Networks.ProtocolKey.DataField ) )
			return ;

		Dictionary<string, object> dataField = receivedData[ Constants.Networks.ProtocolKey.DataField ] as Dictionary<string, object> ;
		if( dataField == null )
			return ;

		if( dataField.ContainsKey( "pvp_sync" ) )
		{
			Dictionary<string, object> pvpSync = dataField[ "pvp_sync" ] as Dictionary<string, object> ;
			if( pvpSync != null )
			{
				Dictionary<string, object> character = pvpSync[ "character" ] as Dictionary<string, object> ;
				SingletonGameObjectBase<ModeInfoManager>.Instance.SetModeRewardInfoList( ModeInfoManager.ModeType.Pvp, new PvpRewardInfo(
					SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq,
					System.Convert.ToInt32( character[ "rank" ] ),
					System.Convert.ToInt32( character[ "point" ] ),
					System.Convert.ToInt32( pvpSync[ "victory" ] ),
					System.Convert.ToInt32( pvpSync[ "defeat" ] ),
					System.Convert.ToInt32( pvpSync[ "season_play" ] ),
					System.Convert.ToInt32( character[ "participant" ] ),
					System.Convert.ToInt32( pvpSync[ "ing_victory" ] ),
					null ) ) ;
			}
		}
	}
}
