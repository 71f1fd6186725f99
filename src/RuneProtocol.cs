/*
 * Sends rune requests to the game server and applies each reply to the client's rune lists,
 * currencies, achievements and UI. Each Request method sets a pending mode where one is needed,
 * fills a ProtocolData with the user, server and hero identity, shows the loading indicator, sends
 * the command and registers the caller's callback under the returned protocol id. Process later
 * dispatches each reply by its command. Three commands carry more than one kind of request, so
 * their replies are routed by the mode field that the matching request set. Error clears all three
 * modes, and each reply path clears the mode it used.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Constants.Networks;
using Protocols = Constants.Networks.Protocols;

/// <summary>
/// Keeps one mode per multiplexed command rather than one per request. If a second request on the
/// same command is sent before the first reply arrives, both replies are routed by the later mode.
/// Process and Error override the inherited entry points, and SetProcessAfterEvent and
/// HideLodingIndicator are inherited members used by every request method.
/// </summary>
public class RuneProtocol : ProtocolBase
{
    #region Field
    /// <summary>
    /// Tells Process whether an InformRunesPageOrInven reply answers a page request or an inventory
    /// request. None means no such request is pending, and the reply then reaches no handler.
    /// </summary>
    public enum RunePageOrInvenInfoType : int
    {
        Page = 0,
        Inven = 1,
        None = 2,
    }
    /// <summary>
    /// Selects the handler for an EquipOrUnEquipOrBuy reply. Equip, UnEquip and Buy are set by
    /// their own request methods; CheatBuy can only be set through SetBuySwitch, because the fields
    /// are private to this class.
    /// </summary>
    public enum RuneEquipOrUnEquipOrBuyType : int
    {
        Equip = 0,
        UnEquip = 1,
        Buy = 2,
        CheatBuy = 3,
        None = 4,
    }
    /// <summary>
    /// Chooses between the plain and the design-based handler for a Combine reply, since
    /// RequestCombine and RequestDesignCombine send the same command.
    /// </summary>
    public enum RuneComposeType : int
    {
        Compose = 0,
        DesignCompose = 1,
        None = 2,
    }
    /// <summary>
    /// Lowest RuneConstant.RuneRank value, as an int, that counts toward the GetGradeARuneCount
    /// achievement. A rune whose rank casts to 4 or more counts; a rank of 3 does not.
    /// </summary>
    private const int GradeARuneMinRank = 4;
    /// <summary>
    /// Pending mode for InformRunesPageOrInven. It is set by the page and inventory request methods
    /// and cleared by Process, by both handlers and by Error.
    /// </summary>
    private RunePageOrInvenInfoType _runePageOrInvenInfoType = RunePageOrInvenInfoType.None;
    /// <summary>
    /// Pending mode for EquipOrUnEquipOrBuy. It is set by RequestEquip, RequestUnEquip, RequestBuy
    /// or SetBuySwitch and read by Process and Error.
    /// </summary>
    private RuneEquipOrUnEquipOrBuyType _runeEquipOrUnEquipOrBuyType = RuneEquipOrUnEquipOrBuyType.None;
    /// <summary>
    /// Pending mode for Combine. It is set by the two compose request methods and cleared once the
    /// reply or an error arrives.
    /// </summary>
    private RuneComposeType _runeComposeType = RuneComposeType.None;
    #endregion
    #region Override Method
    /// <summary>
    /// Handles a failed reply. After the base handling it shows a confirm popup when a buy failed
    /// with ERROR_SO_MANY_RUNE, then clears every pending mode.
    /// </summary>
    public override void Error(Dictionary<string, object> receivedData)
    {
        base.Error(receivedData);
        // A null dictionary skips the popup check but still reaches the mode reset at the end.
        if (receivedData != null)
        {
            // Both the command and the error code under "Request" must be present; if either is
            // missing, the popup check is skipped.
            if (receivedData.ContainsKey(ProtocolKey.Command) == true &&
                receivedData.ContainsKey("Request") == true)
            {
                // The command arrives as a boxed value. Convert.ToInt32 accepts any numeric type
                // or numeric string before the enum cast.
                Protocols.Rune protocolDef = (Protocols.Rune)Convert.ToInt32(receivedData[ProtocolKey.Command]);
                ErrorCode errCode = (ErrorCode)Convert.ToInt32(receivedData["Request"]);
                switch (protocolDef)
                {
                case Protocols.Rune.EquipOrUnEquipOrBuy:
                    // Only a buy rejected for holding too many runes gets a popup. The mode still
                    // reads Buy here because it is cleared only after this switch.
                    if (_runeEquipOrUnEquipOrBuyType == RuneEquipOrUnEquipOrBuyType.Buy &&
                        errCode == ErrorCode.ERROR_SO_MANY_RUNE)
                    {
                        UISystemFadeOutPopUp.Confirm(920854101, null);
                    }
                    break;
                }
            }
        }
        // All three modes are cleared whatever the failed command was. A later reply on any
        // multiplexed command reaches no handler until a new request sets its mode again.
        _runePageOrInvenInfoType = RunePageOrInvenInfoType.None;
        _runeEquipOrUnEquipOrBuyType = RuneEquipOrUnEquipOrBuyType.None;
        _runeComposeType = RuneComposeType.None;
    }

    /// <summary>
    /// Asks the hero to recompute through RefreshGs. It is called last in the equip, unequip and
    /// destroy reply handlers, after the rune lists and status have been updated.
    /// </summary>
    private void CheckHs()
    {
        SingletonGameObjectBase<CharacterManager>.Instance._Hero.RefreshGs();
    }

    /// <summary>
    /// Dispatches a successful reply by its command after the base handling. Commands with a single
    /// request kind go straight to their handler. EquipOrUnEquipOrBuy, InformRunesPageOrInven and
    /// Combine read their pending mode to choose a handler, and a None mode matches no case, so the
    /// reply is not applied. A reply without a command key does nothing here.
    /// </summary>
    public override void Process(Dictionary<string, object> receivedData)
    {
        base.Process(receivedData);
        if (receivedData.ContainsKey(ProtocolKey.Command) == true)
        {
            // Same numeric conversion as in Error before casting to the rune command enum.
            Protocols.Rune protocolDef = (Protocols.Rune)Convert.ToInt32(receivedData[ProtocolKey.Command]);
            switch (protocolDef)
            {
            case Protocols.Rune.InformRunes:
                {
                    ReceivedInformRunes(receivedData);
                }
                break;
            case Protocols.Rune.EquipOrUnEquipOrBuy:
                {
                    // The mode chooses among equip, unequip, buy and cheat buy, because all four
                    // share this command.
                    switch (_runeEquipOrUnEquipOrBuyType)
                    {
                    case RuneEquipOrUnEquipOrBuyType.Equip:
                        ReceivedEquip(receivedData);
                        break;
                    case RuneEquipOrUnEquipOrBuyType.UnEquip:
                        ReceivedUnEquip(receivedData);
                        break;
                    case RuneEquipOrUnEquipOrBuyType.Buy:
                        ReceivedBuy(receivedData);
                        break;
                    case RuneEquipOrUnEquipOrBuyType.CheatBuy:
                        ReceivedCheatBuy(receivedData);
                        break;
                    }
                    // The mode is cleared once the handler returns, so the next reply on this
                    // command cannot reuse it. Each handler also clears it on entry, which still
                    // takes effect if the handler throws partway through.
                    _runeEquipOrUnEquipOrBuyType = RuneEquipOrUnEquipOrBuyType.None;
                }
                break;
            case Protocols.Rune.InformRunesPageOrInven:
                {
                    // Page and inventory requests share this command and differ only in page_type
                    // and rank_type, so the mode set by the request picks the handler.
                    switch (_runePageOrInvenInfoType)
                    {
                    case RunePageOrInvenInfoType.Page:
                        ReceivedRunesInPage(receivedData);
                        break;
                    case RunePageOrInvenInfoType.Inven:
                        ReceivedRunesInInven(receivedData);
                        break;
                    }
                    // Cleared after the handler, so a later page or inventory reply needs a fresh
                    // request to be applied.
                    _runePageOrInvenInfoType = RunePageOrInvenInfoType.None;
                }
                break;
            case Protocols.Rune.RunePageBuy:
                {
                    ReceivedPageBuy(receivedData);
                }
                break;
            case Protocols.Rune.Combine:
                {
                    // RequestCombine and RequestDesignCombine both send Combine; the mode tells
                    // the reply which of them it answers.
                    switch (_runeComposeType)
                    {
                    case RuneComposeType.Compose:
                        ReceivedCombine(receivedData);
                        break;
                    case RuneComposeType.DesignCompose:
                        ReceivedDesignCombine(receivedData);
                        break;
                    }
                    // Cleared after the handler, matching the other multiplexed commands.
                    _runeComposeType = RuneComposeType.None;
                }
                break;
            case Protocols.Rune.CreateDesign:
                {
                    ReceivedCreateDesign(receivedData);
                }
                break;
            case Protocols.Rune.Sell:
                {
                    ReceivedSell(receivedData);
                }
                break;
            // Destroy replies are not parsed; the handler only refreshes derived state.
            case Protocols.Rune.Destroy:
                {
                    ReceivedDestroy(receivedData);
                }
                break;
            }
        }
    }

    #endregion
    #region Custom Method
    /// <summary>
    /// Sets the EquipOrUnEquipOrBuy mode directly, for a request sent without one of the request
    /// methods below, and is the only way to select CheatBuy. It must be called before the reply
    /// arrives, because Process reads the mode at that point.
    /// </summary>
    public void SetBuySwitch(RuneEquipOrUnEquipOrBuyType runeType)
    {
        _runeEquipOrUnEquipOrBuyType = runeType;
    }

    /// <summary>
    /// Requests the full rune list for the user and the current hero. The reply handler replaces
    /// both local rune lists with its contents.
    /// </summary>
    public void RequestInformRunes(Action<bool> afterEvent = null)
    {
        ProtocolData data = new ProtocolData();
        // Every request in this class starts with the same identity fields: ZenvalorID, the user
        // sequence, ServerID and the current hero sequence.
        data.AddData(ProtocolKey.ZenvalorID, (string)SingletonBase<GameInfo>.Instance._userInfo._ZenvalorID);
        data.AddData(ProtocolKey.UserSeq, (int)SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        data.AddData(ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
        data.AddData(ProtocolKey.CharacterSeq, (int)SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
        // The indicator is shown before sending, and hiding it is left to the callback chain built
        // next.
        UILoadingIndicator.Show(0);

        // Using += on a null delegate yields a delegate that holds only HideLodingIndicator, so
        // callers may omit afterEvent. Otherwise the caller's callback comes first in the
        // invocation list and the hide runs after it.
        afterEvent += HideLodingIndicator;

        // SendRequest returns an id for this request, and the combined callback is registered
        // under that id.
        int protocolID = NetworkManager.instance.SendRequest((int)Protocols.Rune.InformRunes, data);
        SetProcessAfterEvent(protocolID, afterEvent);
    }

    /// <summary>
    /// Asks for the runes on one rune page. The fixed page_type and rank_type values mark the page
    /// query, and the Page mode routes the reply to ReceivedRunesInPage.
    /// </summary>
    public void RequestInformRunesInPage(int currentPage, Action<bool> afterEvent = null)
    {
        // The mode is set before sending, so it is already in place when the reply is processed.
        _runePageOrInvenInfoType = RunePageOrInvenInfoType.Page;

        ProtocolData data = new ProtocolData();
        data.AddData(ProtocolKey.ZenvalorID, (string)SingletonBase<GameInfo>.Instance._userInfo._ZenvalorID);
        data.AddData(ProtocolKey.UserSeq, (int)SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        data.AddData(ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
        data.AddData(ProtocolKey.CharacterSeq, (int)SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
        // For a page query, page_type is 1 and rank_type is 0; only the page number varies.
        data.AddData("page_type", 1);
        data.AddData("rank_type", 0);
        data.AddData("page", (int)currentPage);
        UILoadingIndicator.Show(0);

        afterEvent += HideLodingIndicator;

        int protocolID = NetworkManager.instance.SendRequest((int)Protocols.Rune.InformRunesPageOrInven, data);
        SetProcessAfterEvent(protocolID, afterEvent);
    }

    /// <summary>
    /// Asks for one inventory page filtered by rankType. A page_type of 0 distinguishes this from
    /// the page query, and the Inven mode routes the reply to ReceivedRunesInInven.
    /// </summary>
    public void RequestInformRunesInInven(int rankType, int invenPage, Action<bool> afterEvent = null)
    {
        _runePageOrInvenInfoType = RunePageOrInvenInfoType.Inven;

        ProtocolData data = new ProtocolData();
        data.AddData(ProtocolKey.ZenvalorID, (string)SingletonBase<GameInfo>.Instance._userInfo._ZenvalorID);
        data.AddData(ProtocolKey.UserSeq, (int)SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        data.AddData(ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
        data.AddData(ProtocolKey.CharacterSeq, (int)SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
        // page_type 0 together with the caller's rankType and page number forms the inventory
        // query.
        data.AddData("page_type", 0);
        data.AddData("rank_type", rankType);
        data.AddData("page", invenPage);
        UILoadingIndicator.Show(0);

        afterEvent += HideLodingIndicator;

        int protocolID = NetworkManager.instance.SendRequest((int)Protocols.Rune.InformRunesPageOrInven, data);
        SetProcessAfterEvent(protocolID, afterEvent);
    }

    /// <summary>
    /// Asks to unlock rune page targetPage. No mode is needed because RunePageBuy has a single
    /// handler, ReceivedPageBuy, which updates hero coins and the unlocked-page string.
    /// </summary>
    public void RequestRunePageBuy(int targetPage, Action<bool> afterEvent = null)
    {
        ProtocolData data = new ProtocolData();
        data.AddData(ProtocolKey.ZenvalorID, (string)SingletonBase<GameInfo>.Instance._userInfo._ZenvalorID);
        data.AddData(ProtocolKey.UserSeq, (int)SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        data.AddData(ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
        data.AddData(ProtocolKey.CharacterSeq, (int)SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
        data.AddData("page", targetPage);
        UILoadingIndicator.Show(0);

        afterEvent += HideLodingIndicator;

        int protocolID = NetworkManager.instance.SendRequest((int)Protocols.Rune.RunePageBuy, data);
        SetProcessAfterEvent(protocolID, afterEvent);
    }

    /// <summary>
    /// Sends a plain compose of the runes in runeOrDeisnSeqList. Each entry becomes a 1-based idx_N
    /// field: for [101, 205, 307] the payload holds idx_1=101, idx_2=205 and idx_3=307. An empty
    /// list sends only the identity fields and design_by.
    /// </summary>
    public void RequestCombine(List<int> runeOrDeisnSeqList, Action<bool> afterEvent = null)
    {
        _runeComposeType = RuneComposeType.Compose;

        ProtocolData data = new ProtocolData();

        data.AddData(ProtocolKey.ZenvalorID, (string)SingletonBase<GameInfo>.Instance._userInfo._ZenvalorID);
        data.AddData(ProtocolKey.UserSeq, (int)SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        data.AddData(ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
        data.AddData(ProtocolKey.CharacterSeq, (int)SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
        // design_by 0 is the value for a plain compose; RequestDesignCombine sends 1 on the same
        // command.
        data.AddData("design_by", 0);

        // A null list throws at Count after the mode has been set but before anything is sent.
        for (int i=0; i<runeOrDeisnSeqList.Count; i++)
        {
            data.AddData(string.Format("idx_{0}", i+1), runeOrDeisnSeqList[i]);
        }

        UILoadingIndicator.Show(0);

        afterEvent += HideLodingIndicator;

        int protocolID = NetworkManager.instance.SendRequest((int)Protocols.Rune.Combine, data);
        SetProcessAfterEvent(protocolID, afterEvent);

        // The quest event is posted right after sending and before any reply, so it is raised
        // whether or not the compose later succeeds. It is skipped when no quest waits on
        // RuneCompose.
        if (SingletonGameObjectBase<QuestManager>.Instance.IsExistEvent(CommonEventType.RuneCompose) == true)
        {
            SingletonGameObjectBase<QuestManager>.Instance.OnMessage(this, new RuneComposeEvent(runeOrDeisnSeqList));
        }
    }

    /// <summary>
    /// Sends a design compose of one rune with design_by 1, attaching the item index of each design
    /// currently held by RuneManager. Unlike RequestCombine, it posts no quest event.
    /// </summary>
    public void RequestDesignCombine(int runeIdx, Action<bool> afterEvent = null)
    {
        _runeComposeType = RuneComposeType.DesignCompose;

        ProtocolData data = new ProtocolData();

        data.AddData(ProtocolKey.ZenvalorID, (string)SingletonBase<GameInfo>.Instance._userInfo._ZenvalorID);
        data.AddData(ProtocolKey.UserSeq, (int)SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        data.AddData(ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
        data.AddData(ProtocolKey.CharacterSeq, (int)SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
        data.AddData("design_by", 1);

        // Each of the three design slots is optional. A slot missing from the dictionary or
        // holding null adds no field, and a null dictionary adds none of the three.
        Dictionary<RuneConstant.RuneDesignType, ItemBase> runeDesignDic = SingletonBase<RuneManager>.Instance.GetAllRuneDesign();
        if (runeDesignDic != null)
        {
            if (runeDesignDic.ContainsKey(RuneConstant.RuneDesignType.DesignAdvancement) == true &&
                runeDesignDic[RuneConstant.RuneDesignType.DesignAdvancement] != null)
            {
                data.AddData("design_item_rank", runeDesignDic[RuneConstant.RuneDesignType.DesignAdvancement]._ItemIdx);
            }

            if (runeDesignDic.ContainsKey(RuneConstant.RuneDesignType.DesignOption) == true &&
                runeDesignDic[RuneConstant.RuneDesignType.DesignOption] != null)
            {
                data.AddData("design_item_option", runeDesignDic[RuneConstant.RuneDesignType.DesignOption]._ItemIdx);
            }

            if (runeDesignDic.ContainsKey(RuneConstant.RuneDesignType.DesignShape) == true &&
                runeDesignDic[RuneConstant.RuneDesignType.DesignShape] != null)
            {
                data.AddData("design_item_shape", runeDesignDic[RuneConstant.RuneDesignType.DesignShape]._ItemIdx);
            }
        }

        // The single target rune goes out as idx_1, the same key that the first entry gets in
        // RequestCombine.
        data.AddData(string.Format("idx_{0}", 1), runeIdx);
        UILoadingIndicator.Show(0);

        afterEvent += HideLodingIndicator;

        int protocolID = NetworkManager.instance.SendRequest((int)Protocols.Rune.Combine, data);
        SetProcessAfterEvent(protocolID, afterEvent);
    }

    /// <summary>
    /// Asks to place rune runeIdx with code runeCode at position runeEquipPos. A rune_equip value
    /// of 1 marks equipping, and the Equip mode routes the reply to ReceivedEquip.
    /// </summary>
    public void RequestEquip(int runeIdx, int runeCode, int runeEquipPos, Action<bool> afterEvent = null)
    {
        _runeEquipOrUnEquipOrBuyType = RuneEquipOrUnEquipOrBuyType.Equip;

        ProtocolData data = new ProtocolData();
        data.AddData(ProtocolKey.ZenvalorID, (string)SingletonBase<GameInfo>.Instance._userInfo._ZenvalorID);
        data.AddData(ProtocolKey.UserSeq, (int)SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        data.AddData(ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
        data.AddData("idx", runeIdx);
        data.AddData(ProtocolKey.CharacterSeq, (int)SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
        data.AddData("rune_code", runeCode);
        data.AddData("rune_equip", 1);
        data.AddData("rune_equip_place", (int)runeEquipPos);
        UILoadingIndicator.Show(0);

        afterEvent += HideLodingIndicator;

        int protocolID = NetworkManager.instance.SendRequest((int)Protocols.Rune.EquipOrUnEquipOrBuy, data);
        SetProcessAfterEvent(protocolID, afterEvent);
    }

    /// <summary>
    /// Same payload as RequestEquip except rune_equip 0. The UnEquip mode routes the reply to
    /// ReceivedUnEquip, which moves the returned runes back to the unequipped list.
    /// </summary>
    public void RequestUnEquip(int runeIdx, int runeCode, int runeEquipPos, Action<bool> afterEvent = null)
    {
        _runeEquipOrUnEquipOrBuyType = RuneEquipOrUnEquipOrBuyType.UnEquip;

        ProtocolData data = new ProtocolData();
        data.AddData(ProtocolKey.ZenvalorID, (string)SingletonBase<GameInfo>.Instance._userInfo._ZenvalorID);
        data.AddData(ProtocolKey.UserSeq, (int)SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        data.AddData(ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
        data.AddData("idx", runeIdx);
        data.AddData(ProtocolKey.CharacterSeq, (int)SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
        data.AddData("rune_code", runeCode);
        data.AddData("rune_equip", 0);
        data.AddData("rune_equip_place", (int)runeEquipPos);
        UILoadingIndicator.Show(0);

        afterEvent += HideLodingIndicator;

        int protocolID = NetworkManager.instance.SendRequest((int)Protocols.Rune.EquipOrUnEquipOrBuy, data);
        SetProcessAfterEvent(protocolID, afterEvent);
    }

    /// <summary>
    /// Buys a rune by table code over the same command that equip and unequip use. idx, rune_equip
    /// and rune_equip_place are sent as 0. The Buy mode sends the reply to ReceivedBuy and lets
    /// Error show the too-many-runes popup.
    /// </summary>
    public void RequestBuy(int runeTableCode, Action<bool> afterEvent = null)
    {
        _runeEquipOrUnEquipOrBuyType = RuneEquipOrUnEquipOrBuyType.Buy;

        ProtocolData data = new ProtocolData();
        data.AddData(ProtocolKey.ZenvalorID, (string)SingletonBase<GameInfo>.Instance._userInfo._ZenvalorID);
        data.AddData(ProtocolKey.UserSeq, (int)SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        data.AddData(ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
        data.AddData("idx", 0);
        data.AddData(ProtocolKey.CharacterSeq, (int)SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
        data.AddData("rune_code", (int)runeTableCode);
        data.AddData("rune_equip", 0);
        data.AddData("rune_equip_place", 0);
        UILoadingIndicator.Show(0);

        afterEvent += HideLodingIndicator;

        int protocolID = NetworkManager.instance.SendRequest((int)Protocols.Rune.EquipOrUnEquipOrBuy, data);
        SetProcessAfterEvent(protocolID, afterEvent);
    }

    /// <summary>
    /// Sends item_code on the CreateDesign command. The reply goes to ReceivedCreateDesign, which
    /// passes its data to ItemManager.ParseUpdateItemData.
    /// </summary>
    public void RequestCreateScroll(int itemCode, Action<bool> afterEvent = null)
    {
        ProtocolData data = new ProtocolData();
        data.AddData(ProtocolKey.ZenvalorID, (string)SingletonBase<GameInfo>.Instance._userInfo._ZenvalorID);
        data.AddData(ProtocolKey.UserSeq, (int)SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        data.AddData(ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
        data.AddData(ProtocolKey.CharacterSeq, (int)SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
        data.AddData("item_code", itemCode);

        UILoadingIndicator.Show(0);

        afterEvent += HideLodingIndicator;

        int protocolID = NetworkManager.instance.SendRequest((int)Protocols.Rune.CreateDesign, data);
        SetProcessAfterEvent(protocolID, afterEvent);
    }

    /// <summary>
    /// Asks to sell the rune with sequence runeSeq; the reply handler only applies the returned
    /// gold.
    /// </summary>
    public void RequestSell(int runeSeq, Action<bool> afterEvent = null)
    {
        ProtocolData data = new ProtocolData();
        data.AddData(ProtocolKey.ZenvalorID, (string)SingletonBase<GameInfo>.Instance._userInfo._ZenvalorID);
        data.AddData(ProtocolKey.UserSeq, (int)SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        data.AddData(ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
        data.AddData(ProtocolKey.CharacterSeq, (int)SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
        data.AddData("idx", runeSeq);

        UILoadingIndicator.Show(0);

        afterEvent += HideLodingIndicator;

        int protocolID = NetworkManager.instance.SendRequest((int)Protocols.Rune.Sell, data);
        SetProcessAfterEvent(protocolID, afterEvent);
    }

    /// <summary>
    /// Asks to destroy the rune with sequence runeSeq. The reply handler reads nothing from the
    /// reply; it only refreshes hero status, the rune inventory and character UI, and RefreshGs.
    /// </summary>
    public void RequestDestroy(int runeSeq, Action<bool> afterEvent = null)
    {
        ProtocolData data = new ProtocolData();
        data.AddData(ProtocolKey.ZenvalorID, (string)SingletonBase<GameInfo>.Instance._userInfo._ZenvalorID);
        data.AddData(ProtocolKey.UserSeq, (int)SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        data.AddData(ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
        data.AddData(ProtocolKey.CharacterSeq, (int)SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
        data.AddData("idx", runeSeq);

        UILoadingIndicator.Show(0);

        afterEvent += HideLodingIndicator;

        int protocolID = NetworkManager.instance.SendRequest((int)Protocols.Rune.Destroy, data);
        SetProcessAfterEvent(protocolID, afterEvent);
    }
    #endregion
    #region Received
    /// <summary>
    /// Rebuilds local rune state from a full list. Both lists are cleared first. Each rune then
    /// goes to the unequipped list when rune_equip is 0, or otherwise onto the page that holds its
    /// position. Equipped runes of the current hero go through Equip, and those of another
    /// character go through OtherEquip with that character's sequence.
    /// </summary>
    private void ReceivedInformRunes(Dictionary<string, object> receivedData)
    {
        if (receivedData.ContainsKey(ProtocolKey.DataField) == true)
        {
            // Clearing happens as soon as DataField exists, before the payload is checked, so a
            // DataField that is not a dictionary leaves both lists empty.
            SingletonBase<RuneManager>.Instance.ClearUnEquipRune();
            SingletonBase<RuneManager>.Instance.ClearEquipRune();

            Dictionary<string, object> dataValues = receivedData[ProtocolKey.DataField] as Dictionary<string, object>;
            if (dataValues != null)
            {
                // A "runes" value that is not an ArrayList gives null, which skips both the loop
                // and the status refresh.
                ArrayList runeArray = dataValues["runes"] as ArrayList;
                if (runeArray != null)
                {
                    for (int i = 0; i < runeArray.Count; i++)
                    {
                        Dictionary<string, object> runeDic = runeArray[i] as Dictionary<string, object>;
                        if (runeDic != null)
                        {
                            // Each rune is parsed inside its own try, so an entry with a missing
                            // key or an unconvertible value is skipped and the remaining runes
                            // still load.
                            try
                            {
                                int runeIdx = Convert.ToInt32(runeDic["idx"]);
                                int characterSeq = Convert.ToInt32(runeDic[ProtocolKey.CharacterSeq]);
                                int runeCode = Convert.ToInt32(runeDic["rune_code"]);
                                int runeRank = Convert.ToInt32(runeDic["rune_rank"]);
                                int runeOption = Convert.ToInt32(runeDic["rune_option"]);
                                int runeShape = Convert.ToInt32(runeDic["rune_shape"]);
                                int runeEquip = Convert.ToInt32(runeDic["rune_equip"]);
                                int runeEquipPos = Convert.ToInt32(runeDic["rune_equip_place"]);

                                Rune rune = new Rune(runeIdx, runeCode, runeRank, runeOption, runeShape, runeEquip, runeEquipPos);
                                if (rune != null)
                                {
                                    // Any non-zero rune_equip value counts as equipped.
                                    if (runeEquip == 0)
                                    {
                                        SingletonBase<RuneManager>.Instance._RuneList.AddUnEquipRune(rune);
                                    }
                                    else
                                    {
                                        // RuneManager derives the page from the equip position, so
                                        // the position alone decides which page receives the rune.
                                        int runePage = SingletonBase<RuneManager>.Instance.GetRunePageNumber(runeEquipPos);
                                        // The character sequence sent by the server decides
                                        // ownership: a match with the current hero uses Equip, and
                                        // any other value uses OtherEquip.
                                        if (characterSeq == SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq)
                                        {
                                            if (SingletonBase<RuneManager>.Instance.Equip(runePage, rune, runeEquipPos) == false)
                                            {
                                            }
                                        }
                                        else
                                        {
                                            if (SingletonBase<RuneManager>.Instance.OtherEquip(runePage, characterSeq, rune, runeEquipPos) == false)
                                            {
                                            }
                                        }
                                    }
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                    // Hero status is refreshed once after the whole list rather than after each
                    // rune.
                    SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot._StatusRenewal.Refresh();
                }
            }
        }
    }

    /// <summary>
    /// Applies an equip reply. It updates hero coins and gems when they are present, moves each
    /// returned rune from the unequipped list onto its page, and then refreshes status, UI, the
    /// attached-rune achievement and RefreshGs.
    /// </summary>
    private void ReceivedEquip(Dictionary<string, object> receivedData)
    {
        // Cleared on entry, so the mode is reset even if parsing below throws.
        _runeEquipOrUnEquipOrBuyType = RuneEquipOrUnEquipOrBuyType.None;

        if (receivedData.ContainsKey(ProtocolKey.DataField) == true)
        {
            Dictionary<string, object> dataValues = receivedData[ProtocolKey.DataField] as Dictionary<string, object>;
            if (dataValues != null)
            {
                if (dataValues.ContainsKey("hero_coin") == true)
                {
                    // Each currency is applied only when present: hero_coin goes to SetHeroCoin
                    // and cash goes to SetGem.
                    SingletonBase<GameInfo>.Instance.SetHeroCoin(Convert.ToInt32(dataValues["hero_coin"]));
                }

                if (dataValues.ContainsKey("cash") == true)
                {
                    SingletonBase<GameInfo>.Instance._userInfo.SetGem(Convert.ToInt32(dataValues["cash"]));
                }

                // "Rune".ToLower() is the key "rune"; in this reply it holds an array of runes.
                ArrayList runeArray = dataValues["Rune".ToLower()] as ArrayList;
                if (runeArray != null)
                {
                    for (int i = 0; i < runeArray.Count; i++)
                    {
                        Dictionary<string, object> runeDic = runeArray[i] as Dictionary<string, object>;
                        if (runeDic != null)
                        {
                            int runeIdx = Convert.ToInt32(runeDic["idx"]);
                            int characterSeq = Convert.ToInt32(runeDic[ProtocolKey.CharacterSeq]);
                            int runeCode = Convert.ToInt32(runeDic["rune_code"]);
                            int runeRank = Convert.ToInt32(runeDic["rune_rank"]);
                            int runeOption = Convert.ToInt32(runeDic["rune_option"]);
                            int runeShape = Convert.ToInt32(runeDic["rune_shape"]);
                            int runeEquip = Convert.ToInt32(runeDic["rune_equip"]);
                            int runeEquipPos = Convert.ToInt32(runeDic["rune_equip_place"]);

                            Rune rune = new Rune(runeIdx, runeCode, runeRank, runeOption, runeShape, runeEquip, runeEquipPos);
                            if (rune != null)
                            {
                                // The rune is removed from the unequipped list before equipping,
                                // so it is not listed in both places.
                                SingletonBase<RuneManager>.Instance.RemoveUnEquipRune(rune);
                                int runePage = SingletonBase<RuneManager>.Instance.GetRunePageNumber(runeEquipPos);
                                if (characterSeq == SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq)
                                {
                                    if (SingletonBase<RuneManager>.Instance.Equip(runePage, rune, runeEquipPos) == false)
                                    {
                                    }
                                }
                                else
                                {
                                    if (SingletonBase<RuneManager>.Instance.OtherEquip(runePage, characterSeq, rune, runeEquipPos) == false)
                                    {
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // These refreshes run whenever DataField exists, even if its payload was not a
            // dictionary.
            SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot._StatusRenewal.Refresh();
            SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UIRuneInven.GetDefaultName());

            // The achievement receives the total number of runes on the current page, not the
            // number just equipped, and only when that page has an entry in the equip dictionary.
            if (SingletonBase<RuneManager>.Instance._RuneList._EquipRuneDic.ContainsKey(SingletonBase<RuneManager>.Instance._CurrentRunePage) == true)
            {
                SingletonGameObjectBase<AchievementManager>.Instance.UpdateAchieveInfo(AchieveType.AttatchRuneCount, SingletonBase<RuneManager>.Instance._RuneList._EquipRuneDic[SingletonBase<RuneManager>.Instance._CurrentRunePage].Count, true);
            }

            // The character panel and RefreshGs come last, after the rune lists and status have
            // been updated.
            SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UICharacterState.GetDefaultName());
            CheckHs();
        }
    }

    /// <summary>
    /// Applies an unequip reply. It updates currencies, removes each returned rune from the current
    /// page's equipped list and adds it to the unequipped list, then refreshes status, UI and
    /// RefreshGs.
    /// </summary>
    private void ReceivedUnEquip(Dictionary<string, object> receivedData)
    {
        _runeEquipOrUnEquipOrBuyType = RuneEquipOrUnEquipOrBuyType.None;

        if (receivedData.ContainsKey(ProtocolKey.DataField) == true)
        {
            Dictionary<string, object> dataValues = receivedData[ProtocolKey.DataField] as Dictionary<string, object>;
            if (dataValues != null)
            {
                if (dataValues.ContainsKey("hero_coin") == true)
                {
                    SingletonBase<GameInfo>.Instance.SetHeroCoin(Convert.ToInt32(dataValues["hero_coin"]));
                }

                if (dataValues.ContainsKey("cash") == true)
                {
                    SingletonBase<GameInfo>.Instance._userInfo.SetGem(Convert.ToInt32(dataValues["cash"]));
                }

                ArrayList runeArray = dataValues["Rune".ToLower()] as ArrayList;
                if (runeArray != null)
                {
                    for (int i = 0; i < runeArray.Count; i++)
                    {
                        Dictionary<string, object> runeDic = runeArray[i] as Dictionary<string, object>;
                        if (runeDic != null)
                        {
                            int runeIdx = Convert.ToInt32(runeDic["idx"]);
                            int characterSeq = Convert.ToInt32(runeDic[ProtocolKey.CharacterSeq]);
                            int runeCode = Convert.ToInt32(runeDic["rune_code"]);
                            int runeRank = Convert.ToInt32(runeDic["rune_rank"]);
                            int runeOption = Convert.ToInt32(runeDic["rune_option"]);
                            int runeShape = Convert.ToInt32(runeDic["rune_shape"]);
                            int runeEquip = Convert.ToInt32(runeDic["rune_equip"]);
                            int runeEquipPos = Convert.ToInt32(runeDic["rune_equip_place"]);

                            Rune rune = new Rune(runeIdx, runeCode, runeRank, runeOption, runeShape, runeEquip, runeEquipPos);
                            if (rune != null)
                            {
                                // Removal uses the current rune page, not the page derived from
                                // the position as ReceivedEquip does, with an EquipRune built from
                                // the returned rune and its position.
                                SingletonBase<RuneManager>.Instance._RuneList.RemoveEquipRune(SingletonBase<RuneManager>.Instance._CurrentRunePage, new EquipRune(rune, runeEquipPos));
                                SingletonBase<RuneManager>.Instance._RuneList.AddUnEquipRune(rune);
                            }
                        }
                    }
                }
            }

            SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot._StatusRenewal.Refresh();
            SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UIRuneInven.GetDefaultName());
            SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UICharacterState.GetDefaultName());
            CheckHs();
        }
    }

    /// <summary>
    /// Applies a buy reply. Each bought rune is added to the unequipped list, grade-A ranks count
    /// toward an achievement, the new sequences are stored under NewRunes, currencies are updated
    /// and the rune inventory is refreshed. Money is then set from the whole reply.
    /// </summary>
    private void ReceivedBuy(Dictionary<string, object> receivedData)
    {
        _runeEquipOrUnEquipOrBuyType = RuneEquipOrUnEquipOrBuyType.None;

        if (receivedData.ContainsKey(ProtocolKey.DataField) == true)
        {
            Dictionary<string, object> dataValues = receivedData[ProtocolKey.DataField] as Dictionary<string, object>;
            if (dataValues != null)
            {
                List<int> newRuneSeqs = new List<int>();
                // The "rune" value may be a single dictionary or an array of them; the dictionary
                // cast is tried first, and the array is used when that cast gives null.
                if (dataValues.ContainsKey("Rune".ToLower()) == true)
                {
                    Dictionary<string, object> runeDic = dataValues["Rune".ToLower()] as Dictionary<string, object>;
                    if (runeDic != null)
                    {
                        int runeIdx = Convert.ToInt32(runeDic["idx"]);
                        int characterSeq = Convert.ToInt32(runeDic[ProtocolKey.CharacterSeq]);
                        int runeCode = Convert.ToInt32(runeDic["rune_code"]);
                        int runeRank = Convert.ToInt32(runeDic["rune_rank"]);
                        int runeOption = Convert.ToInt32(runeDic["rune_option"]);
                        int runeShape = Convert.ToInt32(runeDic["rune_shape"]);
                        int runeEquip = Convert.ToInt32(runeDic["rune_equip"]);
                        int runeEquipPos = Convert.ToInt32(runeDic["rune_equip_place"]);

                        Rune rune = new Rune(runeIdx, runeCode, runeRank, runeOption, runeShape, runeEquip, runeEquipPos);
                        if (rune != null)
                        {
                            SingletonBase<RuneManager>.Instance._RuneList.AddUnEquipRune(rune);
                            // With GradeARuneMinRank at 4, a rune whose rank is 4 or higher adds 1
                            // to GetGradeARuneCount, and a rank-3 rune adds nothing.
                            RuneConstant.RuneRank targetMinRank = (RuneConstant.RuneRank)GradeARuneMinRank;
                            RuneConstant.RuneRank runeRankType = rune.GetRank();
                            if (runeRankType >= targetMinRank)
                            {
                                SingletonGameObjectBase<AchievementManager>.Instance.UpdateAchieveInfo(AchieveType.GetGradeARuneCount, 1);
                            }
                            newRuneSeqs.Add(runeIdx);
                        }
                    }
                    else
                    {
                        // runeDic is reused as the per-element variable for the array form.
                        ArrayList runeArray = dataValues["Rune".ToLower()] as ArrayList;
                        if (runeArray != null)
                        {
                            for (int i = 0; i < runeArray.Count; i++)
                            {
                                runeDic = runeArray[i] as Dictionary<string, object>;
                                if (runeDic != null)
                                {
                                    int runeIdx = Convert.ToInt32(runeDic["idx"]);
                                    int characterSeq = Convert.ToInt32(runeDic[ProtocolKey.CharacterSeq]);
                                    int runeCode = Convert.ToInt32(runeDic["rune_code"]);
                                    int runeRank = Convert.ToInt32(runeDic["rune_rank"]);
                                    int runeOption = Convert.ToInt32(runeDic["rune_option"]);
                                    int runeShape = Convert.ToInt32(runeDic["rune_shape"]);
                                    int runeEquip = Convert.ToInt32(runeDic["rune_equip"]);
                                    int runeEquipPos = Convert.ToInt32(runeDic["rune_equip_place"]);

                                    Rune rune = new Rune(runeIdx, runeCode, runeRank, runeOption, runeShape, runeEquip, runeEquipPos);
                                    if (rune != null)
                                    {
                                        SingletonBase<RuneManager>.Instance._RuneList.AddUnEquipRune(rune);
                                        RuneConstant.RuneRank targetMinRank = (RuneConstant.RuneRank)GradeARuneMinRank;
                                        RuneConstant.RuneRank runeRankType = rune.GetRank();
                                        if (runeRankType >= targetMinRank)
                                        {
                                            SingletonGameObjectBase<AchievementManager>.Instance.UpdateAchieveInfo(AchieveType.GetGradeARuneCount, 1);
                                        }
                                    }
                                    newRuneSeqs.Add(runeIdx);
                                }
                            }
                        }
                    }
                }

                if (dataValues.ContainsKey("hero_coin") == true)
                {
                    SingletonBase<GameInfo>.Instance.SetHeroCoin(Convert.ToInt32(dataValues["hero_coin"]));
                }

                if (dataValues.ContainsKey("cash") == true)
                {
                    SingletonBase<GameInfo>.Instance._userInfo.SetGem(Convert.ToInt32(dataValues["cash"]));
                }

                SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UIRuneInven.GetDefaultName());

                if (newRuneSeqs.Count > 0)
                {
                    // NewRunes is written only when at least one rune arrived; a reply without
                    // runes makes no write.
                    GameUtil.SetPlayerPrefsFromString("NewRunes", newRuneSeqs);
                }
            }
        }
        // This overload takes the whole reply and runs even without DataField, after the hero coin
        // and gem updates above.
        SingletonBase<GameInfo>.Instance.SetMoney(receivedData);
    }

    /// <summary>
    /// Handles a cheat-buy reply the same way as ReceivedBuy, except that the runes sit under
    /// "added" and then "runes", again as a single dictionary or an array.
    /// </summary>
    private void ReceivedCheatBuy(Dictionary<string, object> receivedData)
    {
        _runeEquipOrUnEquipOrBuyType = RuneEquipOrUnEquipOrBuyType.None;

        if (receivedData.ContainsKey(ProtocolKey.DataField) == true)
        {
            Dictionary<string, object> dataValues = receivedData[ProtocolKey.DataField] as Dictionary<string, object>;
            if (dataValues != null)
            {
                List<int> newRuneSeqs = new List<int>();
                // Currency updates, the inventory refresh and the NewRunes write all sit inside
                // the "added"/"runes" branch. A reply without those keys changes only what
                // SetMoney applies at the end.
                if (dataValues.ContainsKey("added") == true)
                {
                    Dictionary<string, object> addedDic = dataValues["added"] as Dictionary<string, object>;
                    if (addedDic != null &&
                        addedDic.ContainsKey("runes") == true)
                    {
                        // Uses the same dictionary-first, array-fallback reading as the buy reply.
                        Dictionary<string, object> runeDic = addedDic["runes"] as Dictionary<string, object>;
                        if (runeDic != null)
                        {
                            int runeIdx = Convert.ToInt32(runeDic["idx"]);
                            int characterSeq = Convert.ToInt32(runeDic[ProtocolKey.CharacterSeq]);
                            int runeCode = Convert.ToInt32(runeDic["rune_code"]);
                            int runeRank = Convert.ToInt32(runeDic["rune_rank"]);
                            int runeOption = Convert.ToInt32(runeDic["rune_option"]);
                            int runeShape = Convert.ToInt32(runeDic["rune_shape"]);
                            int runeEquip = Convert.ToInt32(runeDic["rune_equip"]);
                            int runeEquipPos = Convert.ToInt32(runeDic["rune_equip_place"]);

                            Rune rune = new Rune(runeIdx, runeCode, runeRank, runeOption, runeShape, runeEquip, runeEquipPos);
                            if (rune != null)
                            {
                                SingletonBase<RuneManager>.Instance._RuneList.AddUnEquipRune(rune);
                                RuneConstant.RuneRank targetMinRank = (RuneConstant.RuneRank)GradeARuneMinRank;
                                RuneConstant.RuneRank runeRankType = rune.GetRank();
                                if (runeRankType >= targetMinRank)
                                {
                                    SingletonGameObjectBase<AchievementManager>.Instance.UpdateAchieveInfo(AchieveType.GetGradeARuneCount, 1);
                                }
                            }
                            newRuneSeqs.Add(runeIdx);
                        }
                        else
                        {
                            ArrayList runeArray = addedDic["runes"] as ArrayList;
                            if (runeArray != null)
                            {
                                for (int i = 0; i < runeArray.Count; i++)
                                {
                                    runeDic = runeArray[i] as Dictionary<string, object>;
                                    if (runeDic != null)
                                    {
                                        int runeIdx = Convert.ToInt32(runeDic["idx"]);
                                        int characterSeq = Convert.ToInt32(runeDic[ProtocolKey.CharacterSeq]);
                                        int runeCode = Convert.ToInt32(runeDic["rune_code"]);
                                        int runeRank = Convert.ToInt32(runeDic["rune_rank"]);
                                        int runeOption = Convert.ToInt32(runeDic["rune_option"]);
                                        int runeShape = Convert.ToInt32(runeDic["rune_shape"]);
                                        int runeEquip = Convert.ToInt32(runeDic["rune_equip"]);
                                        int runeEquipPos = Convert.ToInt32(runeDic["rune_equip_place"]);

                                        Rune rune = new Rune(runeIdx, runeCode, runeRank, runeOption, runeShape, runeEquip, runeEquipPos);
                                        if (rune != null)
                                        {
                                            SingletonBase<RuneManager>.Instance._RuneList.AddUnEquipRune(rune);
                                            RuneConstant.RuneRank targetMinRank = (RuneConstant.RuneRank)GradeARuneMinRank;
                                            RuneConstant.RuneRank runeRankType = rune.GetRank();
                                            if (runeRankType >= targetMinRank)
                                            {
                                                SingletonGameObjectBase<AchievementManager>.Instance.UpdateAchieveInfo(AchieveType.GetGradeARuneCount, 1);
                                            }
                                        }
                                        newRuneSeqs.Add(runeIdx);
                                    }
                                }
                            }
                        }
                        if (dataValues.ContainsKey("hero_coin") == true)
                        {
                            SingletonBase<GameInfo>.Instance.SetHeroCoin(Convert.ToInt32(dataValues["hero_coin"]));
                        }

                        if (dataValues.ContainsKey("cash") == true)
                        {
                            SingletonBase<GameInfo>.Instance._userInfo.SetGem(Convert.ToInt32(dataValues["cash"]));
                        }

                        SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UIRuneInven.GetDefaultName());

                        if (newRuneSeqs.Count > 0)
                        {
                            GameUtil.SetPlayerPrefsFromString("NewRunes", newRuneSeqs);
                        }
                    }
                }
            }
        }
        // Runs even when "added" is missing.
        SingletonBase<GameInfo>.Instance.SetMoney(receivedData);
    }

    /// <summary>
    /// Applies a sell reply by setting money from the "gold" value; nothing else in the reply is
    /// read.
    /// </summary>
    private void ReceivedSell(Dictionary<string, object> receivedData)
    {
        if (receivedData.ContainsKey(ProtocolKey.DataField) == true)
        {
            Dictionary<string, object> dataValues = receivedData[ProtocolKey.DataField] as Dictionary<string, object>;
            if (dataValues != null &&
                dataValues.ContainsKey("gold") == true)
            {
                // This uses the SetMoney(int) overload, not the whole-reply overload used after a
                // buy.
                SingletonBase<GameInfo>.Instance.SetMoney(Convert.ToInt32(dataValues["gold"]));
            }
        }
    }

    /// <summary>
    /// Ignores the reply contents and only refreshes derived state: hero status, the rune inventory
    /// and character UI, then RefreshGs.
    /// </summary>
    private void ReceivedDestroy(Dictionary<string, object> receivedData)
    {
        SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot._StatusRenewal.Refresh();
        SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UIRuneInven.GetDefaultName());
        SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UICharacterState.GetDefaultName());
        CheckHs();
    }

    /// <summary>
    /// Updates hero coins and passes rune_inven_unlocked to RuneManager.SetRunePageUnLocked; each
    /// field is applied only when it is present.
    /// </summary>
    private void ReceivedPageBuy(Dictionary<string, object> receivedData)
    {
        if (receivedData.ContainsKey(ProtocolKey.DataField) == true)
        {
            Dictionary<string, object> dataValues = receivedData[ProtocolKey.DataField] as Dictionary<string, object>;
            if (dataValues != null)
            {
                if (dataValues.ContainsKey("hero_coin") == true)
                {
                    SingletonBase<GameInfo>.Instance.SetHeroCoin(Convert.ToInt32(dataValues["hero_coin"]));
                }

                if (dataValues.ContainsKey("rune_inven_unlocked") == true)
                {
                    // Convert.ToString turns whatever type the server sent into the string form
                    // the manager takes.
                    SingletonBase<RuneManager>.Instance.SetRunePageUnLocked(Convert.ToString(dataValues["rune_inven_unlocked"]));
                }
            }
        }
    }

    /// <summary>
    /// Equips each rune of a page reply on the page derived from its position, for the hero or for
    /// another character, as in the full inform reply. Nothing is cleared first, and rune_equip is
    /// not checked, so every returned rune goes through Equip or OtherEquip.
    /// </summary>
    private void ReceivedRunesInPage(Dictionary<string, object> receivedData)
    {
        _runePageOrInvenInfoType = RunePageOrInvenInfoType.None;

        if (receivedData.ContainsKey(ProtocolKey.DataField) == true)
        {
            Dictionary<string, object> dataValues = receivedData[ProtocolKey.DataField] as Dictionary<string, object>;
            if (dataValues != null)
            {
                ArrayList runeArray = dataValues["runes"] as ArrayList;
                if (runeArray != null)
                {
                    for (int i = 0; i < runeArray.Count; i++)
                    {
                        Dictionary<string, object> runeDic = runeArray[i] as Dictionary<string, object>;
                        if (runeDic != null)
                        {
                            int runeIdx = Convert.ToInt32(runeDic["idx"]);
                            int characterSeq = Convert.ToInt32(runeDic[ProtocolKey.CharacterSeq]);
                            int runeCode = Convert.ToInt32(runeDic["rune_code"]);
                            int runeRank = Convert.ToInt32(runeDic["rune_rank"]);
                            int runeOption = Convert.ToInt32(runeDic["rune_option"]);
                            int runeShape = Convert.ToInt32(runeDic["rune_shape"]);
                            int runeEquip = Convert.ToInt32(runeDic["rune_equip"]);
                            int runeEquipPos = Convert.ToInt32(runeDic["rune_equip_place"]);

                            Rune rune = new Rune(runeIdx, runeCode, runeRank, runeOption, runeShape, runeEquip, runeEquipPos);
                            if (rune != null)
                            {
                                // Same position-to-page mapping as in the full inform reply.
                                int runePage = SingletonBase<RuneManager>.Instance.GetRunePageNumber(runeEquipPos);
                                if (characterSeq == SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq)
                                {
                                    if (SingletonBase<RuneManager>.Instance.Equip(runePage, rune, runeEquipPos) == false)
                                    {
                                    }
                                }
                                else
                                {
                                    if (SingletonBase<RuneManager>.Instance.OtherEquip(runePage, characterSeq, rune, runeEquipPos) == false)
                                    {
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Moves each rune of an inventory reply to the unequipped list after removing it from the
    /// current page's equipped list, as ReceivedUnEquip does. Existing entries are not cleared
    /// first, and no status or UI refresh follows.
    /// </summary>
    private void ReceivedRunesInInven(Dictionary<string, object> receivedData)
    {
        _runePageOrInvenInfoType = RunePageOrInvenInfoType.None;

        if (receivedData.ContainsKey(ProtocolKey.DataField) == true)
        {
            Dictionary<string, object> dataValues = receivedData[ProtocolKey.DataField] as Dictionary<string, object>;
            if (dataValues != null)
            {
                ArrayList runeArray = dataValues["runes"] as ArrayList;
                if (runeArray != null)
                {
                    for (int i = 0; i < runeArray.Count; i++)
                    {
                        Dictionary<string, object> runeDic = runeArray[i] as Dictionary<string, object>;
                        if (runeDic != null)
                        {
                            int runeIdx = Convert.ToInt32(runeDic["idx"]);
                            int characterSeq = Convert.ToInt32(runeDic[ProtocolKey.CharacterSeq]);
                            int runeCode = Convert.ToInt32(runeDic["rune_code"]);
                            int runeRank = Convert.ToInt32(runeDic["rune_rank"]);
                            int runeOption = Convert.ToInt32(runeDic["rune_option"]);
                            int runeShape = Convert.ToInt32(runeDic["rune_shape"]);
                            int runeEquip = Convert.ToInt32(runeDic["rune_equip"]);
                            int runeEquipPos = Convert.ToInt32(runeDic["rune_equip_place"]);

                            Rune rune = new Rune(runeIdx, runeCode, runeRank, runeOption, runeShape, runeEquip, runeEquipPos);
                            if (rune != null)
                            {
                                // Removal is keyed on the current rune page and an EquipRune built
                                // from the returned rune and its position.
                                SingletonBase<RuneManager>.Instance._RuneList.RemoveEquipRune(SingletonBase<RuneManager>.Instance._CurrentRunePage, new EquipRune(rune, runeEquipPos));
                                SingletonBase<RuneManager>.Instance._RuneList.AddUnEquipRune(rune);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Applies a compose result. The single returned rune becomes the compose result in RuneManager
    /// and joins the unequipped list. It adds 1 to CombineRuneCount and, at rank 4 or more, to
    /// GetGradeARuneCount, and then it is recorded in NewRunes.
    /// </summary>
    private void ReceivedCombine(Dictionary<string, object> receivedData)
    {
        _runeComposeType = RuneComposeType.None;

        if (receivedData.ContainsKey(ProtocolKey.DataField) == true)
        {
            Dictionary<string, object> dataValues = receivedData[ProtocolKey.DataField] as Dictionary<string, object>;
            if (dataValues != null)
            {
                // Here "rune" is a single dictionary. A value that is not a dictionary skips the
                // whole block, including the gold update.
                Dictionary<string, object> runeDic = dataValues["Rune".ToLower()] as Dictionary<string, object>;
                if (runeDic != null)
                {
                    List<int> newRuneSeqs = new List<int>();

                    if (dataValues.ContainsKey("gold") == true)
                    {
                        // Money is updated from "gold" only when a result rune came back, because
                        // this sits inside the rune check.
                        SingletonBase<GameInfo>.Instance.SetMoney(Convert.ToInt32(dataValues["gold"]));
                    }

                    int runeIdx = Convert.ToInt32(runeDic["idx"]);
                    int characterSeq = Convert.ToInt32(runeDic[ProtocolKey.CharacterSeq]);
                    int runeCode = Convert.ToInt32(runeDic["rune_code"]);
                    int runeRank = Convert.ToInt32(runeDic["rune_rank"]);
                    int runeOption = Convert.ToInt32(runeDic["rune_option"]);
                    int runeShape = Convert.ToInt32(runeDic["rune_shape"]);
                    int runeEquip = Convert.ToInt32(runeDic["rune_equip"]);
                    int runeEquipPos = Convert.ToInt32(runeDic["rune_equip_place"]);

                    Rune rune = new Rune(runeIdx, runeCode, runeRank, runeOption, runeShape, runeEquip, runeEquipPos);
                    if (rune != null)
                    {
                        SingletonBase<RuneManager>.Instance.SetComposeResultRune(rune);
                        SingletonBase<RuneManager>.Instance._RuneList.AddUnEquipRune(rune);
                        SingletonGameObjectBase<AchievementManager>.Instance.UpdateAchieveInfo(AchieveType.CombineRuneCount, 1);

                        RuneConstant.RuneRank targetMinRank = (RuneConstant.RuneRank)GradeARuneMinRank;
                        RuneConstant.RuneRank runeRankType = rune.GetRank();
                        if (runeRankType >= targetMinRank)
                        {
                            SingletonGameObjectBase<AchievementManager>.Instance.UpdateAchieveInfo(AchieveType.GetGradeARuneCount, 1);
                        }
                        newRuneSeqs.Add(runeIdx);
                    }

                    // NewRunes is written with a list that holds only this rune's sequence.
                    if (newRuneSeqs.Count > 0)
                    {
                        GameUtil.SetPlayerPrefsFromString("NewRunes", newRuneSeqs);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Works like ReceivedCombine, and also passes the reply data to
    /// ItemManager.ParseUpdateItemData and sets money from the whole reply at the end.
    /// </summary>
    private void ReceivedDesignCombine(Dictionary<string, object> receivedData)
    {
        _runeComposeType = RuneComposeType.None;

        if (receivedData.ContainsKey(ProtocolKey.DataField) == true)
        {
            Dictionary<string, object> dataValues = receivedData[ProtocolKey.DataField] as Dictionary<string, object>;
            if (dataValues != null)
            {
                Dictionary<string, object> runeDic = dataValues["Rune".ToLower()] as Dictionary<string, object>;
                if (runeDic != null)
                {
                    List<int> newRuneSeqs = new List<int>();

                    if (dataValues.ContainsKey("gold") == true)
                    {
                        // The gold conversion is wrapped in a try, so an unconvertible gold value
                        // does not stop the rune from being recorded.
                        try
                        {
                            SingletonBase<GameInfo>.Instance.SetMoney(Convert.ToInt32(dataValues["gold"]));
                        }
                        catch
                        {
                        }
                    }

                    int runeIdx = Convert.ToInt32(runeDic["idx"]);
                    int characterSeq = Convert.ToInt32(runeDic[ProtocolKey.CharacterSeq]);
                    int runeCode = Convert.ToInt32(runeDic["rune_code"]);
                    int runeRank = Convert.ToInt32(runeDic["rune_rank"]);
                    int runeOption = Convert.ToInt32(runeDic["rune_option"]);
                    int runeShape = Convert.ToInt32(runeDic["rune_shape"]);
                    int runeEquip = Convert.ToInt32(runeDic["rune_equip"]);
                    int runeEquipPos = Convert.ToInt32(runeDic["rune_equip_place"]);

                    Rune rune = new Rune(runeIdx, runeCode, runeRank, runeOption, runeShape, runeEquip, runeEquipPos);
                    if (rune != null)
                    {
                        SingletonBase<RuneManager>.Instance.SetComposeResultRune(rune);
                        SingletonBase<RuneManager>.Instance._RuneList.AddUnEquipRune(rune);
                        SingletonGameObjectBase<AchievementManager>.Instance.UpdateAchieveInfo(AchieveType.CombineRuneCount, 1);

                        RuneConstant.RuneRank targetMinRank = (RuneConstant.RuneRank)GradeARuneMinRank;
                        RuneConstant.RuneRank runeRankType = rune.GetRank();
                        if (runeRankType >= targetMinRank)
                        {
                            SingletonGameObjectBase<AchievementManager>.Instance.UpdateAchieveInfo(AchieveType.GetGradeARuneCount, 1);
                        }
                        newRuneSeqs.Add(runeIdx);
                    }
                    if (newRuneSeqs.Count > 0)
                    {
                        GameUtil.SetPlayerPrefsFromString("NewRunes", newRuneSeqs);
                    }
                }

                // Item data is parsed even when no rune dictionary came back.
                SingletonBase<ItemManager>.Instance.ParseUpdateItemData(dataValues);
            }
        }
        // Runs even without DataField.
        SingletonBase<GameInfo>.Instance.SetMoney(receivedData);
    }

    /// <summary>
    /// Hands the reply's data dictionary to ItemManager.ParseUpdateItemData; a missing or
    /// non-dictionary DataField does nothing.
    /// </summary>
    private void ReceivedCreateDesign(Dictionary<string, object> receivedData)
    {
        if (receivedData.ContainsKey(ProtocolKey.DataField) == true)
        {
            Dictionary<string, object> dataValues = receivedData[ProtocolKey.DataField] as Dictionary<string, object>;
            if (dataValues != null)
            {
                SingletonBase<ItemManager>.Instance.ParseUpdateItemData(dataValues);
            }
        }
    }
    #endregion
}
