/*
 * Handles the character part of the client–server protocol: starting character requests and
 * applying their replies. Each Request method builds a payload from the logged-in user's GameInfo
 * data, often with the hero sequence held by CharacterManager. It sends the payload through
 * NetworkManager and links the caller's optional Action<bool> to the returned handler with
 * SetProcessAfterEvent. Replies come back through Process, which reads the command code and hands
 * the message to a Receive method. That method reads the data field and writes the results into
 * shared managers such as LobbyCharacterManager, CharacterManager, StageManager and ItemManager,
 * and refreshes UI. Order matters: ReceiveInformLoginCharacter sets the hero sequence that later
 * requests send, and RequestRepresentCharacter stores the requested sequence in user info for
 * ReceiveRepresentCharacter to read back.
 */
using System.Collections.Generic;
using System;
using System.Collections;

/// <summary>
/// A ProtocolBase subclass. It overrides Error and Process to handle character commands, and it
/// uses the base helpers Dic, MakeMoneyPaket, SetProcessAfterEvent and HideLodingIndicator to build
/// requests and link callbacks.
/// </summary>
public class CharacterProtocol : ProtocolBase {
	//===================CALLBACKS START===================
	static Action character_inform_character_after_event;
	static Action character_login_on_finish;
	static Action character_repesent_callback;
    //===================CALLBACKS END===================

    public CharacterProtocol() {
	}

	/// <summary>
	/// Adds nothing to the base error handling; character commands have no error path of their own
	/// here.
	/// </summary>
	public override void Error( Dictionary<string,object> receivedData ) {
		base.Error (receivedData);
	}
	
	/// <summary>
	/// The base processing always runs first, so anything ProtocolBase does with a reply happens
	/// before the character-specific parsing below.
	/// </summary>
	public override void Process( Dictionary<string, object> receivedData ) {
		base.Process (receivedData);
		// The command value is boxed in the dictionary, so Convert.ToInt32 turns it into an int
		// before the enum cast. Commands with no case below, such as InformStatus, InformEnergy,
		// Rename or StaminaPlus, get only the base processing, because the switch has no default.
		Constants.Networks.Protocols.Character protocol = (Constants.Networks.Protocols.Character)Convert.ToInt32(receivedData[Constants.Networks.ProtocolKey.Command]);	
		switch(protocol) {
			case Constants.Networks.Protocols.Character.InformCharacters:
				ReceiveInformCharacters(receivedData);
				break;
            case Constants.Networks.Protocols.Character.CreateCharacter:
                ReceiveCreateCharacter(receivedData);
                break;
            case Constants.Networks.Protocols.Character.RepresentCharacter:
                ReceiveRepresentCharacter(receivedData);
                break;
            case Constants.Networks.Protocols.Character.InformLoginCharacter:
				ReceiveInformLoginCharacter(receivedData);
				break;
			case Constants.Networks.Protocols.Character.InformStagesData:
				ReceiveInformStagesData(receivedData);
				break;
			case Constants.Networks.Protocols.Character.RewardStageAchieve:	
				ReceiveRewardStageAchieve(receivedData);
				break;
			case Constants.Networks.Protocols.Character.DeleteCharacter:
				RecieveDelCharacter(receivedData);
				break;
		    case Constants.Networks.Protocols.Character.SearchNick:
			        ReceiveSearchNick ( receivedData );
				break;
			// Reward and Indemnity replies go through the same parser, so both are expected to
			// carry item, money and VIP data in the same shape.
			case Constants.Networks.Protocols.Character.Reward:
			case Constants.Networks.Protocols.Character.Indemnity:
				ReceiveVipReward(receivedData);
				break;
		}
	}

