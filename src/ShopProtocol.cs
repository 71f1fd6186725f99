/*
 * Handles the shop's side of the network protocol: it sends requests for the gacha ticket status
 * list and for shop purchases, and handles the server replies that the base class routes here.
 * Process reads the command code from a reply and calls the matching receive method. A status-list
 * reply replaces the gacha ticket info held by InGamePurchaseManager. A purchase reply updates
 * currencies, counters, runes, items, pets and mileage, then opens a result screen chosen by the
 * item's category and gacha count. Each request shows a loading indicator and registers its
 * callback, with HideLodingIndicator appended, under the key that SendRequest returns; all shared
 * state lives in singletons rather than fields.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShopProtocol : ProtocolBase
{
    public ShopProtocol()
        : base()
    {
    }

    public override void Error(Dictionary<string, object> receivedData)
    {
        base.Error(receivedData);
    }

    /// <summary>
    /// Runs the base processing first, then dispatches on the command code. The reply must contain
    /// the command key, because the dictionary indexer throws if it is missing. A code that matches
    /// neither case is ignored.
    /// </summary>
    public override void Process(Dictionary<string, object> receivedData)
    {
        base.Process(receivedData);

        // Convert.ToInt32 accepts whatever boxed numeric or string type the reply parser produced.
        // The cast to the enum does not check that the value is a defined member.
        Constants.Networks.Protocols.Shop protocol = (Constants.Networks.Protocols.Shop)System.Convert.ToInt32(receivedData[Constants.Networks.ProtocolKey.Command]);
        switch (protocol)
        {
            case Constants.Networks.Protocols.Shop.ShopItemStatusList:
                RecieveShopItemStatusList(receivedData);
                break;

            case Constants.Networks.Protocols.Shop.BuyShopItem:
                ReceivePurchaseShopItem(receivedData);
                break;
        }
    }

    /// <summary>
    /// Asks the server for the gacha ticket status list of the current user and hero. The reply
    /// comes back through Process into RecieveShopItemStatusList, and afterEvent runs once the base
    /// class finishes that request.
    /// </summary>
    public void RequestShopItemStatusList(System.Action<bool> afterEvent = null)
    {
        ProtocolData data = new ProtocolData();
        data.AddData(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        data.AddData(Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);


        int protocolKey = NetworkManager.instance.SendRequest((int)Constants.Networks.Protocols.Shop.ShopItemStatusList, data, true);
        UILoadingIndicator.Show();
        // Combining with a null afterEvent leaves just HideLodingIndicator, so the indicator is
        // hidden even when the caller passes nothing. Delegates run in the order they were added,
        // so the caller's callback runs before the hide.
        afterEvent += HideLodingIndicator;
        // The callback is keyed by the protocol key that SendRequest returns, so this step has to
        // come after the send.
        SetProcessAfterEvent(protocolKey, afterEvent);
    }

    /// <summary>
    /// Passes the whole reply together with the field name. parseGachaInfo checks the field again,
    /// so a missing field means nothing changes.
    /// </summary>
    public void RecieveShopItemStatusList(Dictionary<string, object> receivedData)
    {
        if (receivedData.ContainsKey(Constants.Networks.ProtocolKey.DataField))
        {
            parseGachaInfo(receivedData, Constants.Networks.ProtocolKey.DataField);
        }
    }

    /// <summary>
    /// Replaces the stored gacha ticket info with the list under the given field. It acts only when
    /// that field holds an ArrayList, so a missing field or a value of another type keeps the
    /// current infos.
    /// </summary>
    public void parseGachaInfo(Dictionary<string, object> receiveData, string field)
    {
        if (receiveData == null)
        {
            return;
        }
        if (receiveData.ContainsKey(field))
        {


            ArrayList itemList = receiveData[field] as ArrayList;

            if (null != itemList)
            {
                // Clearing first makes the server list a full replacement rather than an addition.
                // parseAdditonGachaInfo skips this step.
                SingletonBase<InGamePurchaseManager>.Instance.ClearGachaTicketInfos();

                SingletonBase<InGamePurchaseManager>.Instance.SetGachaTicketInfos(itemList);
            }                     
        }
    }

    /// <summary>
    /// Passes the list under field to SetGachaTicketInfos without clearing first. What happens to
    /// the entries already stored therefore depends entirely on SetGachaTicketInfos. The purchase
    /// reply uses this method for its "gacha_info" field.
    /// </summary>
    public void parseAdditonGachaInfo(Dictionary<string, object> receiveData, string field)
    {
        if (receiveData == null)
        {
            return;
        }
        if (receiveData.ContainsKey(field))
        {


            ArrayList itemList = receiveData[field] as ArrayList;

            if (null != itemList)
            {
                SingletonBase<InGamePurchaseManager>.Instance.SetGachaTicketInfos(itemList);
            }
        }
    }

    /// <summary>
    /// Sends a purchase request for the shop entry _tableCode. isFree and isRetry are sent as ints,
    /// and any positive isFree also counts toward the daily free box achievement. The reply is
    /// handled by ReceivePurchaseShopItem.
    /// </summary>
    public void RequestPurchaseShopItem(int _tableCode, int isFree, int isRetry = 0, int amount = 1, System.Action<bool> afterEvent = null)
    {
        // Clamps the quantity to at least one: 0 or -3 is sent as 1, and 5 stays 5.
        amount = Mathf.Max(1, amount);

        ProtocolData data = new ProtocolData();
        data.AddData(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        data.AddData(Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
        // These fields use literal key names rather than ProtocolKey constants, and the table code
        // is sent under "Gacha".
        data.AddData("Gacha", _tableCode);
        data.AddData("IsRetry", isRetry);
        data.AddData("IsFree", isFree);
        data.AddData("Amount", amount);
        int protocolKey = NetworkManager.instance.SendRequest((int)Constants.Networks.Protocols.Shop.BuyShopItem, data, true);
        UILoadingIndicator.Show();
        afterEvent += HideLodingIndicator;
        SetProcessAfterEvent(protocolKey, afterEvent);

        // This runs right after the request is sent, before any reply arrives, so the daily count
        // rises for every free request whatever the server later returns.
        if(isFree > 0)
            SingletonGameObjectBase<AchievementManager>.Instance.UpdateDailyAchieveInfo(AchieveType.DailyFreeBoxOpen);
    }

    /// <summary>
    /// Applies the outcome of a purchase. It checks the table code and return code, applies
    /// currency and counter changes, and adds runes, items and pets. After that, gachaType and
    /// gachaCount decide which result screen opens, if any. An error return partway through leaves
    /// earlier updates in place and skips everything after it.
    /// </summary>
    public void ReceivePurchaseShopItem(Dictionary<string, object> receivedData)
    {
        if (receivedData.ContainsKey(Constants.Networks.ProtocolKey.DataField))
        {
            Dictionary<string, object> data = receivedData[Constants.Networks.ProtocolKey.DataField] as Dictionary<string, object>;
            if (data == null)
            {
                return;
            }
            // A missing tableCode defaults to 0 and is rejected by the next check, as is any
            // negative value.
            int tableCode = data.ContainsKey("tableCode") ? System.Convert.ToInt32(data["tableCode"]) : 0;
            if (tableCode <= 0)
            {
                return;
            }           
            // The category taken from the table code selects the case in the result-screen switch
            // at the end.
            int gachaType = Constants.Constans.GetCategory2(tableCode);
            // The count comes from the client data table, not from the reply. Only the values 1
            // and 10 open the equipment and pet result screens, so any other count shows nothing
            // for those categories.
            int gachaCount = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(tableCode, "gacha_count");

            // A missing return code defaults to 0. Only a positive code applies any change;
            // otherwise the method ends without doing anything.
            int returnCode = data.ContainsKey(Constants.Networks.ProtocolKey.ReturnCode) ? System.Convert.ToInt32(data[Constants.Networks.ProtocolKey.ReturnCode]) : 0;

            // These three lists gather what was obtained so the result screens can show it. They
            // stay empty when the reply has no matching data.
            List<Rune> purchasedRuneList = new List<Rune>();
            List<ItemBase> itemList = new List<ItemBase>();
            List<PetInfo> petList = new List<PetInfo>();


            if (returnCode > 0)
            {
                // Currencies are updated first, so the property list is already refreshed when a
                // result screen opens.
                ParseCoinData(data);
                //구매횟수
                if (data.ContainsKey("gold_buy_count") && !string.IsNullOrEmpty(System.Convert.ToString(data["gold_buy_count"])))
                {
                    SingletonGameObjectBase<CharacterManager>.Instance._Hero.SetGoldBuyCount(System.Convert.ToInt32(data["gold_buy_count"]));
                }

                if (data.ContainsKey("buy_first_shopItems") && !string.IsNullOrEmpty(System.Convert.ToString(data["buy_first_shopItems"])))
                {

                    SingletonBase<GameInfo>.Instance._userInfo.SetFirstBuyShopItem(System.Convert.ToString(data["buy_first_shopItems"]));
                }

                // Collects the idx of every rune added, so the values can be saved under
                // "NewRunes" below.
                List<int> newRuneList = new List<int>();
                // The "rune" field can hold either a single dictionary, handled here, or an
                // ArrayList of dictionaries, handled in the else branch. A value that stringifies
                // to empty is skipped.
                if (data.ContainsKey("rune") && !string.IsNullOrEmpty(System.Convert.ToString(data["rune"])))
                {

                    Dictionary<string, object> runeData = data["rune"] as Dictionary<string, object>;
                    if (runeData != null)
                    {
                        // Each required rune key is checked in turn. Any missing key logs an error
                        // and returns from the whole method, so items, pets, mileage and the
                        // result screen for this reply are not processed either.
                        if (runeData.ContainsKey("idx") == false)
                        {
                            Debug.LogError("ReceivePurchaseShopItem - Not Found ProtocolKey Idx");
                            return;
                        }

                        if (runeData.ContainsKey(Constants.Networks.ProtocolKey.CharacterSeq) == false)
                        {
                            Debug.LogError("ReceivePurchaseShopItem - Not Found ProtocolKey CharacterSeq");
                            return;
                        }

                        if (runeData.ContainsKey("rune_code") == false)
                        {
                            Debug.LogError("ReceivePurchaseShopItem - Not Found ProtocolKey rune_code");
                            return;
                        }

                        if (runeData.ContainsKey("rune_rank") == false)
                        {
                            Debug.LogError("ReceivePurchaseShopItem - Not Found ProtocolKey rune_rank");
                            return;
                        }

                        if (runeData.ContainsKey("rune_option") == false)
                        {
                            Debug.LogError("ReceivePurchaseShopItem - Not Found ProtocolKey rune_option");
                            return;
                        }

                        if (runeData.ContainsKey("rune_shape") == false)
                        {
                            Debug.LogError("ReceivePurchaseShopItem - Not Found ProtocolKey rune_shape");
                            return;
                        }

                        if (runeData.ContainsKey("rune_equip") == false)
                        {
                            Debug.LogError("ReceivePurchaseShopItem - Not Found ProtocolKey rune_equip");
                            return;
                        }

                        if (runeData.ContainsKey("rune_equip_place") == false)
                        {
                            Debug.LogError("ReceivePurchaseShopItem - Not Found ProtocolKey rune_equip");
                            return;
                        }

                        int runeIdx = System.Convert.ToInt32(runeData["idx"]);
                        int charSeq = System.Convert.ToInt32(runeData[Constants.Networks.ProtocolKey.CharacterSeq]);
                        int runeCode = System.Convert.ToInt32(runeData["rune_code"]);
                        int runeRank = System.Convert.ToInt32(runeData["rune_rank"]);
                        int runeOption = System.Convert.ToInt32(runeData["rune_option"]);
                        int runeShape = System.Convert.ToInt32(runeData["rune_shape"]);
                        int runeEquip = System.Convert.ToInt32(runeData["rune_equip"]);
                        int runeEquipPlace = System.Convert.ToInt32(runeData["rune_equip_place"]);

                        // The new rune goes into the unequipped rune list no matter what
                        // rune_equip holds.
                        Rune rune = new Rune(runeIdx, runeCode, runeRank, runeOption, runeShape, runeEquip, runeEquipPlace);
                        if (rune != null)
                        {
                            SingletonBase<RuneManager>.Instance._RuneList.AddUnEquipRune(rune);

                            RuneConstant.RuneRank rank = rune.GetRank();

                            // The test relies on the enum's numeric order: rank A and every rank
                            // declared with a higher value count toward the grade-A achievement.
                            // Ranks below A are ignored here.
                            if (rank >= RuneConstant.RuneRank.A)
                            {
                                SingletonGameObjectBase<AchievementManager>.Instance.UpdateAchieveInfo(AchieveType.GetGradeARuneCount, 1);
                            }

                            purchasedRuneList.Add(rune);
                            newRuneList.Add(runeIdx);

                        }

                    }
                    else
                    {
                        // This branch handles a rune value that is not a dictionary. A value that
                        // is not an ArrayList either is ignored without logging.
                        ArrayList runeList = data["rune"] as ArrayList;
                        if (runeList != null)
                        {
                            // An entry that is not a dictionary is logged and skipped. A missing
                            // key in a valid entry still ends the whole method, leaving the runes
                            // added before it in place.
                            for (int i = 0; i < runeList.Count; ++i)
                            {

                                runeData = runeList[i] as Dictionary<string, object>;
                                if (runeData == null)
                                {
                                    Debug.LogError("Failed RuneData Miss cast Dic");
                                    continue;
                                }

                                if (runeData.ContainsKey("idx") == false)
                                {
                                    Debug.LogError("ReceivePurchaseShopItem - Not Found ProtocolKey Idx");
                                    return;
                                }

                                if (runeData.ContainsKey(Constants.Networks.ProtocolKey.CharacterSeq) == false)
                                {
                                    Debug.LogError("ReceivePurchaseShopItem - Not Found ProtocolKey CharacterSeq");
                                    return;
                                }

                                if (runeData.ContainsKey("rune_code") == false)
                                {
                                    Debug.LogError("ReceivePurchaseShopItem - Not Found ProtocolKey rune_code");
                                    return;
                                }

                                if (runeData.ContainsKey("rune_rank") == false)
                                {
                                    Debug.LogError("ReceivePurchaseShopItem - Not Found ProtocolKey rune_rank");
                                    return;
                                }

                                if (runeData.ContainsKey("rune_option") == false)
                                {
                                    Debug.LogError("ReceivePurchaseShopItem - Not Found ProtocolKey rune_option");
                                    return;
                                }

                                if (runeData.ContainsKey("rune_shape") == false)
                                {
                                    Debug.LogError("ReceivePurchaseShopItem - Not Found ProtocolKey rune_shape");
                                    return;
                                }

                                if (runeData.ContainsKey("rune_equip") == false)
                                {
                                    Debug.LogError("ReceivePurchaseShopItem - Not Found ProtocolKey rune_equip");
                                    return;
                                }

                                if (runeData.ContainsKey("rune_equip_place") == false)
                                {
                                    Debug.LogError("ReceivePurchaseShopItem - Not Found ProtocolKey rune_equip");
                                    return;
                                }

                                int runeIdx = System.Convert.ToInt32(runeData["idx"]);
                                int charSeq = System.Convert.ToInt32(runeData[Constants.Networks.ProtocolKey.CharacterSeq]);
                                int runeCode = System.Convert.ToInt32(runeData["rune_code"]);
                                int runeRank = System.Convert.ToInt32(runeData["rune_rank"]);
                                int runeOption = System.Convert.ToInt32(runeData["rune_option"]);
                                int runeShape = System.Convert.ToInt32(runeData["rune_shape"]);
                                int runeEquip = System.Convert.ToInt32(runeData["rune_equip"]);
                                int runeEquipPlace = System.Convert.ToInt32(runeData["rune_equip_place"]);

                                Rune rune = new Rune(runeIdx, runeCode, runeRank, runeOption, runeShape, runeEquip, runeEquipPlace);
                                if (rune != null)
                                {
                                    SingletonBase<RuneManager>.Instance._RuneList.AddUnEquipRune(rune);

                                    RuneConstant.RuneRank rank = rune.GetRank();

                                    if (rank >= RuneConstant.RuneRank.A)
                                    {
                                        SingletonGameObjectBase<AchievementManager>.Instance.UpdateAchieveInfo(AchieveType.GetGradeARuneCount, 1);
                                    }
                                }

                                // Both lists receive every rune built in this loop, so the rune
                                // result screen and the "NewRunes" entry cover the whole batch.
                                purchasedRuneList.Add(rune);
                                newRuneList.Add(runeIdx);
                            }
                        }
                    }
                }

                // The preference is written only when at least one rune was added, so a purchase
                // without runes leaves the stored "NewRunes" value as it was.
                if (newRuneList.Count > 0)
                    GameUtil.SetPlayerPrefsFromString("NewRunes", newRuneList);

                // ItemManager reads the item changes from the same reply dictionary. The list it
                // returns replaces the empty list and is passed to the result screens.
                itemList = SingletonBase<ItemManager>.Instance.ParseChangeItemDatas(data);

                // Pets under "pets" are registered with PetManager right away for the current
                // hero. Pets under "newpets" are only collected for display.
                if (data.ContainsKey("pets") && !string.IsNullOrEmpty(System.Convert.ToString(data["pets"])))
                {

                    ArrayList petList_dic = data["pets"] as ArrayList;
                    if (petList_dic != null)
                    {
                        for (int i = 0; i < petList_dic.Count; ++i)
                        {                            
                            Dictionary<string, object> pet_data = petList_dic[i] as Dictionary<string, object>;
                            if (pet_data != null)
                            {
                                PetInfo petInfo = PetInfo.CreatePetInfo(pet_data);
                                if (petInfo != null)
                                {
                                    // The hero sequence is converted with Convert.ToInt32 so that
                                    // SetPetInfoFromShop receives an int.
                                    int heroSeq = System.Convert.ToInt32(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
                                    SingletonGameObjectBase<PetManager>.Instance.SetPetInfoFromShop(petInfo, heroSeq);
                                }
                            }
                        }
                    }
                }
                // Unlike "pets", there is no empty-string check here. A value that is not an
                // ArrayList just fails the cast and is skipped.
                if (data.ContainsKey("newpets"))
                {
                    ArrayList petsInfo = data["newpets"] as ArrayList;
                    if(petsInfo != null)
                    {
                        for(int i = 0; i < petsInfo.Count; ++i)
                        {
                            Dictionary<string, object> pet_data = petsInfo[i] as Dictionary<string, object>;
                            if (pet_data != null)
                            {
                                PetInfo petInfo = PetInfo.CreatePetInfo(pet_data);
                                if (petInfo == null)
                                    continue;
                                petList.Add(petInfo);
                            }
                        }
                    }
                }

                // Merges extra ticket info without clearing, which differs from the full
                // replacement in parseGachaInfo.
                if (data.ContainsKey("gacha_info"))
                {
                    parseAdditonGachaInfo(data, "gacha_info");
                }

                if (data.ContainsKey("gacha_count"))
                {
                    // This gacha count comes from the reply and is stored on the hero. The local
                    // gachaCount from the data table still drives the screen choice below.
                    SingletonGameObjectBase<CharacterManager>.Instance._Hero.SetGachaCount(System.Convert.ToInt32(data["gacha_count"]));
                }

                // The equipment and summon mileage totals are set to the values in the reply
                // whenever their keys are present.
                if (data.ContainsKey("shop_equip_mileage"))
                {
                    SingletonBase<InGamePurchaseManager>.Instance.SetEquipMileage(System.Convert.ToInt32(data["shop_equip_mileage"]));
                }

                if (data.ContainsKey("shop_sumon_mileage"))
                {
                    SingletonBase<InGamePurchaseManager>.Instance.SetSumonMileage(System.Convert.ToInt32(data["shop_sumon_mileage"]));
                }


                // Only the rune, equipment, pet, pet ticket and mileage box categories open a
                // result screen. The currency, resource and material categories end with the
                // updates above.
                switch (gachaType)
                {
                    //friendship point 구매
                    case (int)InGamePurchaseManager.PurchaseType.PAPAYABONUS:
                    case (int)InGamePurchaseManager.PurchaseType.FRIENDSHIP:
                        break;

                    //crystal 구매
                    case (int)InGamePurchaseManager.PurchaseType.CRYSTAL:
                        break;
                    case (int)InGamePurchaseManager.PurchaseType.PURCHASE_RUNE:
                        // Shows the runes gathered from the reply, including every rune from an
                        // array-valued "rune" field.
                        UIResultBuyRune.Create(tableCode, purchasedRuneList);
                        break;
                    case (int)InGamePurchaseManager.PurchaseType.PURCHASE_EQUIP:

                        // A single pull needs the "IsPiece" key, because the indexer throws if it
                        // is missing. "source_code" is read only when IsPiece is positive;
                        // otherwise 0 is passed.
                        if (gachaCount == 1)
                        {
                            bool isPiece = System.Convert.ToInt32(data["IsPiece"]) > 0;
                            int source_code = 0;
                            if (isPiece)
                            {
                                source_code = System.Convert.ToInt32(data["source_code"]);
                            }
                            UIResultBuyOneItem.Create(tableCode, source_code, isPiece, itemList, petList);
                        }
                        else if (gachaCount == 10)
                        {
                            // A ten-pull equipment result shows only the item list, and any pets
                            // in petList are not passed.
                            UIResultBuyItem.Create(tableCode, itemList);
                        }
                        break;                    
                    case (int)InGamePurchaseManager.PurchaseType.PURCHASE_PET:
                        if (gachaCount == 1)
                        {
                            bool isPiece = System.Convert.ToInt32(data["IsPiece"]) > 0;
                            int source_code = 0;
                            if (isPiece)
                            {
                                source_code = System.Convert.ToInt32(data["source_code"]);
                            }
                            UIResultBuyOneItem.Create(tableCode, source_code, isPiece, itemList, petList);
                        }
                        
                        else if (gachaCount == 10)
                        {
                            // Builds one mixed list for the pet screen, pets first and then items.
                            // For example, 2 pets and 8 items give 10 entries in that order.
                            List<object> itemPetList = new List<object>();
                            for (int i = 0; i < petList.Count; ++i)
                            {
                                itemPetList.Add(petList[i]);
                            }

                            for (int i = 0; i < itemList.Count; ++i)
                            {
                                itemPetList.Add(itemList[i]);
                            }

                            UIResultBuyPet.Create(tableCode, itemPetList);
                        }
                        break;

                    // Pet tickets have only a single-pull case. A gachaCount of 10 or any other
                    // value shows nothing here.
                    case (int)InGamePurchaseManager.PurchaseType.ShopPetTicket:
                        if (gachaCount == 1)
                        {
                            bool isPiece = System.Convert.ToInt32(data["IsPiece"]) > 0;
                            int source_code = 0;
                            if (isPiece)
                            {
                                source_code = System.Convert.ToInt32(data["source_code"]);
                            }

                            // The screen opens only when something was obtained. With both lists
                            // empty, the reply updates state but shows no result.
                            if (itemList.Count > 0 || petList.Count > 0)
                                UIResultBuyOneItem.Create(tableCode, source_code, isPiece, itemList, petList);

                        }
                        break;

                    case (int)InGamePurchaseManager.PurchaseType.MILEAGE_BOX:
                        // A mileage box always uses the single-item screen, with source code 0 and
                        // not as a piece.
                        UIResultBuyOneItem.Create(tableCode, 0, false, itemList, petList);
                        break;
                    case (int)InGamePurchaseManager.PurchaseType.PURCHASE_RESOURCE:
                        break;
                    case (int)InGamePurchaseManager.PurchaseType.EXCHAGNGE_MATERIAL:
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Writes the currency values from a reply to the user info and the hero, then refreshes the
    /// property UI once. The first group skips keys whose values stringify to empty. The second
    /// group applies cash, gold, hero_coin and fairy_powder whenever the key exists. So a present
    /// gold, hero_coin or fairy_powder value is set twice with the same number.
    /// </summary>
    private void ParseCoinData(Dictionary<string, object> data)
    {
        if (data == null)
        {
            return;
        }
        if (data.ContainsKey("Gem") && !string.IsNullOrEmpty(System.Convert.ToString(data["Gem"])))
        {
            // "Gem" and "cash" both go to SetGem, and "cash" is applied later. With Gem 100 and
            // cash 120, the gem total ends at 120.
            SingletonBase<GameInfo>.Instance._userInfo.SetGem(System.Convert.ToInt32(data["Gem"]));
        }

        if (data.ContainsKey("gold") && !string.IsNullOrEmpty(System.Convert.ToString(data["gold"])))
        {
            SingletonGameObjectBase<CharacterManager>.Instance._Hero.SetProperty_gold(System.Convert.ToInt32(data["gold"]));
        }

        if (data.ContainsKey("hero_coin") && !string.IsNullOrEmpty(System.Convert.ToString(data["hero_coin"])))
        {
            SingletonGameObjectBase<CharacterManager>.Instance._Hero.SetProperty_herocoin(System.Convert.ToInt32(data["hero_coin"]));
        }

        if (data.ContainsKey("fairy_powder") && !string.IsNullOrEmpty(System.Convert.ToString(data["fairy_powder"])))
        {
            SingletonGameObjectBase<CharacterManager>.Instance._Hero.SetProperty_powder(System.Convert.ToInt32(data["fairy_powder"]));
        }

        if (data.ContainsKey("luxury_fairy_powder") && !string.IsNullOrEmpty(System.Convert.ToString(data["luxury_fairy_powder"])))
        {
            SingletonGameObjectBase<CharacterManager>.Instance._Hero.SetProperty_premiumPowder(System.Convert.ToInt32(data["luxury_fairy_powder"]));
        }

        //레드 티켓 증정
        if (data.ContainsKey("red_ticket") && !string.IsNullOrEmpty(System.Convert.ToString(data["red_ticket"])))
        {
            SingletonGameObjectBase<CharacterManager>.Instance._Hero.SetProperty_redticket(System.Convert.ToInt32(data["red_ticket"]));
        }

        if (data.ContainsKey("cash"))
        {
            SingletonBase<GameInfo>.Instance._userInfo.SetGem(System.Convert.ToInt32(data["cash"]));
        }

        if (data.ContainsKey("gold"))
        {
            SingletonGameObjectBase<CharacterManager>.Instance._Hero.SetProperty_gold(System.Convert.ToInt32(data["gold"]));
        }

        if (data.ContainsKey("hero_coin"))
        {
            SingletonGameObjectBase<CharacterManager>.Instance._Hero.SetProperty_herocoin(System.Convert.ToInt32(data["hero_coin"]));
        }

        if (data.ContainsKey("fairy_powder"))
        {
            SingletonGameObjectBase<CharacterManager>.Instance._Hero.SetProperty_powder(System.Convert.ToInt32(data["fairy_powder"]));
        }
        // The refresh runs even when no currency key was present, so the UI is redrawn after every
        // successful purchase reply.
        SingletonGameObjectBase<UIControlManager>.Instance.RefreshPropertyList();
    }
}
