/*
 * Client side of the stage network protocol. Each Request method packs the ZenvalorID, user
 * sequence, server id and hero sequence, plus any request-specific fields, into a ProtocolData and
 * sends it under a numeric command. It then ties the caller's callback to the returned packet id,
 * and Process routes each reply by its command value to the matching Receive handler. Replies are
 * applied to shared singletons: ItemDropManager holds the per-run drop, treasure-box,
 * clear-experience and clear-reward tables; the hero holds experience, stamina and instant-stage
 * tickets; GameInfo holds the currencies. A normal run goes start, clear, then reward: the start
 * reply resets and fills ItemDropManager, the clear request reads treasure-box flags and the entry
 * index back from it, and the reward request reads the selected clear reward from it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using OBTARIX;

/// <summary>
/// Each Request method pairs with a Receive handler through the command value the reply carries;
/// SetProcessAfterEvent, inherited from ProtocolBase, links the caller's callback to a sent packet
/// id.
/// </summary>
public class StageProtocol : ProtocolBase
{
    private static Dictionary<string, int> _dicRewardPostfixCode;
    private static Dictionary<string, int> _dicRewardPostfixCode2;

    public StageProtocol()
    {

    }

    public override void Error(Dictionary<string, object> receivedData)
    {
    }

    public override void Process(System.Collections.Generic.Dictionary<string, object> receivedData)
    {
        // base.Process runs before the dispatch, so whatever ProtocolBase does with a reply
        // happens before any stage handler touches the data.
        base.Process(receivedData);

        // Convert.ToInt32 accepts whatever boxed numeric or string value the reply dictionary
        // holds; a reply without the command key throws KeyNotFoundException here before any
        // handler runs.
        Constants.Networks.Protocols.Stage protocol = (Constants.Networks.Protocols.Stage)System.Convert.ToInt32(receivedData[Constants.Networks.ProtocolKey.Command]);


        // Commands without a case fall through with no effect, since there is no default branch.
        switch (protocol)
        {
            case Constants.Networks.Protocols.Stage.InstantStage:
                ReceiveInstantStage(receivedData);
                break;
            case Constants.Networks.Protocols.Stage.StartStage:
                ReceiveStartStage(receivedData);
                break;
            case Constants.Networks.Protocols.Stage.ClearStage:
                ReceiveStageClear(receivedData);
                break;
            case Constants.Networks.Protocols.Stage.RewardStage:
                ReceiveClearReward(receivedData);
                break;
            case Constants.Networks.Protocols.Stage.Revive:
                ReceiveRevive(receivedData);
                break;
            case Constants.Networks.Protocols.Stage.BuyStageTicket:
                ReceiveBuyStageTicket(receivedData);
                break;
            case Constants.Networks.Protocols.Stage.BuyInstantTicket:
                ReceiveBuyInstantTicket(receivedData);
                break;
            //2020. 07. 22 챕터 시작 시 interacation 표시. 
            case Constants.Networks.Protocols.Stage.IntroWatched:
                ReceiveChapterIntroWatched(receivedData);
                break;
        }
    }
    
    /// <summary>
    /// Applies a reply's "drop_item" block to the hero's inventory and returns what changed. Four
    /// inventory lists are walked in fixed order, and each entry is looked up by serial code. A new
    /// serial is created and returned whole. A known serial is re-created over the existing item
    /// and returned as a clone whose amount is only the increase. Returns null, not an empty list,
    /// when "drop_item" is missing or is not a dictionary.
    /// </summary>
    List<ItemBase> SetRewardItems(Dictionary<string, object> data)
    {
        if(!data.ContainsKey("drop_item") )
        {
            Debug.LogError("not contains drop_item");
            return null;
        }

        Dictionary<string, object> dropInfo = data["drop_item"] as Dictionary<string, object>;
        // The hero sequence is read once, so every item in this reply is attributed to the same
        // character.
        int _charSeq = CharacterManager.Instance._HeroSeq;

        // Array position defines the inventory category through (InventoryCategory)(i + 1):
        // item_inven maps to 1, piece_inven to 2, material_inven to 3 and consumable_inven to 4,
        // so reordering this array changes where items are stored.
        string[] aryItemKey = new string[] { "item_inven", "piece_inven", "material_inven", "consumable_inven" };

        if (dropInfo == null)
        {
            Debug.LogError("dropinfo is null");
            return null;
        }

        List<ItemBase> changedItem = new List<ItemBase>();

        for (int i = 0; i < aryItemKey.Length; i++)
        {
            if(!dropInfo.ContainsKey(aryItemKey[i]) )
            {
                continue;
            }

            // A missing key, or a value that is not an ArrayList, skips only that category and not
            // the whole drop.
            ArrayList itemList = dropInfo[aryItemKey[i]] as ArrayList;
            if (itemList == null)
            {
                continue;
            }
            for (int j = 0; j < itemList.Count; j++)
            {
                Dictionary<string, object> itemInfo = itemList[j] as Dictionary<string, object>;

                if (itemInfo == null)
                {
                    Debug.LogError("itemInfo is null");
                    continue;
                }

                // serial_code is read without a ContainsKey check, so an entry without it throws
                // KeyNotFoundException.
                ItemBase item = ItemManager.Instance.GetItem(_charSeq, System.Convert.ToString(itemInfo["serial_code"]));

                if (item == null)
                {
                    item = ItemManager.Instance.CreateAndAddItem(_charSeq, itemInfo, (InventoryCategory)(i + 1));

                    changedItem.Add(item);
                }
                else
                {
                    // The old amount is captured and the item cloned before CreateAndAddItem runs,
                    // because the amount read back after that call is the new total and the
                    // earlier one would otherwise be lost.
                    int diffCount = item._Amount;
                    ItemBase diffItem = item.Clone();

                    item = ItemManager.Instance.CreateAndAddItem(_charSeq, itemInfo, (InventoryCategory)(i + 1));

                    // The returned entry holds only the gain: if the hero held 5 and the amount
                    // read after the update is 8, diffItem is set to 8 - 5 = 3.
                    diffItem.SetAmount(item._Amount - diffCount);

                    changedItem.Add(diffItem);
                }

              
            }

        }

        return changedItem;
    }

    /// <summary>
    /// Feeds one owner's drop list from the start-stage reward info into the stage drop table, then
    /// builds that owner's drop order. The key picks the owner: "subboss" and "boss" map to their
    /// own owners, and any other key, including "monster", maps to Monster. Nothing happens when
    /// the data or the stage drop table is null, the key is absent, the value is not an ArrayList
    /// or the list is empty.
    /// </summary>
    void SetDropInfo(Dictionary<string, object> data, string InfoKey)
    {
        if (data == null)
            return;

        if (SingletonGameObjectBase<ItemDropManager>.Instance._StageDropInfo == null)
            return;

        if( data.ContainsKey(InfoKey) )
        {
            ArrayList infoList = data[InfoKey] as ArrayList;
            if(infoList != null)
            {
                if (infoList.Count <= 0)
                    return;

                Drop.DropOwner nowOwner = Drop.DropOwner.Monster;
                if( InfoKey == "subboss" )
                {
                    nowOwner = Drop.DropOwner.SubBoss;
                }
                else if( InfoKey == "boss" )
                {
                    nowOwner = Drop.DropOwner.Boss;
                }

                int itemCode = -1;
                int itemCount = 0;
                for(int i=0; i<infoList.Count; i++)
                {
                    Dictionary<string, object> itemInfo = infoList[i] as Dictionary<string, object>;
                    if (itemInfo == null)
                        continue;

                    // Each entry yields one code and count through GetItemInfo; an entry with none
                    // of the recognised keys is still added, with code -1 and count 0.
                    GetItemInfo(itemInfo, out itemCode, out itemCount);                    
                    SingletonGameObjectBase<ItemDropManager>.Instance._StageDropInfo.AddDropItem(nowOwner, itemCount, itemCode);
                }

                // The order is built once per owner, after all of its entries have been added, so
                // this call sees that owner's complete list.
                SingletonGameObjectBase<ItemDropManager>.Instance._StageDropInfo.MakeDropOrder(nowOwner);
            }
        }
    }

    /// <summary>
    /// Adds one clear-reward slot to the clear-reward table. The slot value must be a dictionary; a
    /// missing key or a value of another type leaves that slot out, so the table can hold fewer
    /// than four entries. Nothing is added when the data or the clear-reward table is null.
    /// </summary>
    void SetCrearRewardInfo(Dictionary<string, object> data, string InfoKey)
    {
        if (data == null)
            return;

        if (SingletonGameObjectBase<ItemDropManager>.Instance._StageClearRewardInfo == null)
            return;

        if (data.ContainsKey(InfoKey))
        {
            Dictionary<string, object> itemInfo = data[InfoKey] as Dictionary<string, object>;
            if (itemInfo == null)
                return;

            int itemCode = -1;
            int itemCount = 0;

            int itemImageKey = 0;
            int itemGrade = 0;
            string itemName = string.Empty;

            GetClearItemInfo(itemInfo, out itemImageKey, out itemCode, out itemCount, out itemGrade, out itemName);
            SingletonGameObjectBase<ItemDropManager>.Instance._StageClearRewardInfo.AddDropItem(itemImageKey, itemCode, itemCount, itemGrade, itemName);
        }
    }

    /// <summary>
    /// Decides which reward kind an entry describes by checking keys in a fixed priority order:
    /// gold, herocoin, gem, powder, then reward. The first key present wins, so an entry holding
    /// both "gem" and "reward" counts as gem. Returns an empty string for null data or when no key
    /// matches, which no case in the callers' switches handles, so their defaults stay.
    /// </summary>
    string GetRewardType(Dictionary<string, object> data)
    {
        if (data != null)
        {
            string[] checkKeys = new string[] { "gold", "herocoin", "gem", "powder", "reward" };

            for(int i=0; i<checkKeys.Length; i++)
            {
                if( data.ContainsKey(checkKeys[i]) )
                {
                    return checkKeys[i];
                }
            }
        }

        return string.Empty;
    }

    /// <summary>
    /// Returns -1 when the dictionary is null or the key is absent. Several callers test
    /// ContainsKey first so that -1 never replaces their own default of 0. A value Convert.ToInt32
    /// cannot convert throws instead.
    /// </summary>
    int GetConvertInt(Dictionary<string, object> data, string key)
    {
        if( data != null )
        {
            if( data.ContainsKey(key) )
            {
                return System.Convert.ToInt32(data[key]);
            }
        }

        return -1;
    }

    /// <summary>
    /// Turns one drop entry into an item code and count for the stage drop table. Each currency
    /// maps to its own fixed item code, with the count read from the currency key itself; powder
    /// uses code 0. A "reward" entry carries its own item code and reads its count from
    /// "reward_count". Example: {"gold": 120} gives the gold code and count 120, while {"reward":
    /// X} without "reward_count" gives code X and count -1 from GetConvertInt.
    /// </summary>
    void GetItemInfo( Dictionary<string, object> data, out int ItemCode, out int ItemCount)
    {
        // Defaults are assigned first because out parameters must be set on every path; they are
        // also what an unrecognised or null entry returns.
        ItemCode = -1;
        ItemCount = 0;
        if (data != null)
        {
            string type = GetRewardType(data);
            switch (type)
            {
                case "gold":
                    ItemCode = 100210001;
                    ItemCount = GetConvertInt(data, type);
                    break;
                case "herocoin":
                    ItemCode = 100210003;
                    ItemCount = GetConvertInt(data, type);
                    break;
                case "gem":
                    ItemCode = 100210002;
                    ItemCount = GetConvertInt(data, type);
                    break;
                case "powder":
                    ItemCode = 0;
                    ItemCount = GetConvertInt(data, type);
                    break;
                case "reward":
                    ItemCode = GetConvertInt(data, type);
                    ItemCount = GetConvertInt(data, "reward_count");
                    break;

            }
        }
    }

    /// <summary>
    /// Turns one clear-reward entry into display data. Currency entries get a fixed image key,
    /// their amount from the currency key and a localized name, and leave ItemCode at 0. A "reward"
    /// entry leaves ImageKey at -1, reads its code and count, and looks up grade and name in the
    /// item table only when the code is positive. Unrecognised entries keep all the defaults.
    /// </summary>
    void GetClearItemInfo(Dictionary<string, object> data, out int ItemCode, out int ImageKey, out int ItemCount, out int Grade, out string Name)
    {
        ItemCode = 0;
        ImageKey = -1;
        ItemCount = 0;
        Grade = 0;
        Name = string.Empty;

        if (data != null)
        {
            string type = GetRewardType(data);
            switch (type)
            {
                case "gold":
                    ImageKey = 150021;  // 박스 1 이미지 개수
                    ItemCount = GetConvertInt(data, type);
                    Name = LocalizationUtil.GetName(902101002);
                    break;
                case "herocoin":
                    ImageKey = 150026;  // 좋은 느낌 500골드
                    ItemCount = GetConvertInt(data, type);
                    Name = LocalizationUtil.GetName(902101003);
                    break;
                case "gem":
                    ImageKey = 150022; // 박스 2 이미지 개수
                    ItemCount = GetConvertInt(data, type);
                    Name = LocalizationUtil.GetName(902101001);
                    break;
                case "powder":
                    ImageKey = 160004;  // 땀방울
                    ItemCount = GetConvertInt(data, type);
                    Name = LocalizationUtil.GetName(902101004);
                    break;
                case "reward":
                    ItemCode = GetConvertInt(data, type);
                    ItemCount = GetConvertInt(data, "reward_count");

                    // A missing "reward" key yields -1, and zero is excluded too, so the table
                    // lookup is skipped and the name stays empty with grade 0.
                    if (ItemCode > 0)
                    {
                        ItemTableInfo info = new ItemTableInfo(ItemCode);
                        if (info != null)
                        {
                            Grade = info.GradeInt;
                            Name = info.ItemName;
                        }
                    }
                    break;

            }
        }
    }

    /// <summary>
    /// Sends stageCode and buyADTicket (unchanged, as buy_ticket) under command 90000.
    /// ReceiveInstantStage handles the reply, and afterEvent is registered against the packet id
    /// that SendRequest returns.
    /// </summary>
    public void RequestInstantStage(int stageCode, int buyADTicket, System.Action<bool> afterEvent = null)
    {
        var protocolData = new ProtocolData();

        // These four identity fields head every request in this class, in this order.
        protocolData.AddData(Constants.Networks.ProtocolKey.ZenvalorID, GameInfo.Instance._userInfo._ZenvalorID);
        protocolData.AddData(Constants.Networks.ProtocolKey.UserSeq, GameInfo.Instance._userInfo._Sequence);
        protocolData.AddData(Constants.Networks.ProtocolKey.ServerID, GameInfo.Instance._userInfo._ServerID);

        protocolData.AddData(Constants.Networks.ProtocolKey.CharacterSeq, CharacterManager.Instance._HeroSeq);
        
        protocolData.AddData("stage_code", stageCode);

        protocolData.AddData("buy_ticket", buyADTicket);

        var packetId = NetworkManager.instance.SendRequest(90000, protocolData, true);

        SetProcessAfterEvent(packetId, afterEvent);

    }

    /// <summary>
    /// Applies an instant-stage reply as a finished stage in one pass. It records the clear and
    /// sets up tickets, gold, items and experience, opens the result popup with before-and-after
    /// level progress, and finally refreshes stamina and the ticket UI. The required fields
    /// drop_item, clear_xp, stage_code and current_stamina, and clear_xp being a dictionary, are
    /// all checked before the first state change, so a reply missing any of them changes nothing.
    /// </summary>
    void ReceiveInstantStage(System.Collections.Generic.Dictionary<string, object> receivedData)
    {
        if( receivedData.ContainsKey(Constants.Networks.ProtocolKey.ReturnCode)  ) 
        {
            int returnCode = System.Convert.ToInt32(receivedData[Constants.Networks.ProtocolKey.ReturnCode]);
            // Return code 3009 ends handling silently, before the data field is read; any other
            // return code continues into normal processing.
            if ( returnCode == 3009 )
            {
                return;
            }
        }

        if (!receivedData.ContainsKey(Constants.Networks.ProtocolKey.DataField))
        {
            Debug.LogError("data field is not contains");
            return;
        }

        Dictionary<string, object> data = receivedData[Constants.Networks.ProtocolKey.DataField] as Dictionary<string, object>;
        if(data == null)
        {
            Debug.LogError("data is null");
            return;
        }

        if( !data.ContainsKey("drop_item") )
        {
            Debug.LogError("not contains : drop_item");
            return;
        }

        if (!data.ContainsKey("clear_xp"))
        {
            Debug.LogError("not contains : clear_xp");
            return;
        }
        
        if (!data.ContainsKey("stage_code"))
        {
            Debug.LogError("not contains : stage_code");
            return;
        }

        if (!data.ContainsKey("current_stamina"))
        {
            Debug.LogError("not contains : current_stamina");
            return;
        }

        int stageCode = GetConvertInt(data, "stage_code");
        int normalExp = 0;
        int paragonExp = 0;
        int gold = 0;

        Dictionary<string, object> exp = data["clear_xp"] as Dictionary<string, object>;
        if( exp == null )
        {
            Debug.LogError("expinfo is null");
            return;
        }

        if( exp.ContainsKey("normal") )
        {
            normalExp = GetConvertInt(exp, "normal");
        }

        // Paragon experience is read only when normal experience is zero or absent, so at most one
        // kind of experience is used from a reply.
        if( normalExp == 0 && exp.ContainsKey("paragon") )
        {
            paragonExp = GetConvertInt(exp, "paragon");
        }

        if( data.ContainsKey("clear_gold") )
        {
            gold = GetConvertInt(data, "clear_gold");
        }

        //스테미너 정보
        int stamina = GetConvertInt(data, "current_stamina");
        int firstStaminaTime = 0;
        if (data.ContainsKey("stamina_refresh_remaintime"))
        {
            string strTime = System.Convert.ToString(data["stamina_refresh_remaintime"]);
            // The remaining time arrives as a string and is converted by
            // StaminaInfo.ConvertRemainTime; without the key, the first refresh time stays 0.
            firstStaminaTime = StaminaInfo.ConvertRemainTime(strTime);
        }

        // Ticket data is set up from the same reply dictionary here, while the matching UI refresh
        // waits until the end of the method.
        CharacterManager.Instance._Hero._Info._InstantStageTicket.Setup(data);


        AchievementManager.Instance.UpdateAchieveInfoStageClear(stageCode, false);

        // The clear is recorded first and the per-stage info fetched afterwards; if no info exists
        // for this code, only its field update is skipped.
        StageManager.Instance.UpdateStageClear(stageCode);
        StageInfo stageInfo = StageManager.Instance.GetStageClearInfo(stageCode);
        if (stageInfo != null)
        {
            stageInfo.UpdateStageInfo(data);
        }
        GameInfo.Instance.AddGold(gold);

        List<ItemBase> changedItemList = SetRewardItems(data);

        // The level type follows the experience actually received: any positive paragon amount
        // selects Paragon with that amount, otherwise Normal with the normal amount.
        LevelType level = 0 < paragonExp ? LevelType.Paragon : LevelType.Normal;
        int addExp = level == LevelType.Paragon ? paragonExp : normalExp;

        // Level and ratio are sampled before and after the experience is applied, to feed the
        // popup's progress display; preExpPercent is the starting bar, so a ratio of 0.8 becomes
        // 80.
        int preLevel = CharacterManager.Instance._Hero._Info.GetLevel(level);
        float preExp = CharacterManager.Instance._Hero._LevelDatas[level]._ExpRatio;
        int preExpPercent = Mathf.RoundToInt(preExp * 100);

        // The experience is queued, then applied and levelled at once, using the same apply and
        // level-up pair that ReceiveStageClear uses for experience gathered during play.
        CharacterManager.Instance._Hero.AddDelayUpdateExp(addExp, level, true);
        CharacterManager.Instance._Hero.ApplyDelayDeltaExp(level);
        CharacterManager.Instance._Hero.ApplyLevelUp(level);

        int postLevel = CharacterManager.Instance._Hero._Info.GetLevel(level);
        float postExp = CharacterManager.Instance._Hero._LevelDatas[level]._ExpRatio;

        // Each level gained adds 1 to the new ratio, so the difference spans level boundaries.
        // Example: ratio 0.8 before, one level gained and ratio 0.3 after; postExp becomes 1.3 and
        // postExpPercent is round((1.3 - 0.8) * 100) = 50.
        int diffLevel = postLevel - preLevel;
        for (int i = 0; i < diffLevel; i++)
            postExp++;

        int postExpPercent = Mathf.RoundToInt((postExp - preExp) * 100);

        // One false flag per changed item, so the popup receives a new-item list of matching
        // length with nothing marked as new.
        List<bool> newItemIcons = new List<bool>();
        for (int i = 0; i < changedItemList.Count; i++)
            newItemIcons.Add(false);

        UIStageInstantComplete.Create(level, changedItemList, newItemIcons, gold, addExp, preLevel, preExpPercent, postExpPercent,stageCode);

        //2019.08.10 >>. 캐릭터에 정보가 갱신된 후에 UI가 업데이트 되어야 하는데, 캐릭터의 인스턴스를 불러오기 전에 UI를 업데이트 하는 문제점이 있었습니다. UI Update 함수를 불러오기 앞으로 이동시켰습니다.
        if (CharacterManager.Instance._Hero == null)
            return;

        if (CharacterManager.Instance._Hero._Info._InstantStageTicket == null)
            return;

        // Stamina and the ticket UI are refreshed last, after the popup has been created.
        CharacterManager.Instance._Hero._Info.SetStaminaInfo(stamina, firstStaminaTime);
        CharacterManager.Instance._Hero._Info._InstantStageTicket.RefreshStageInstantUIs();
        //<<.

    }

    /// <summary>
    /// Starts a stage run under command 90001. Buff codes are reduced to use flags: any positive
    /// code sends 1, and zero or a negative code sends 0; the buff codes themselves are read back
    /// from the reply. The stage code goes to StageManager right after the send, before any reply
    /// arrives.
    /// </summary>
    public void RequestStartStage(int stageCode, int buff1Code, int buff2Code, int BuyTicket, System.Action<bool> afterEvent = null)
    {
        var protocolData = new ProtocolData();

        protocolData.AddData(Constants.Networks.ProtocolKey.ZenvalorID, GameInfo.Instance._userInfo._ZenvalorID);
        protocolData.AddData(Constants.Networks.ProtocolKey.UserSeq, GameInfo.Instance._userInfo._Sequence);
        protocolData.AddData(Constants.Networks.ProtocolKey.ServerID, GameInfo.Instance._userInfo._ServerID);

        protocolData.AddData(Constants.Networks.ProtocolKey.CharacterSeq, CharacterManager.Instance._HeroSeq);

        protocolData.AddData("stage_code", stageCode);
        protocolData.AddData("buff1_use", buff1Code > 0 ? 1 : 0);
        protocolData.AddData("buff2_use", buff2Code > 0 ? 1 : 0);
        protocolData.AddData("buy_ticket", BuyTicket);

        var packetId = NetworkManager.instance.SendRequest(90001, protocolData, true);

        SetProcessAfterEvent(packetId, afterEvent);

        StageManager.Instance.SetStageCode(stageCode);
    }

    /// <summary>
    /// Loads what a run needs from the start reply into ItemDropManager, BlessManager and the
    /// user's gem total. Each block is optional and is skipped when its key is missing or its value
    /// has the wrong type.
    /// </summary>
    void ReceiveStartStage(System.Collections.Generic.Dictionary<string, object> receivedData)
    {
        // Drop info is reset before the data field is checked, so even an empty or malformed reply
        // clears the previous run's tables.
        ItemDropManager.Instance.ResetDropInfo();

        if (receivedData.ContainsKey(Constants.Networks.ProtocolKey.DataField))
        {
            Dictionary<string, object> data = receivedData[Constants.Networks.ProtocolKey.DataField] as Dictionary<string, object>;
            if(data == null)
            {
                return;
            }

            if( data.ContainsKey("reward_info") )
            {
                Dictionary<string, object> reward_info = data["reward_info"] as Dictionary<string, object>;

                if( reward_info != null )
                {
                    // Owners are loaded in the order monster, subboss, boss, and each call builds
                    // its own drop order.
                    SetDropInfo(reward_info, "monster");
                    SetDropInfo(reward_info, "subboss");
                    SetDropInfo(reward_info, "boss");
                }
               
            }

            if( data.ContainsKey("treasurebox") )
            {
                Dictionary<string, object> treasurebox = data["treasurebox"] as Dictionary<string, object>;

                if( treasurebox != null )
                {
                    // Boxes are registered in box1, box2 order, and a missing key passes -1;
                    // RequestStageClear later asks the drop table about boxes 0 and 1.
                    string[] itemKey = new string[] { "box1", "box2" };

                    for(int i = 0; i < itemKey.Length; i++ )
                    {
                        ItemDropManager.Instance._StageDropInfo.SetTreasureBoxRewardInfo(GetConvertInt(treasurebox, itemKey[i]));
                    }
                }
            }
              
            if( data.ContainsKey("clear_gold") )
            {
                // Stored only when present, so without the key the value set by ResetDropInfo
                // stays.
                ItemDropManager.Instance._StageDropInfo._ClearGold = GetConvertInt(data, "clear_gold");
            }

            if( data.ContainsKey("clear_xp") )
            {
                Dictionary<string, object> clearExp = data["clear_xp"] as Dictionary<string, object>;
                if(clearExp != null )
                {
                    int exp = 0;
                    bool isParagon = false;

                    if( clearExp.ContainsKey("normal") )
                    {
                        exp = GetConvertInt(clearExp, "normal");
                    }

                    // Same rule as for instant stages: paragon is read only when normal is zero.
                    // isParagon is set only for a non-zero paragon amount, so a reply with neither
                    // key stores normal experience 0.
                    if( exp == 0 && clearExp.ContainsKey("paragon") )
                    {
                        exp = GetConvertInt(clearExp, "paragon");
                        if( exp != 0 )
                        {
                            isParagon = true;
                        }
                    }

                    ItemDropManager.Instance._StageDropInfo.SetClearExp(isParagon, exp);
                }
            }

            if (data.ContainsKey("clear_reward"))
            {
                Dictionary<string, object> clearRewardInfo = data["clear_reward"] as Dictionary<string, object>;

                if (clearRewardInfo != null)
                {
                    // Up to four reward slots are added in key order, and ShuffleReward then runs
                    // once over the complete set.
                    string[] itemKey = new string[] { "clear_reward1", "clear_reward2", "clear_reward3", "clear_reward4" };

                    for (int i = 0; i < itemKey.Length; i++)
                    {
                        SetCrearRewardInfo(clearRewardInfo, itemKey[i]);
                    }

                    ItemDropManager.Instance._StageClearRewardInfo.ShuffleReward();
                }
            }
           
            if( data.ContainsKey("stage_enter_idx") )
            {
                // This entry index is sent back as "stage_idx" by RequestStageClear.
                ItemDropManager.Instance._StageEnterIndex = GetConvertInt(data, "stage_enter_idx");
            }


            int buffCode = 0;
            string[] buffKeys = new string[] { "buff1_code", "buff2_code" };
            // The loop index is the buff slot given to BlessInfo: 0 for buff1_code and 1 for
            // buff2_code. A buff is applied only when its code is non-zero and exists in the data
            // table. Its value stays 0 when the table row has no buff_value, and the same fixed
            // 3600 is passed for each stage buff.
            for(int i=0; i<2; i++)
            {
                if( data.ContainsKey(buffKeys[i]) )
                {
                    buffCode = GetConvertInt(data, buffKeys[i]);
                    if( buffCode != 0 && SingletonGameObjectBase< OBTARIX.DataTable >.Instance.HasCode( buffCode ) )
                    {
                        float buffValue = 0;
                        if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(buffCode, "buff_value"))
                        {
                            buffValue = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(buffCode, "buff_value");
                        }
                        BlessManager.Instance.SetStageBless(new BlessInfo(i, buffCode, buffValue, 3600));
                    }
                }
            }

            //스테이지 클리어 보상으로 다이아 증가
            if( data.ContainsKey("cash") )
            {
                // "cash" is stored with SetGem, while ReceiveClearReward uses AddGem for dropped
                // gems.
                int gem = System.Convert.ToInt32(data["cash"]);
                GameInfo.Instance._userInfo.SetGem(gem);
            }
        }
    }

    /// <summary>
    /// Reports a finished run under command 90002 using state gathered since the start reply:
    /// treasure-box flags from the stage drop table, StageManager's current stage code, the entry
    /// index from the start reply and three mission results.
    /// </summary>
    public void RequestStageClear(System.Action<bool> afterEvent = null)
    {
        int treasureBox1 = ItemDropManager.Instance._StageDropInfo.IsTreasureBoxTaken(0) == true ? 1 : 0;
        int treasureBox2 = ItemDropManager.Instance._StageDropInfo.IsTreasureBoxTaken(1) == true ? 1 : 0;
        int stageCode = StageManager.Instance._CurrentStageCode;
        int stageEnterIndex = ItemDropManager.Instance._StageEnterIndex;

        var protocolData = new ProtocolData();

        protocolData.AddData(Constants.Networks.ProtocolKey.ZenvalorID, GameInfo.Instance._userInfo._ZenvalorID);
        protocolData.AddData(Constants.Networks.ProtocolKey.UserSeq, GameInfo.Instance._userInfo._Sequence);
        protocolData.AddData(Constants.Networks.ProtocolKey.ServerID, GameInfo.Instance._userInfo._ServerID);

        protocolData.AddData(Constants.Networks.ProtocolKey.CharacterSeq, CharacterManager.Instance._HeroSeq);

        protocolData.AddData("treasurebox1", treasureBox1);
        protocolData.AddData("treasurebox2", treasureBox2);
        
        List<StageMissionData> stageMissionInfo = StageMissionManager.Instance.GetStageMissionData(stageCode);

        // Three mission flags are always sent, and missing missions count as 0. With two missions
        // where only the first is clear, stage_achieve1 to 3 become 1, 0, 0; a null mission list
        // sends three zeros.
        int _stageMissionCount = 3;
        int[] _isClearMission = new int[_stageMissionCount];

        string[] itemKey = new string[] { "stage_achieve1", "stage_achieve2", "stage_achieve3" };

        for (int i = 0; i < _stageMissionCount; i++)
        {
            if (stageMissionInfo != null && stageMissionInfo.Count > i)
            {
                _isClearMission[i] = stageMissionInfo[i].IsClear() ? 1 : 0;
            }
            else
            {
                _isClearMission[i] = 0;
            }
            protocolData.AddData(itemKey[i], _isClearMission[i]);
        }

        protocolData.AddData("stage_code", stageCode);
        protocolData.AddData("stage_idx", stageEnterIndex);

        var packetId = NetworkManager.instance.SendRequest(90002, protocolData, true);

        SetProcessAfterEvent(packetId, afterEvent);
    }

    /// <summary>
    /// Applies a clear reply: stamina, the stage record and its missions, the experience and gold
    /// gathered during play, dropped items and a possible chapter reward. Does nothing without a
    /// data field or when it is not a dictionary.
    /// </summary>
    void ReceiveStageClear(System.Collections.Generic.Dictionary<string, object> receivedData)
    {
        if (receivedData.ContainsKey(Constants.Networks.ProtocolKey.DataField))
        {
            Dictionary<string, object> data = receivedData[Constants.Networks.ProtocolKey.DataField] as Dictionary<string, object>;
            if(data == null)
            {
                return;
            }

            int stamina = 0;
            int firstStaminaTime = 0;
            // Both stamina fields are optional, but SetStaminaInfo runs regardless, so a reply
            // without them sets stamina 0 and time 0.
            if (data.ContainsKey("character_stamina"))
            {
                stamina = GetConvertInt(data, "character_stamina");
            }

            if (data.ContainsKey("character_last_used_stamina"))
            {
                string strTime = System.Convert.ToString(data["character_last_used_stamina"]);
                firstStaminaTime = StaminaInfo.ConvertRemainTime(strTime);
            }

            CharacterManager.Instance._Hero._Info.SetStaminaInfo(stamina, firstStaminaTime);

            if ( data.ContainsKey("stage_code") )
            {
                int stageCode = GetConvertInt(data, "stage_code");

                StageManager.Instance.UpdateStageClear(stageCode);
                StageInfo stageInfo = StageManager.Instance.GetStageClearInfo(stageCode);
                if (stageInfo != null)
                {
                    stageInfo.UpdateStageInfo(data);

                    // Missions are updated only when stage info exists for the code, and they use
                    // that just-updated info.
                    StageMissionManager.Instance.UpdateStageMission(stageInfo);
                }
            }

            // The level type comes from the stage drop table, not the reply: a hard stage applies
            // paragon experience, otherwise normal. The amount is whatever the hero queued during
            // play, since this handler queues none.
            bool isStageHard = ItemDropManager.Instance._StageDropInfo.IsStageHard();
            LevelType levelType = isStageHard == true ? LevelType.Paragon : LevelType.Normal;
            CharacterManager.Instance._Hero.ApplyDelayDeltaExp(levelType);
            CharacterManager.Instance._Hero.ApplyLevelUp(levelType);
            // Gold likewise comes from the client's running total for the run, not from the reply.
            GameInfo.Instance.AddGold(FieldPlayManager.Instance._StagePlayingInfo._TotalGold);

            if ( data.ContainsKey("drop_item") )
            {
                // Items are parsed only when drop_item exists, and the resulting changes go to
                // CalculateResultItem.
                List<ItemBase> changedItemList = SetRewardItems(data);

                ItemDropManager.Instance.CalculateResultItem(changedItemList);
            }            

            if( data.ContainsKey("reward_area_code") )
            {
                int chapterCode = GetConvertInt(data, "reward_area_code");
                // Only positive chapter codes are passed to StageManager.
                if(chapterCode > 0)
                {
                    StageManager.Instance.SetChapterRewardCode(chapterCode);
                }
            }
        }
    }

    /// <summary>
    /// Claims the selected clear reward under command 90003, sending what GetCurSelectCount returns
    /// from the clear-reward table as clear_reward.
    /// </summary>
    public void RequestClearReward(System.Action<bool> afterEvent = null)
    {
        int reward = ItemDropManager.Instance._StageClearRewardInfo.GetCurSelectCount();

        var protocolData = new ProtocolData();

        protocolData.AddData(Constants.Networks.ProtocolKey.ZenvalorID, GameInfo.Instance._userInfo._ZenvalorID);
        protocolData.AddData(Constants.Networks.ProtocolKey.UserSeq, GameInfo.Instance._userInfo._Sequence);
        protocolData.AddData(Constants.Networks.ProtocolKey.ServerID, GameInfo.Instance._userInfo._ServerID);

        protocolData.AddData(Constants.Networks.ProtocolKey.CharacterSeq, CharacterManager.Instance._HeroSeq);


        protocolData.AddData("clear_reward", reward);

        var packetId = NetworkManager.instance.SendRequest(90003, protocolData, true);

        SetProcessAfterEvent(packetId, afterEvent);

    }

    /// <summary>
    /// Each currency arrives as its own dictionary with a drop_count, and each amount is added to
    /// the current total rather than replacing it. After the currencies, the whole data dictionary
    /// is handed to ItemManager.ParseItemData for any item payload.
    /// </summary>
    void ReceiveClearReward(System.Collections.Generic.Dictionary<string, object> receivedData)
    {
        if (receivedData.ContainsKey(Constants.Networks.ProtocolKey.DataField))
        {
            Dictionary<string, object> data = receivedData[Constants.Networks.ProtocolKey.DataField] as Dictionary<string, object>;
            if(data == null)
            {
                return;
            }



            if( data.ContainsKey("gold") )
            {
                Dictionary<string, object> goldData = data["gold"] as Dictionary<string, object>;
                if (goldData != null && goldData.ContainsKey("drop_count") )
                {
                    int gold = GetConvertInt(goldData, "drop_count");
                    GameInfo.Instance.AddGold(gold);
                }
            }

            if( data.ContainsKey("gem") )
            {
                Dictionary<string, object> gemData = data["gem"] as Dictionary<string, object>;
                if (gemData != null && gemData.ContainsKey("drop_count"))
                {
                    int gem = GetConvertInt(gemData, "drop_count");
                    GameInfo.Instance.AddGem(gem);
                }
            }

            if( data.ContainsKey("herocoin") )
            {
                Dictionary<string, object> heroCoinData = data["herocoin"] as Dictionary<string, object>;
                if (heroCoinData != null && heroCoinData.ContainsKey("drop_count"))
                {
                    int coin = GetConvertInt(heroCoinData, "drop_count");
                    GameInfo.Instance.AddHeroCoin(coin);
                }
            }

            if( data.ContainsKey("powder") )
            {
                Dictionary<string, object> powderData = data["powder"] as Dictionary<string, object>;
                if (powderData != null && powderData.ContainsKey("drop_count"))
                {
                    int powder = GetConvertInt(powderData, "drop_count");
                    GameInfo.Instance.AddPowder(powder, 0);
                }
            }

            ItemManager.Instance.ParseItemData(data);
        }
    }

    /// <summary>
    /// Sends command 90010 with only the identity fields; ReceiveBuyInstantTicket handles the
    /// reply.
    /// </summary>
    public void RequestBuyInstantTicket(System.Action<bool> afterEvent = null)
    {
        var protocolData = new ProtocolData();

        protocolData.AddData(Constants.Networks.ProtocolKey.ZenvalorID, GameInfo.Instance._userInfo._ZenvalorID);
        protocolData.AddData(Constants.Networks.ProtocolKey.UserSeq, GameInfo.Instance._userInfo._Sequence);
        protocolData.AddData(Constants.Networks.ProtocolKey.ServerID, GameInfo.Instance._userInfo._ServerID);

        protocolData.AddData(Constants.Networks.ProtocolKey.CharacterSeq, CharacterManager.Instance._HeroSeq);


        var packetId = NetworkManager.instance.SendRequest(90010, protocolData, true);

        SetProcessAfterEvent(packetId, afterEvent);
    }

    /// <summary>
    /// Updates the gem total from "cash" first, then sets up and refreshes the instant tickets from
    /// the same data. The hero and ticket checks come after the gem update, so the balance changes
    /// even when there is no hero.
    /// </summary>
    void ReceiveBuyInstantTicket(System.Collections.Generic.Dictionary<string, object> receivedData)
    {
        if( !receivedData.ContainsKey(Constants.Networks.ProtocolKey.DataField) )
        {
            Debug.LogError("not contains key : " + Constants.Networks.ProtocolKey.DataField);
            return;
        }

        Dictionary<string, object> data = receivedData[Constants.Networks.ProtocolKey.DataField] as Dictionary<string, object>;
        if( data== null )
        {
            Debug.LogError("data is null");
            return;
        }

        if( data.ContainsKey("cash"))
        {
            int gem = System.Convert.ToInt32(data["cash"]);
            GameInfo.Instance._userInfo.SetGem(gem);
        }

        if (CharacterManager.Instance._Hero == null)
            return;

        if (CharacterManager.Instance._Hero._Info._InstantStageTicket == null)
            return;

        CharacterManager.Instance._Hero._Info._InstantStageTicket.Setup(data);
        CharacterManager.Instance._Hero._Info._InstantStageTicket.RefreshStageInstantUIs();
    }

    /// <summary>
    /// Sends the stage code under command 90009; ReceiveBuyStageTicket handles the reply.
    /// </summary>
    public void RequestBuyStageTicket(int stageCode, System.Action<bool> afterEvent = null)
    {
        var protocolData = new ProtocolData();

        protocolData.AddData(Constants.Networks.ProtocolKey.ZenvalorID, GameInfo.Instance._userInfo._ZenvalorID);
        protocolData.AddData(Constants.Networks.ProtocolKey.UserSeq, GameInfo.Instance._userInfo._Sequence);
        protocolData.AddData(Constants.Networks.ProtocolKey.ServerID, GameInfo.Instance._userInfo._ServerID);

        protocolData.AddData(Constants.Networks.ProtocolKey.CharacterSeq, CharacterManager.Instance._HeroSeq);

        protocolData.AddData("stage_code", stageCode);

        var packetId = NetworkManager.instance.SendRequest(90009, protocolData, true);

        SetProcessAfterEvent(packetId, afterEvent);
    }

    /// <summary>
    /// Unlike the instant-ticket handler, the hero and ticket checks come first, and
    /// SetChargeStageTicket applies the data before "cash" is checked. A reply without cash
    /// therefore still updates the stage tickets but logs an error and skips the gem update and the
    /// UI refresh.
    /// </summary>
    void ReceiveBuyStageTicket(System.Collections.Generic.Dictionary<string, object> receivedData)
    {
        if (!receivedData.ContainsKey(Constants.Networks.ProtocolKey.DataField))
        {
            Debug.LogError("not contains key : " + Constants.Networks.ProtocolKey.DataField);
            return;
        }

        Dictionary<string, object> data = receivedData[Constants.Networks.ProtocolKey.DataField] as Dictionary<string, object>;
        if (data == null)
        {
            Debug.LogError("data is null");
            return;
        }

        if (CharacterManager.Instance._Hero == null)
            return;

        if (CharacterManager.Instance._Hero._Info._InstantStageTicket == null)
            return;

        StageManager.Instance.SetChargeStageTicket(data);

        if (!data.ContainsKey("cash"))
        {
            Debug.LogError("not contains key : cash");
            return;
        }

        int gem = System.Convert.ToInt32(data["cash"]);
        GameInfo.Instance._userInfo.SetGem(gem);

        CharacterManager.Instance._Hero._Info._InstantStageTicket.RefreshStageInstantUIs();

    }

    /// <summary>
    /// Sends the stage code under command 90004; ReceiveRevive handles the reply.
    /// </summary>
    public void RequestRevive(int stageCode, System.Action<bool> afterEvent = null)
    {
        var protocolData = new ProtocolData();

        protocolData.AddData(Constants.Networks.ProtocolKey.ZenvalorID, GameInfo.Instance._userInfo._ZenvalorID);
        protocolData.AddData(Constants.Networks.ProtocolKey.UserSeq, GameInfo.Instance._userInfo._Sequence);
        protocolData.AddData(Constants.Networks.ProtocolKey.ServerID, GameInfo.Instance._userInfo._ServerID);

        protocolData.AddData(Constants.Networks.ProtocolKey.CharacterSeq, CharacterManager.Instance._HeroSeq);

        protocolData.AddData("stage_code", stageCode);


        var packetId = NetworkManager.instance.SendRequest(90004, protocolData, true);

        SetProcessAfterEvent(packetId, afterEvent);

    }

    /// <summary>
    /// Only return code 1 proceeds, and any other code ends handling; a reply with no return code
    /// at all is processed as if it succeeded. Each count is optional and copied only when present:
    /// dungeon_revival_count goes to FieldPlayManager and free_revival_count to VipBenefitInfo, and
    /// "cash" replaces the gem total.
    /// </summary>
    void ReceiveRevive(System.Collections.Generic.Dictionary<string, object> receivedData)
    {
        if (receivedData.ContainsKey(Constants.Networks.ProtocolKey.ReturnCode))
        {
            int errorCode = System.Convert.ToInt32(receivedData[Constants.Networks.ProtocolKey.ReturnCode]);

            if (errorCode != 1)
            {
                if (errorCode == 10012)
                {
                    // 정상적인 경우는 아니지만, 일단은 클라에서 다 계산해서 카운트하다보니 가능성이 있다.
                }
                return;
            }
        }

        if (!receivedData.ContainsKey(Constants.Networks.ProtocolKey.DataField))
        {
            return;
        }

        Dictionary<string, object> data = receivedData[Constants.Networks.ProtocolKey.DataField] as Dictionary<string, object>;
        if (data == null)
        {
            return;
        }
        
        // reviveCount is reused for both counts, so after this block it holds whichever was read
        // last.
        int reviveCount = 0;
        if (data.ContainsKey("dungeon_revival_count"))
        {
            reviveCount = System.Convert.ToInt32(data["dungeon_revival_count"]);
            FieldPlayManager.Instance._RevieveCount = reviveCount;
        }

        if(data.ContainsKey("free_revival_count"))
        {
            reviveCount = System.Convert.ToInt32(data["free_revival_count"]);
            VipBenefitInfo.Instance._FreeReviveCount = reviveCount;
        }

        if (data.ContainsKey("cash"))
        {
            int gem = System.Convert.ToInt32(data["cash"]);
            GameInfo.Instance._userInfo.SetGem(gem);
        }
    }

    //2020. 07. 22 챕터 시작. 시 interacation 표시 

    public void RequestChapterIntroWatched(int ChapterCode, System.Action<bool> afterEvent = null)
    {
        // Sends area_code with the identity fields; ReceiveChapterIntroWatched handles the reply.
        var protocolData = new ProtocolData();
        protocolData.AddData(Constants.Networks.ProtocolKey.ZenvalorID, GameInfo.Instance._userInfo._ZenvalorID);
        protocolData.AddData(Constants.Networks.ProtocolKey.UserSeq, GameInfo.Instance._userInfo._Sequence);
        protocolData.AddData(Constants.Networks.ProtocolKey.ServerID, GameInfo.Instance._userInfo._ServerID);
        protocolData.AddData(Constants.Networks.ProtocolKey.CharacterSeq, CharacterManager.Instance._HeroSeq);
        protocolData.AddData("area_code", ChapterCode);

        //90020 REQ_APP_CHAPTER_INTRO_WATCHED_CMD
        var packetId = NetworkManager.instance.SendRequest(90020, protocolData, true);

        SetProcessAfterEvent(packetId, afterEvent);


    }

    /// <summary>
    /// Marks an area's intro as watched only when the reply names a positive area_code that
    /// StageManager returns info for; anything else is ignored without logging.
    /// </summary>
    void ReceiveChapterIntroWatched(System.Collections.Generic.Dictionary<string, object> receivedData)
    {
        if( !receivedData.ContainsKey(Constants.Networks.ProtocolKey.DataField) )
        {
            return;
        }

        Dictionary<string, object> data = receivedData[Constants.Networks.ProtocolKey.DataField] as Dictionary<string, object>;
        if (data == null)
        {
            return;
        }

        if(data.ContainsKey("area_code"))
        {
            int areaCode = System.Convert.ToInt32(data["area_code"]);
            if(areaCode > 0)
            {
                AreaInfo info = StageManager.Instance.GetAreaInfo(areaCode);
                if(info != null)
                {
                    info.ChangeState(Constants.ChapterIntroState.Watched);
                }
            }
        }
    }
}