	/// <summary>
	/// A VIP reward taken (the day's, or a level's special one): the items and money it gave and
	/// the VIP states after it; an open VIP window shows them.
	/// </summary>
	private void ReceiveVipReward(Dictionary<string, object> receivedData) {
		// The helper returns null when there is no usable data field, and the method then stops
		// before changing any item, money or VIP state.
		Dictionary<string, object> dataField = Constants.Networks.ProtocolUtil.GetProtocolDataField(receivedData, "ReceiveVipReward DataField null");
		if (dataField == null)
			return;

		// Items, money and VIP state are updated first, so the VIP window refreshed on the last
		// line redraws from the new values.
		SingletonBase<ItemManager>.Instance.ParseUpdateItemData(dataField);
		SingletonBase<GameInfo>.Instance.SetMoney(dataField);
		ProtocolManager.Instance.userProtocol.SetVip(dataField);
		// Refreshes the container by the UIVip default name. Based on the summary above, this only
		// has a visible effect when that window is open.
		SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UIVip.GetDefaultName());
	}

	/// <summary>
	/// 캐릭터 목록을 요청하는 프로토콜.
	/// </summary>
	/// <param name="afterEvent">After event.</param>
	public void RequestInformCharacters (Action<bool> afterEvent = null) {
		// ZenvalorID, UserSeq and ServerID make up the identity set that every ProtocolData
		// request in this class starts with.
		ProtocolData protocolData = new ProtocolData();
		protocolData.AddData(Constants.Networks.ProtocolKey.ZenvalorID, SingletonBase<GameInfo>.Instance._userInfo._ZenvalorID);
		protocolData.AddData(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
		protocolData.AddData(Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
		
		// ProtocolData requests are sent with the three-argument overload and the flag true. The
		// Dictionary-based requests further down use the two-argument overload.
		int handler = NetworkManager.instance.SendRequest((int)Constants.Networks.Protocols.Character.InformCharacters, protocolData, true);
		// The handler returned by SendRequest ties afterEvent to the reply for this request, not
		// to any reply of this command.
		SetProcessAfterEvent(handler, afterEvent);
	}

	/// <summary>
	/// Builds the lobby character list in two passes. First one LobbyCharacterInfo is made per
	/// char_data entry. Then the char_item groups are merged into those entries by position. The
	/// finished list replaces the lobby list.
	/// </summary>
	private void ReceiveInformCharacters(Dictionary<string, object> receivedData) {
		if(receivedData.ContainsKey(Constants.Networks.ProtocolKey.DataField)) {
			Dictionary<string, object> dataField = receivedData[Constants.Networks.ProtocolKey.DataField] as Dictionary<string, object>;
            if (dataField != null)
            {
                // The list starts empty. If char_data is missing or not an ArrayList,
                // SetLobbyCharacter still runs with an empty list, as long as the data field
                // itself is a dictionary.
                List<Constants.LobbyCharacterInfo> lobbyCharacterInfoList = new List<Constants.LobbyCharacterInfo>();
                if (dataField.ContainsKey("char_data"))
                {
                    ArrayList charArray = dataField["char_data"] as ArrayList;
                    if (charArray != null)
                    {
                        for (int i = 0; i < charArray.Count; i++)
                        {
                            Dictionary<string, object> eachCharacter = charArray[i] as Dictionary<string, object>;
                            int seq = Convert.ToInt32(eachCharacter[Constants.Networks.ProtocolKey.CharacterSeq]);
                            // A null level array is only logged; it is still passed to the
                            // LobbyCharacterInfo constructor.
                            int[] levels = GameUtil.Level.GetLevels(eachCharacter);
                            if(levels == null) {
                                UnityEngine.Debug.LogError( "levels is null");
                            }

                            // Each character starts with a fresh, empty equip list and null for
                            // the last constructor argument. The equipment is added later from
                            // char_item.
                            Constants.LobbyCharacterInfo lobbyCharacterInfo = new Constants.LobbyCharacterInfo(Convert.ToInt32(eachCharacter[Constants.Networks.ProtocolKey.CharacterSeq]), Convert.ToInt32(eachCharacter["character_code"]), Convert.ToString(eachCharacter["character_name"]), levels, new List<int>(), null);
                            lobbyCharacterInfoList.Add(lobbyCharacterInfo);
                        }

                        // The rune page unlock string is only applied when char_data was parsed as
                        // a list. A reply with runes but no character list leaves RuneManager
                        // unchanged.
                        if (dataField.ContainsKey("rune_inven_unlocked"))
                            SingletonBase<RuneManager>.Instance.SetRunePageUnLocked(Convert.ToString(dataField["rune_inven_unlocked"]));
                    }

                    // char_item runs parallel to char_data: group i holds the items of character
                    // i. For example, with 2 characters and 3 groups, the third group is never
                    // read because of the bound check below.
                    if (dataField.ContainsKey("char_item"))
                    {
                        ArrayList chatItemList = dataField["char_item"] as ArrayList;
                        for (int i = 0; i < chatItemList.Count; ++i)
                        {
                            if (i >= lobbyCharacterInfoList.Count)
                                break;
                            // A group that is not a list is skipped, so that character keeps an
                            // empty equip list.
                            ArrayList itemList = chatItemList[i] as ArrayList;
                            if (itemList == null)
                                continue;
                            for (int j = 0; j < itemList.Count; ++j)
                            {
                                Dictionary<string, object> eachChatItem = itemList[j] as Dictionary<string, object>;
                                if (eachChatItem == null)
                                    continue;

                                // For repeated entries with the same item code, the code is added
                                // to the equip list only once, while the forge level is
                                // overwritten. The enchant level of the last entry wins.
                                int itemCode = Convert.ToInt32(eachChatItem["item_code"]);
                                int itemEnchantCode = Convert.ToInt32(eachChatItem["item_enchant_code"]);
                                // The enchant level is looked up through the item table entry for
                                // the item code, using the enchant code sent by the server.
                                int enchantLevel = ItemTableInfo.GetItemInfo(itemCode).EnchantLevel(itemEnchantCode);
                                //장착 아이템 리스트
                                if (!lobbyCharacterInfoList[i]._EquipItemList.Contains(itemCode))
                                    lobbyCharacterInfoList[i]._EquipItemList.Add(itemCode);
                                //강화 아이템 리스트
                                if (!lobbyCharacterInfoList[i]._ForgeLevelList.ContainsKey(itemCode))
                                    lobbyCharacterInfoList[i]._ForgeLevelList.Add(itemCode, enchantLevel);
                                else
                                    lobbyCharacterInfoList[i]._ForgeLevelList[itemCode] = enchantLevel;
                            }
                        }
                    }

                    // Only reached when the data field is a dictionary. Otherwise the earlier
                    // lobby list stays as it was.
                    LobbyCharacterManager.Instance.SetLobbyCharacter(lobbyCharacterInfoList);

                }
            }
		}
	}

	/// <summary>
	/// Sends the current _HeroSeq, so it should be called after ReceiveInformLoginCharacter has set
	/// the hero through SetHeroSeq.
	/// </summary>
	public void RequestInformStagesData ( Action<bool> afterEvent = null ) {
		ProtocolData protocolData = new ProtocolData();
		protocolData.AddData(Constants.Networks.ProtocolKey.ZenvalorID, SingletonBase<GameInfo>.Instance._userInfo._ZenvalorID);
		protocolData.AddData(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
		protocolData.AddData(Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
		protocolData.AddData(Constants.Networks.ProtocolKey.CharacterSeq, CharacterManager.Instance._HeroSeq);
		
		int handller = NetworkManager.instance.SendRequest( (int)Constants.Networks.Protocols.Character.InformStagesData , protocolData , true );

		SetProcessAfterEvent( handller , afterEvent );
	}

	/// <summary>
	/// Public, unlike most Receive methods, so it can be fed data directly as well as through
	/// Process.
	/// </summary>
	public void ReceiveInformStagesData(Dictionary<string , object> receivedData) 
	{
		if(receivedData.ContainsKey(Constants.Networks.ProtocolKey.DataField)) 
		{
			Dictionary<string, object> dataField = receivedData[Constants.Networks.ProtocolKey.DataField] as Dictionary<string, object>;

			// Without a dictionary data field the method logs and leaves stage, ticket and mission
			// state untouched.
			if( dataField == null )
			{
				UnityEngine.Debug.LogError("ReceiveInformStagesData Not Found");
				return;
			}

			// Everything else depends on area_info: stage info, the ticket setup from the same
			// data field, and InitMyMission run only inside this branch. Missions are set up after
			// the areas and stages have been stored in StageManager.
			if( dataField.ContainsKey("area_info") )
			{
				ArrayList AreaInfoArray = dataField[ "area_info" ] as ArrayList;

				// A non-list area_info stops the method before stages, tickets and missions are
				// handled.
				if( AreaInfoArray == null )
				{
					UnityEngine.Debug.LogError("ReceiveInformStagesData AreaInfo Dic to ArrayList Can't Casting");
					return;
				}

				Dictionary<string, object> eachAreaInfoData;

				for(int index = 0 ; index < AreaInfoArray.Count ; index++)
				{
					eachAreaInfoData = AreaInfoArray[index] as Dictionary<string, object>;

					// Entries that are not dictionaries are skipped; the other areas are still
					// added.
					if(eachAreaInfoData == null)
						continue;

					AreaInfo tempAreaInfo = new AreaInfo( eachAreaInfoData );
					SingletonGameObjectBase<StageManager>.Instance.AddAreaInfo( tempAreaInfo );
				}

				// stage_info is only read when area_info is present, because this check sits
				// inside the area branch.
				if( dataField.ContainsKey("stage_info") )
				{
					ArrayList StageInfoArray = dataField[ "stage_info" ] as ArrayList;

					if( StageInfoArray == null )
					{
						// A non-list stage_info returns here, after the areas were added but
						// before the ticket setup and mission init.
						UnityEngine.Debug.LogError("ReceiveInformStagesData StageInfo Dic to ArrayList Can't Casting");
						return;
					}

					Dictionary<string, object> eachStageData;
					
					for(int index = 0 ; index < StageInfoArray.Count ; index++)
					{
						eachStageData = StageInfoArray[index] as Dictionary<string, object>;
						
						if(eachStageData == null)
							continue;
						
						// Each StageInfo is built from its own dictionary entry.
						StageInfo tempStageInfo = new StageInfo( eachStageData );
						// Every stage in this list is marked clear with the value 1 before it is
						// stored, so the list is treated as the set of cleared stages.
						tempStageInfo.SetStageClear(1);
						SingletonGameObjectBase<StageManager>.Instance.AddStageClearInfo( tempStageInfo ); 
						
					}
				}

				//입장권 설정.
				SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._InstantStageTicket.Setup( dataField );
				//미션 Init
				StageMissionManager.Instance.InitMyMission();


			}
			
		}
	}

	/// <summary>
	/// Asks for the reward in one slot of an area. The area code and slot are sent under the keys
	/// clear_area_code and area_reward, together with the current hero sequence.
	/// </summary>
	public void RequestRewardStageAchieve ( int areaCode , int rewardSlot , Action<bool> afterEvent = null ) {
		ProtocolData protocolData = new ProtocolData();
		protocolData.AddData(Constants.Networks.ProtocolKey.ZenvalorID, SingletonBase<GameInfo>.Instance._userInfo._ZenvalorID);
		protocolData.AddData(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
		protocolData.AddData(Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
		protocolData.AddData(Constants.Networks.ProtocolKey.CharacterSeq, CharacterManager.Instance._HeroSeq);
		protocolData.AddData("clear_area_code", areaCode );
		protocolData.AddData("area_reward" , rewardSlot);

		int handller = NetworkManager.instance.SendRequest( (int)Constants.Networks.Protocols.Character.RewardStageAchieve , protocolData , true );
		
		SetProcessAfterEvent( handller , afterEvent );
	}

	/// <summary>
	/// Applies a stage-achievement reward to an area that was already loaded by
	/// ReceiveInformStagesData.
	/// </summary>
	private void ReceiveRewardStageAchieve ( Dictionary< string , object > receivedData ) {

		// A reply without a return code is ignored. The code's value itself is not checked, so any
		// return code goes on to the data parsing.
		if( !receivedData.ContainsKey(Constants.Networks.ProtocolKey.ReturnCode) )
			return;


		if(receivedData.ContainsKey(Constants.Networks.ProtocolKey.DataField)) {
			Dictionary<string, object> dataField = receivedData[Constants.Networks.ProtocolKey.DataField] as Dictionary<string, object>;
			if( dataField == null )
				return;
			
			if( dataField.ContainsKey("area_code") )
			{
				int areaCode = Convert.ToInt32( dataField["area_code"] );
				// If the area is not known to StageManager, the reward is dropped without updating
				// anything.
				AreaInfo areaInfo = SingletonGameObjectBase<StageManager>.Instance.GetAreaInfo( areaCode );

				if( areaInfo == null )
					return;

				// The area is updated first, so UpdateChapterReward reads the new reward state
				// from the same AreaInfo object.
				areaInfo.AreaRewardUpdate( dataField );

				StageMissionManager.Instance.UpdateChapterReward( areaInfo );
			}

		}
	}

	/// <summary>
	/// 상태 정보를 요청하는 프로토콜.
	/// </summary>
	/// <param name="afterEvent">After event.</param>
	public void RequestInformStatue (Action<bool> afterEvent = null) {
		// Dic is fed key/value pairs in order. The character sequence here comes from the hero's
		// _Info._Sequence, not from _HeroSeq, so a hero must already be created.
		Dictionary<string, object> param = Dic(
			Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence,
			Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Sequence
		);
		
		// No case in Process handles InformStatus, so only the base processing and the callback
		// react to the reply.
		int handler = NetworkManager.instance.SendRequest((int)Constants.Networks.Protocols.Character.InformStatus, param);
		SetProcessAfterEvent(handler, afterEvent);
	}
	
	/// <summary>
	/// 요정가루 갯수를 요청하는 프로토콜.
	/// </summary>
	/// <param name="afterEvent">After event.</param>
	public void RequestInformEnergy (Action<bool> afterEvent = null) {
		// Same payload as RequestInformStatue. Its reply is likewise not parsed by this class's
		// switch.
		Dictionary<string, object> param = Dic(
			Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence,
			Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Sequence
		);
		
		int handler = NetworkManager.instance.SendRequest((int)Constants.Networks.Protocols.Character.InformEnergy, param);
		SetProcessAfterEvent(handler, afterEvent);
	}
	
	/// <summary>
	/// 추천 친구리스트를 요청하는 프로토콜
	/// </summary>
	/// <param name="afterEvent">After event.</param>
	public void RequestInformRecommend (Action<bool> afterEvent = null) {
		// Only the user sequence is sent; no character is involved in this request.
		var param = new Dictionary<string, object>();
		param.Add (Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
		
		int handler = NetworkManager.instance.SendRequest((int)Constants.Networks.Protocols.Character.InformRecommend, param);
		SetProcessAfterEvent(handler, afterEvent);		
	}

    /// <summary>
    /// The nickname is sent with the standard identity set. The reply stores the result in
    /// OtherPlayerManager through ReceiveSearchNick.
    /// </summary>
    public void RequestSearchNick ( string nickName, Action<bool> afterEvent = null )
    {
        ProtocolData protocolData = new ProtocolData( );
        protocolData.AddData ( Constants.Networks.ProtocolKey.ZenvalorID, SingletonBase<GameInfo>.Instance._userInfo._ZenvalorID );
        protocolData.AddData ( Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence );
        protocolData.AddData ( Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID );
        protocolData.AddData ( "nick" , nickName);

		//로딩 인디케이터 보여주기
		UILoadingIndicator.Show( 0f );
		// Adding to a null delegate yields HideLodingIndicator alone, so the indicator is still
		// hidden when the caller passes no callback. This pattern repeats in the other requests
		// that show the indicator.
		afterEvent += HideLodingIndicator;
		
        int handler = NetworkManager.instance.SendRequest ( (int)Constants.Networks.Protocols.Character.SearchNick, protocolData, true );
        SetProcessAfterEvent ( handler, afterEvent );
    }
    /// <summary>
    /// Reads four fields from the data field and stores them as one SearchNickInfo. Nothing is
    /// passed to the request's callback directly.
    /// </summary>
    private void ReceiveSearchNick ( Dictionary<string, object> receivedData )
    {
        if (receivedData.ContainsKey (Constants.Networks.ProtocolKey.DataField))
        {
            Dictionary<string, object> dataField = receivedData[Constants.Networks.ProtocolKey.DataField] as Dictionary<string, object>;
            if (dataField != null)
            {
                // All four keys are indexed directly, so the reply must contain every one of them.
                int userSeq = Convert.ToInt32 ( dataField[Constants.Networks.ProtocolKey.UserSeq] );
                int heroUserSeq = Convert.ToInt32 ( dataField[Constants.Networks.ProtocolKey.CharacterSeq] );
                int classCode = Convert.ToInt32 ( dataField["character_code"] );
                string nickName = Convert.ToString ( dataField["character_name"] );

                SingletonBase<OtherPlayerManager>.Instance.SetSearchNickInfo ( new OtherPlayerManager.SearchNickInfo(userSeq,heroUserSeq,classCode,nickName) );
            }
        }
    }

    /// <summary>
    /// Creates a character with the chosen class code and name. The reply is handled by
    /// ReceiveCreateCharacter.
    /// </summary>
    public void RequestCreateCharacter ( int classCode, string nickName, Action<bool> afterEvent = null )
    {
		ProtocolData protocolData = new ProtocolData();
		protocolData.AddData(Constants.Networks.ProtocolKey.ZenvalorID, SingletonBase<GameInfo>.Instance._userInfo._ZenvalorID);
		protocolData.AddData(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
		protocolData.AddData(Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
		protocolData.AddData( "character_code" , classCode );
		protocolData.AddData( "character_name" , nickName);

		int handler = NetworkManager.instance.SendRequest((int)Constants.Networks.Protocols.Character.CreateCharacter, protocolData, true);
		
		//로딩 인디케이터 보여주기
		UILoadingIndicator.Show( 0f );
        // The indicator is shown after the send here, but HideLodingIndicator is still linked
        // before SetProcessAfterEvent registers the callback.
        afterEvent += HideLodingIndicator;
        SetProcessAfterEvent ( handler, afterEvent );
    }

    /// <summary>
    /// Adds one newly created character to the lobby list, then runs a fade that either starts the
    /// character straight into a tutorial or returns to character selection.
    /// </summary>
    private void ReceiveCreateCharacter(Dictionary<string, object> receivedData)
    {
        if (receivedData.ContainsKey(Constants.Networks.ProtocolKey.ReturnCode))
        {
            // When this return code matches, the method leaves before touching the lobby list or
            // the UI. Any other code falls through to the data parsing.
            int returnCode = Convert.ToInt32(receivedData[Constants.Networks.ProtocolKey.ReturnCode]);

            //닉네임 중복인 경우
            if(returnCode == 10002)
            {
                return;
            }
        }

       

        if (receivedData.ContainsKey(Constants.Networks.ProtocolKey.DataField))
        {
            Dictionary<string, object> dataField = receivedData[Constants.Networks.ProtocolKey.DataField] as Dictionary<string, object>;
            if (dataField != null)
            {
                // The default instance is only a placeholder. Nothing is added unless char_data is
                // present and is a dictionary.
                Constants.LobbyCharacterInfo lobbyCharacterInfo = new Constants.LobbyCharacterInfo();
                if (dataField.ContainsKey("char_data"))
                {
                    // Here char_data is a single dictionary for the new character, unlike the list
                    // read by ReceiveInformCharacters.
                    Dictionary<string, object> charDataDic = dataField["char_data"] as Dictionary<string, object>;
                    if (charDataDic == null)
                    {
                        UnityEngine.Debug.LogError("Found Not CharaterData I need Data");

                        return;
                    }
                    int seq = Convert.ToInt32(charDataDic[Constants.Networks.ProtocolKey.CharacterSeq]);
                    int[] levels = GameUtil.Level.GetLevels(charDataDic);
                    lobbyCharacterInfo = new Constants.LobbyCharacterInfo(Convert.ToInt32(charDataDic[Constants.Networks.ProtocolKey.CharacterSeq]), Convert.ToInt32(charDataDic["character_code"]), Convert.ToString(charDataDic["character_name"]), levels, new List<int>(), null);

                    // The rune unlock string is read from inside char_data here, while
                    // ReceiveInformCharacters reads it from the data field level.
                    if (charDataDic.ContainsKey("rune_inven_unlocked"))
                        SingletonBase<RuneManager>.Instance.SetRunePageUnLocked(Convert.ToString(charDataDic["rune_inven_unlocked"]));

                    if (dataField.ContainsKey("char_item"))
                    {
                        ArrayList chatItemList = dataField["char_item"] as ArrayList;

                        // A char_item value that is not a list stops the method before
                        // AddLobbyCharacter, so the new character is neither added nor shown.
                        if(chatItemList == null)
                        {
                            UnityEngine.Debug.LogError("Found Not CharaterItem I need Item");
                            return;
                        }

                        for (int i = 0; i < chatItemList.Count; ++i)
                        {
                            Dictionary<string, object> eachChatItem = chatItemList[i] as Dictionary<string, object>;
                            if (eachChatItem == null)
                                continue;

                            int itemCode = Convert.ToInt32(eachChatItem["item_code"]);
                            // Equip codes are added in reply order without removing duplicates,
                            // and no forge levels are recorded for a new character.
                            lobbyCharacterInfo._EquipItemList.Add(itemCode);
                        }
                    }
                    
                    // Appends to the lobby list, unlike SetLobbyCharacter, which replaces it.
                    LobbyCharacterManager.Instance.AddLobbyCharacter( lobbyCharacterInfo );

                    //캐릭터 이름 체크화면 제거
                    UIControlManager.Instance.DestroyUIContainer(UICharacterNameCheck.GetDefaultName());

                    //튜토리얼 강제진행
                    if (QuestManager.Instance.IsExistCompulsionEnterTutorial())
                    {
                        // The sequence is copied into a local so the fade's delayed actions use
                        // this character even after the method has returned.
                        int createdCharacterSequence = lobbyCharacterInfo._Sequence;


                        // Two actions are given to the fade. One starts the new character. The
                        // other opens the TutorialField loading scene if the first tutorial
                        // exists, and MyVillage otherwise.
                        UIFade.Create(new UIFade.UIFadeInfo(0.5f, 0.7f, 0f, 0.3f, null,
                        () => { SingletonGameObjectBase<CharacterSelector>.Instance.StartCharacter(createdCharacterSequence); },
                        () =>
                        {

                            if (QuestManager.Instance.IsExistFirstTutorial())
                            {
                                UICtnLoadingScene3.Create(SceneType.TutorialField);
                            }
                            else
                                UICtnLoadingScene3.Create(SceneType.MyVillage);
                        }
                        ), true).InOut();
                    }
                    else
                    {
                        // In the normal path the selector reloads its character list and then
                        // finishes creation for the new sequence.
                        int createdCharacterSequence = lobbyCharacterInfo._Sequence;

                        //캐릭터 생성 후 온 정보로 캐릭터 리스트 및 창을 세팅함.
                        UIFade.Create(new UIFade.UIFadeInfo(0.5f, 0.7f, 0f, 0.3f, null,              //밝아지는 효과.
                        () => { SingletonGameObjectBase<CharacterSelector>.Instance.SetCharacters(true); },                    
                        () => { SingletonGameObjectBase<CharacterSelector>.Instance.CharacterCreateComplete(createdCharacterSequence); }), true).InOut();
                    }
                }

            }
        }
    }    

    /// <summary>
    /// Sends the level and exp under the key "Level" with the CharacterLevelFix command.
    /// </summary>
    public void RequestChangeLevel (int level, int exp, Action<bool> afterEvent = null) {
		RequestChangePlayerLevel ( (int)Constants.Networks.Protocols.Character.CharacterLevelFix , "Level" , level , exp , afterEvent);
	}

	/// <summary>
	/// Same shape as RequestChangeLevel, but with the ParagonLevelFix command and the key
	/// "ParagonLevel".
	/// </summary>
	public void RequestChangeParagonLevel (int level, int exp, Action<bool> afterEvent = null) {
        RequestChangePlayerLevel( (int)Constants.Networks.Protocols.Character.ParagonLevelFix , "ParagonLevel" , level , exp , afterEvent);
	}

	/// <summary>
	/// Level and exp are packed into a two-element list under the given key. For example,
	/// RequestChangeLevel(30, 1200) sends "Level": [30, 1200] with the user and hero sequences.
	/// </summary>
	protected void RequestChangePlayerLevel ( int command , string key ,  int level, int exp, Action<bool> afterEvent = null ) {
		var param = new Dictionary<string, object>();
		param.Add (Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
		param.Add (Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
		
		ArrayList levelInfo = new ArrayList();
		levelInfo.Add(level);
		levelInfo.Add(exp);
		param.Add(key, levelInfo);

		int handler = NetworkManager.instance.SendRequest(command, param );
		SetProcessAfterEvent(handler, afterEvent);
	}

	/// <summary>
	/// The arguments go to MakeMoneyPaket in the order gem, gold, heroCoin, powder.
	/// RequestBuyStamina puts cash in that same first slot.
	/// </summary>
	public void RequestChangeMoney (int gem, int gold, int heroCoin ,int powder, Action<bool> afterEvent = null) {
		ArrayList moneyInfo = MakeMoneyPaket(gem, gold, heroCoin, powder);
		var param = new Dictionary<string, object>();
		param.Add (Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
		param.Add (Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
		param.Add("money", moneyInfo);

		int handler = NetworkManager.instance.SendRequest((int)Constants.Networks.Protocols.Character.CharacterMoneyFix, param);
		SetProcessAfterEvent(handler, afterEvent);
	}

	/// <summary>
	/// Asks to delete the character with the given sequence, showing the loading indicator until
	/// the callback runs.
	/// </summary>
	public void RequestDelCharacter(int charSeq, Action<bool> afterEvent = null)
	{
		ProtocolData protocolData = new ProtocolData();
		protocolData.AddData(Constants.Networks.ProtocolKey.ZenvalorID, SingletonBase<GameInfo>.Instance._userInfo._ZenvalorID);
		protocolData.AddData(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
		protocolData.AddData(Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
		protocolData.AddData(Constants.Networks.ProtocolKey.CharacterSeq, charSeq);
		
		int handler = NetworkManager.instance.SendRequest((int)Constants.Networks.Protocols.Character.DeleteCharacter, protocolData, true);

        //로딩 인디케이터 보여주기
        UILoadingIndicator.Show( 0f );
        afterEvent += HideLodingIndicator;
        SetProcessAfterEvent ( handler, afterEvent );
	}
	
	private void RecieveDelCharacter(Dictionary<string, object> receivedData)
	{
		// delSeq stays 0 when there is no data field or no character sequence key, and
		// DelCharacter is still called with 0.
		int delSeq = 0;
		if(receivedData.ContainsKey(Constants.Networks.ProtocolKey.DataField)) {
			Dictionary<string, object> dataField = receivedData[Constants.Networks.ProtocolKey.DataField] as Dictionary<string, object>;
			if( dataField.ContainsKey( Constants.Networks.ProtocolKey.CharacterSeq ) )
				delSeq = Convert.ToInt32( dataField[ Constants.Networks.ProtocolKey.CharacterSeq ] );
		}
		
		// The lobby list is changed before the fade, so the count read inside the fade already
		// reflects the deletion.
		LobbyCharacterManager.Instance.DelCharacter( delSeq );

		UIFade.Create(new UIFade.UIFadeInfo(0.5f, 0.7f, 0f, 0.3f, () =>
		{

			// Passes whether any characters remain. For example, deleting the last character
			// passes false.
			SingletonGameObjectBase<CharacterSelector>.Instance.SetCharacters(LobbyCharacterManager.Instance.GetLobbyCharacterCount() > 0);

		}, null), true).InOut();
	}
	
	/// <summary>
	/// Only sends the chosen sequence. The hero sequence is set when ReceiveInformLoginCharacter
	/// handles the reply.
	/// </summary>
	public void RequestInformLoginCharacter(int charSeq, Action<bool> afterEvent = null) {

		ProtocolData protocolData = new ProtocolData();
		protocolData.AddData(Constants.Networks.ProtocolKey.ZenvalorID, SingletonBase<GameInfo>.Instance._userInfo._ZenvalorID);
		protocolData.AddData(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
		protocolData.AddData(Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
		protocolData.AddData(Constants.Networks.ProtocolKey.CharacterSeq, charSeq);
		
		int handler = NetworkManager.instance.SendRequest((int)Constants.Networks.Protocols.Character.InformLoginCharacter, protocolData, true);
        SetProcessAfterEvent ( handler, afterEvent );
	}
	
	/// <summary>
	/// Sets up the chosen character as the hero. It sets the hero sequence, builds and creates the
	/// hero, and then loads money, stamina, inventory slots, skills, pets and tickets. The else at
	/// the bottom belongs to the data-field check.
	/// </summary>
	private void ReceiveInformLoginCharacter(Dictionary<string, object> receivedData) {
		if(receivedData.ContainsKey(Constants.Networks.ProtocolKey.DataField)) {
			Dictionary<string, object> dataField = receivedData[Constants.Networks.ProtocolKey.DataField] as Dictionary<string, object>;
			if( dataField != null )
			{
				// charSeq stays 0 when char_data is missing or not a dictionary. The skill and pet
				// sections below would then store their data under 0.
				int charSeq = 0;
				int hp = 0;
				
				CharacterInfo character = new CharacterInfo();

                if (dataField.ContainsKey("char_data"))
                {
                    Dictionary<string, object> charDataField = dataField["char_data"] as Dictionary<string, object>;
                    if (charDataField != null)
                    {
                        charSeq = Convert.ToInt32(charDataField[Constants.Networks.ProtocolKey.CharacterSeq]);
                        // The hero sequence is set before anything else, so later code and
                        // requests that read _HeroSeq see the new character.
                        SingletonGameObjectBase<CharacterManager>.Instance.SetHeroSeq(charSeq);
                        SingletonGameObjectBase<NtUniSdk.Unity3d.SdkU3dCallbackMessage>.Instance.UpdateUserInfo();

                        int[] levels = GameUtil.Level.GetLevels(charDataField);
                        // Exps are read per level group: entry i of the key table names the exp
                        // field for group i. A missing key leaves that exp at 0. For example,
                        // character_exp 500 with no paragon key gives {500, 0}.
                        int[] exps = new int[(int) GameUtil.Level.Group.Max];
                        string [] paragonLevelNexpKeys = new string[] { "character_exp", "character_paragonexp" };
                        for ( int i = 0 ; i < (int) GameUtil.Level.Group.Max ; ++i )
                        {
                            if ( charDataField.ContainsKey( paragonLevelNexpKeys[i] ) )
                                exps[i] = Convert.ToInt32( charDataField[paragonLevelNexpKeys[i]] );
                        }
                        // The CharacterInfo placeholder is replaced with the parsed sequence,
                        // class code, name, levels, exps and character_gs.
                        character = new CharacterInfo(
                                charSeq,
                                Convert.ToInt32( charDataField[ "character_code" ] ),
                                Convert.ToString(charDataField[ "character_name" ]),
                                levels,
                                exps,
                                Convert.ToInt32(charDataField[ "character_gs" ]));
                        int fieldIndex = 8;
                        // The stamina value is kept in hp and applied only later, through
                        // SetStaminaInfo, once the charge time has been set.
                        hp = Convert.ToInt32(charDataField[ "current_stamina" ]);
                        fieldIndex++;

                        //승급 재료 정보 세팅
                        ItemManager.Instance._ReinforceEquipController._mileage = Convert.ToInt32(charDataField["item_enchant_mileage"]);
                        fieldIndex++;

                        // The daily potion use count is only pushed to VipBenefitInfo when the key
                        // is present. Otherwise its earlier value stays.
                        int chargeStaminaCnt = 0;
                        if( charDataField.ContainsKey("stamina_potion_daily_use_count") )
                        {
                            chargeStaminaCnt = Convert.ToInt32( charDataField["stamina_potion_daily_use_count"] );
                            SingletonGameObjectBase<VipBenefitInfo>.Instance.UpdateChargeStaminaCount( chargeStaminaCnt );
                        }

                        // CreateHero has to come before the _Hero setters below (league coin, sync
                        // coin, gold buy count, gacha count, red ticket), because they all go
                        // through the hero it creates.
                        SingletonGameObjectBase<CharacterManager>.Instance.CreateHero(character);

                        // Gem is taken from the current user info, not from the reply, so SetMoney
                        // keeps the gem value and only replaces the other amounts.
                        int gem = GameInfo.Instance._userInfo._Gem._Value;
                        int gold = Convert.ToInt32(charDataField[ "gold" ]);
                        int heroCoin = Convert.ToInt32(charDataField[ "hero_coin" ]);
                        int powder = Convert.ToInt32(charDataField[ "fairy_powder" ]);
                        int premiumPowder = Convert.ToInt32(charDataField[ "luxury_fairy_powder" ]);
                        // 비동기 pvp 리그 코인
                        int asyncLeagueCoin = 0;
                        if (charDataField.ContainsKey("async_pvp_league_coin"))
                        {
                            asyncLeagueCoin = Convert.ToInt32(charDataField["async_pvp_league_coin"]);
                        }
                        // Unlike the optional counters further down, both PvP coins are always
                        // set, to 0 when their key is missing.
                        SingletonGameObjectBase<CharacterManager>.Instance._Hero.SetProperty_asyncLeagueCoin( asyncLeagueCoin );

                        // 동기 pvp 코인
                        int syncCoin = 0;
                        if (charDataField.ContainsKey("sync_pvp_coin"))
                        {
                            syncCoin = Convert.ToInt32(charDataField["sync_pvp_coin"]);
                        }
                        SingletonGameObjectBase<CharacterManager>.Instance._Hero.SetProperty_syncCoin(syncCoin);


                        // Money is set in one call with five amounts: gem, gold, hero coin, powder
                        // and premium powder.
                        SingletonBase<GameInfo>.Instance.SetMoney(gem, gold, heroCoin, powder, premiumPowder);

                        // These counters and mileages are only set when their keys are present;
                        // missing ones keep whatever the hero or InGamePurchaseManager already
                        // held.
                        if (charDataField.ContainsKey("gold_buy_count"))
                        {
                            SingletonGameObjectBase<CharacterManager>.Instance._Hero.SetGoldBuyCount(Convert.ToInt32(charDataField["gold_buy_count"]));
                        }
                        if(charDataField.ContainsKey("gacha_count")) {
                            SingletonGameObjectBase<CharacterManager>.Instance._Hero.SetGachaCount(Convert.ToInt32(charDataField["gacha_count"]));
                        }
                        if(charDataField.ContainsKey("red_ticket")) {
                            SingletonGameObjectBase<CharacterManager>.Instance._Hero.SetProperty_redticket( Convert.ToInt32(charDataField[ "red_ticket" ]) );
                        }
                        if (charDataField.ContainsKey("shop_equip_mileage"))
                        {
                            SingletonBase<InGamePurchaseManager>.Instance.SetEquipMileage(System.Convert.ToInt32(charDataField["shop_equip_mileage"]));
                        }
                        if (charDataField.ContainsKey("shop_sumon_mileage"))
                        {
                            SingletonBase<InGamePurchaseManager>.Instance.SetSumonMileage(System.Convert.ToInt32(charDataField["shop_sumon_mileage"]));
                        }

                        int bonusStamina = Convert.ToInt32(charDataField[ "bonus_stamina" ]);

                        // The charge time comes from a data table row. It is converted to float
                        // and then rounded to an int by Convert.ToInt32 before being stored.
                        float chargeTime = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( 800401006, "value" );

                        GameInfo.Instance._userInfo.SetStaminaChargeTime( Convert.ToInt32(chargeTime) );
                        
                        string staminaRemainTime = Convert.ToString( charDataField[ "stamina_refresh_remaintime" ] );

                        // The remaining-time string is turned into seconds by
                        // StaminaInfo.ConvertRemainTime, then applied together with the stamina
                        // value.
                        int remainSec = StaminaInfo.ConvertRemainTime( staminaRemainTime );

                        SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info.SetStaminaInfo(hp, remainSec);
						
						// The inventory is looked up for this character. If it is not a
						// CharacterInventory, the open-slot codes are skipped.
						CharacterInventory characterInventory = SingletonBase<ItemManager>.Instance.GetInventory(charSeq) as CharacterInventory;

						if(characterInventory != null)
						{
							// Each category's open slot code is only set when its key is present.
							// The key strings must match the server's exactly as written.
							if(charDataField.ContainsKey("euqip_inven_value"))
								characterInventory.GetInvenInfo(InventoryCategory.Equip).SetOpenSlotCode( Convert.ToInt32( charDataField["euqip_inven_value"]) );

							if(charDataField.ContainsKey("equip_piece_inven_value"))
								characterInventory.GetInvenInfo(InventoryCategory.Piece).SetOpenSlotCode( Convert.ToInt32( charDataField["equip_piece_inven_value"]) );

							if(charDataField.ContainsKey("resource_inven_value"))
								characterInventory.GetInvenInfo(InventoryCategory.Normal).SetOpenSlotCode( Convert.ToInt32( charDataField["resource_inven_value"]) );

							if(charDataField.ContainsKey("consumable_inven_value"))
								characterInventory.GetInvenInfo(InventoryCategory.Consumable).SetOpenSlotCode( Convert.ToInt32( charDataField["consumable_inven_value"]) );
						}

                        // The free revival count goes to VipBenefitInfo only when it is sent.
                        if (charDataField.ContainsKey("free_revival_count"))
                        {
                            int revivalCount = Convert.ToInt32(charDataField["free_revival_count"]);
                            SingletonGameObjectBase<VipBenefitInfo>.Instance._FreeReviveCount = revivalCount;
                        }

                        if (charDataField.ContainsKey("rune_inven_unlocked"))
                            SingletonBase<RuneManager>.Instance.SetRunePageUnLocked(Convert.ToString(charDataField["rune_inven_unlocked"]));
                    }


                    // Skills are stored per character sequence, so they use the charSeq parsed
                    // above.
                    if (dataField.ContainsKey( "char_skill" ))
                    {
                        ArrayList skillList = dataField["char_skill"] as ArrayList;

                        if (skillList != null)
                        {
                            CharacterSkillManager.Instance.SetSkillList(charSeq, skillList);
                        }
                    }

                    // Pet data is optional: equipped pets and stat conversion values are each
                    // applied only when present.
                    if (dataField.ContainsKey( "pet" ))
                    {
                        Dictionary<string, object> petDic = dataField[ "pet" ] as Dictionary<string, object>;

                        if (petDic != null)
                        {
                            if (petDic.ContainsKey( "equips" ))
                            {
                                ArrayList petList = petDic[ "equips" ] as ArrayList;

                                List<int> petCodeList = new List<int>();
                                // CreatePetInfoList returns the pet infos and fills petCodeList
                                // through ref. Both are then stored for this character.
                                List<PetInfo> petInfoList = PetInfo.CreatePetInfoList( petList , ref petCodeList );

                                PetManager.Instance.SetPetList( charSeq , petCodeList , petInfoList);
                            }
                            if (petDic.ContainsKey( "stats" ))
                            {
                                Dictionary<string , object> dataDic = petDic[ "stats" ] as Dictionary<string , object>;

                                if (dataDic != null)
                                {
                                    // The four conversion stats are read by direct index, so a
                                    // stats dictionary must contain hp, mp, atk and def.
                                    int conversionHP = Convert.ToInt32( dataDic[ "hp" ] );
                                    int conversionMP = Convert.ToInt32( dataDic[ "mp" ] );
                                    int conversionAtk = Convert.ToInt32( dataDic[ "atk" ] );
                                    int conversionDef = Convert.ToInt32( dataDic[ "def" ] );

                                    PetManager.Instance.SetPetStatConversionValuse( charSeq , conversionHP , conversionMP , conversionAtk,  conversionDef );
                                }
                            }
                        }
                    }

                    // The ticket setup reads the whole data field, the same call
                    // ReceiveInformStagesData makes.
                    SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._InstantStageTicket.Setup( dataField );


                }
            }
        }
		else {
			// A reply with no data field is logged and reported to the server through userProtocol
			// with the InvalidField error. The report includes the current hero sequence.
			UnityEngine.Debug.LogError(GetType().Name + " ReceiveInformLoginCharacter() : unexceptable character sequence " + SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq );
			ProtocolManager.Instance.userProtocol.RequestSendError((int)Constants.Networks.Error.InvalidField, "unexceptable character sequence " + SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq , null);
		}
	}
	
	/// <summary>
	/// Overload that sends no gold or cash payment.
	/// </summary>
	public void RequestBuyStamina(int chargeStamina, Action<bool> afterEvent = null) {
		RequestBuyStamina(chargeStamina, 0, 0, afterEvent);
	}
	public void RequestBuyStamina(int chargeStamina, int gold, int cash, Action<bool> afterEvent = null) {
		int charSeq = SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq;
		
		// Cash fills the first money slot, the same position RequestChangeMoney uses for gem.
		ArrayList moneyInfo = MakeMoneyPaket(cash, gold, 0, 0);
		
		var param = new Dictionary<string, object>();
		param.Add (Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
		param.Add (Constants.Networks.ProtocolKey.CharacterSeq, charSeq);
		// The stamina to add is sent under the key current_stamina, next to the money list.
		param.Add("current_stamina", chargeStamina);
		param.Add("money", moneyInfo);
		
		int handler = NetworkManager.instance.SendRequest((int)Constants.Networks.Protocols.Character.StaminaPlus, param);
		SetProcessAfterEvent(handler, afterEvent);
	}
	
	/// <summary>
	/// Sends the VIP value, the reward list string, a cash amount and the item rows under the
	/// Indemnity command. The reply goes through ReceiveVipReward.
	/// </summary>
	public void RequestChangeIndemnity (int vip, int cash, string rewardList, TempItemInfo [] itemInfoList, Action<bool> afterEvent = null) {
		int userSeq = SingletonBase<GameInfo>.Instance._userInfo._Sequence;
		int charSeq = SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq;
		
		ArrayList moneyInfo = MakeMoneyPaket(cash, 0, 0, 0);

		var param = new Dictionary<string, object>();
		param.Add (Constants.Networks.ProtocolKey.UserSeq, userSeq);
		param.Add (Constants.Networks.ProtocolKey.CharacterSeq, charSeq);
		param.Add("Indemnity", rewardList);
		param.Add("Vip", vip);
		param.Add("money", moneyInfo);
		
		ArrayList itemList = new ArrayList();
		
		if(itemInfoList != null && itemInfoList.Length > 0) {
			// Each item row is [sequence, code, amount, options...]. For example, an item with two
			// options gives a five-element row.
			for(var i=0;i<itemInfoList.Length;i++) {
				ArrayList eachItemInfo = new ArrayList();
				eachItemInfo.Add(itemInfoList[i]._ItemSequence);
				eachItemInfo.Add(itemInfoList[i]._ItemCode);
				eachItemInfo.Add(itemInfoList[i]._Amount);
				
				// _options is read for every item, so each TempItemInfo needs a non-null options
				// array.
				for(var j=0;j<itemInfoList[i]._options.Length;j++) {
					eachItemInfo.Add(itemInfoList[i]._options[j]);
				}
				itemList.Add(eachItemInfo);
			}
		}
		
		// "Item" is always sent, as an empty list when there are no items.
		param.Add("Item", itemList);
		
		int handler = NetworkManager.instance.SendRequest((int)Constants.Networks.Protocols.Character.Indemnity, param);

        //로딩 인디케이터 보여주기
        UILoadingIndicator.Show( 0f );
        afterEvent += HideLodingIndicator;
		SetProcessAfterEvent(handler, afterEvent);
	}
	
	/// <summary>
	/// Splits the items into item rows and post rows by code prefix, then sends both lists with the
	/// VIP value under the Reward command.
	/// </summary>
	public void RequestChangeReward (int vip, TempItemInfo [] itemInfoList, Action<bool> afterEvent = null) {
		int userSeq = SingletonBase<GameInfo>.Instance._userInfo._Sequence;
		int charSeq = SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq;

		var param = new Dictionary<string, object>();
		param.Add (Constants.Networks.ProtocolKey.UserSeq, userSeq);
		param.Add (Constants.Networks.ProtocolKey.CharacterSeq, charSeq);
		param.Add("Vip", vip);
		
		ArrayList itemList = new ArrayList();
		ArrayList postList = new ArrayList();

		if(itemInfoList != null && itemInfoList.Length > 0) {
			for(var i=0;i<itemInfoList.Length;i++) {
				ArrayList eachItemInfo = new ArrayList();	

				// The first six characters of the item code's decimal form choose the branch.
				string postType = itemInfoList[i]._ItemCode.ToString().Substring(0, 6);

				switch(postType) {
				case "140410": // post id
					// Post rows carry only code and amount. Item rows in the default branch carry
					// sequence, code, amount and options.
					eachItemInfo.Add(itemInfoList[i]._ItemCode);
					eachItemInfo.Add(itemInfoList[i]._Amount);
					postList.Add(eachItemInfo);
					break;
				default:
					eachItemInfo.Add(itemInfoList[i]._ItemSequence);
					eachItemInfo.Add(itemInfoList[i]._ItemCode);
					eachItemInfo.Add(itemInfoList[i]._Amount);
					
					for(var j = 0; j < itemInfoList[i]._options.Length; j++) {
						eachItemInfo.Add(itemInfoList[i]._options[j]);
					}
					itemList.Add(eachItemInfo);
					break;
				}
			}
		}
		
		// Both lists are always sent, empty when no item falls into them.
		param.Add("Item", itemList);
		param.Add("Post", postList);
		
		int handler = NetworkManager.instance.SendRequest((int)Constants.Networks.Protocols.Character.Reward, param);

        //로딩 인디케이터 보여주기
        UILoadingIndicator.Show( 0f );
        afterEvent += HideLodingIndicator;
		SetProcessAfterEvent(handler, afterEvent);
	}

	/// <summary>
	/// Asks to rename the current hero to the given name.
	/// </summary>
	public void RequestRename ( string rename , Action<bool> callback = null)
	{
		// A null or empty name is logged and the method returns before showing the indicator or
		// sending. The callback is never called in that case.
		if (string.IsNullOrEmpty (rename))
		{
			UnityEngine.Debug.LogError("rename is null or empty");
			return;
		}
		//로딩 인디케이터 보여주기
		UILoadingIndicator.Show( 0f );
		// The indicator is shown and its hide step linked before the payload is built, so both are
		// in place by the time the request goes out.
		callback += HideLodingIndicator;

		var param = new Dictionary<string, object>();
		param.Add (Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
		param.Add (Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
		
		param.Add("Rename", rename);
		
		int handler = NetworkManager.instance.SendRequest( (int)Constants.Networks.Protocols.Character.Rename , param );
		SetProcessAfterEvent(handler, callback);
	}

	/// <summary>
	/// Sends a recommendation for another player by name, with a fixed one-row post and localized
	/// title and text strings.
	/// </summary>
	public void RequestRecommendFriend(string otherName, Action<bool> afterEvent = null) {
		var param = new Dictionary<string, object>();
		param.Add (Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
		param.Add("OtherName", otherName);
		
		ArrayList postList = new ArrayList();
		// The post is one fixed four-value row; only its type comes from an enum.
		postList.Add((int)Constants.GiftboxType.Item); //type
		postList.Add(0); //code
		postList.Add(10); //amount
		postList.Add(0);  //account
		param.Add("Post", postList);
		
		ArrayList textList = new ArrayList();
		// Title and body come from the same string ID through the subtitle and ment lookups.
		textList.Add(LocalizationUtil.GetSubTitle( GameUtil.StringKey.ReferenceCoin.STRING_ID ) );
		textList.Add(LocalizationUtil.GetMent( GameUtil.StringKey.ReferenceCoin.STRING_ID ) );
		param.Add("Text", textList);
		
		int handler = NetworkManager.instance.SendRequest((int)Constants.Networks.Protocols.Character.RecommendFriend, param);
		SetProcessAfterEvent(handler, afterEvent);
	}

	/// <summary>
	/// Sends the reward for a recommendation as one post row plus a title and body, with the
	/// indicator shown until the callback runs.
	/// </summary>
	public void RequestRewardRecommend (string indemnity, string textTitle, string textMent, int itemType, int itemCode, int itemAmount, bool isAccumulated, Action<bool> afterEvent = null) {
		var param = new Dictionary<string, object>();
		param.Add (Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
		param.Add("Indemnity", indemnity);
		
		ArrayList postList = new ArrayList();
		postList.Add(itemType);
		postList.Add(itemCode);
		postList.Add(itemAmount);
		// The bool is sent as 1 or 0 in the last slot of the post row.
		postList.Add(isAccumulated == true ? 1 : 0);
		param.Add("Post", postList);
		
		ArrayList textList = new ArrayList();
		textList.Add(textTitle);
		textList.Add(textMent);
		param.Add("Text", textList);

		//로딩 인디케이터 보여주기
		UILoadingIndicator.Show( 0f );
		afterEvent += HideLodingIndicator;
		
		int handler = NetworkManager.instance.SendRequest((int)Constants.Networks.Protocols.Character.RecommendFriendReward, param);
		SetProcessAfterEvent(handler, afterEvent);
	}

	/// <summary>
	/// Sends only the user sequence and shows the indicator until the callback runs.
	/// </summary>
	public void RequestCheckRecommend (Action<bool> afterEvent = null) {
		var param = new Dictionary<string, object>();
		param.Add (Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);

		//로딩 인디케이터 보여주기
		UILoadingIndicator.Show( 0f );
		afterEvent += HideLodingIndicator;
		
		int handler = NetworkManager.instance.SendRequest((int)Constants.Networks.Protocols.Character.CheckRecommendFriend, param);
		SetProcessAfterEvent(handler, afterEvent);
	}

	/// <summary>
	/// Asks the server to make the given character the representative one.
	/// </summary>
	public void RequestRepresentCharacter( int charSeq , Action<bool> afterEvent = null ) {
        ProtocolData protocolData = new ProtocolData();
		protocolData.AddData(Constants.Networks.ProtocolKey.ZenvalorID, SingletonBase<GameInfo>.Instance._userInfo._ZenvalorID);
		protocolData.AddData(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
		protocolData.AddData(Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
		protocolData.AddData(Constants.Networks.ProtocolKey.CharacterSeq, charSeq);

        // The requested sequence is kept in user info because the reply carries only a return
        // code. ReceiveRepresentCharacter reads it back, and the field holds only the most recent
        // request's value.
        SingletonBase<GameInfo>.Instance._userInfo._TempRequestRepresentCharSeq = charSeq;

        //로딩 인디케이터 보여주기
        UILoadingIndicator.Show( 0f );
        afterEvent += HideLodingIndicator;
		
		int handler = NetworkManager.instance.SendRequest((int)Constants.Networks.Protocols.Character.RepresentCharacter, protocolData, true);
		SetProcessAfterEvent(handler, afterEvent);
	}

	/// <summary>
	/// Completes a represent request from its return code alone, using the sequence stored by
	/// RequestRepresentCharacter.
	/// </summary>
	private void ReceiveRepresentCharacter(Dictionary<string, object> receivedData) {
		/**
		 * 캐릭터 바꾸기에서 result가 1이면 정상 0은 오류
		 */ 
		if(receivedData.ContainsKey(Constants.Networks.ProtocolKey.ReturnCode)) {
			int isUpdateChar = Convert.ToInt32(receivedData[Constants.Networks.ProtocolKey.ReturnCode]);
			// Only 1 applies the change. Any other value leaves the represent sequence and the
			// selection UI unchanged.
			if(isUpdateChar == 1) {
                int charSeq = SingletonBase<GameInfo>.Instance._userInfo._TempRequestRepresentCharSeq;
                // The stored sequence becomes the represent sequence, and the selection window is
                // refreshed to show it.
                SingletonBase<GameInfo>.Instance._userInfo.SetRepresentCharSeq( charSeq );

                SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer( UICharacterSelect.GetDefaultName() );
			}
		}
	}

}
