/*
 * Sends account requests and applies their replies. Every request starts from MakeUserData, which
 * adds the user's id, sequence and server id, and ties the caller's afterEvent to the handler that
 * NetworkManager returns. Process routes each reply by its command number to a Receive method,
 * which writes the values into GameInfo, VipBenefitInfo, EventManager or LobbyCharacterManager.
 * SetSlots, SetVip and SetAttendance are shared between the login reply and the replies to their
 * own requests, and a login reply asks for the event list at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Account requests: login, VIP, events, attendance, character slots, options, withdrawal, and
/// the error reports the client sends to the server.
/// </summary>
public class UserProtocol : ProtocolBase
{
    public override void Error(Dictionary<string, object> receivedData)
    {
        // Errors get no handling of their own here; the base class deals with them.
        base.Error(receivedData);
    }

    public override void Process(Dictionary<string, object> receivedData)
    {
        // The base runs first, then the command picks the reply reader; commands not listed, such
        // as ChangeOption, the withdrawal pair and the error reports, get no reply handling in
        // this switch.
        base.Process(receivedData);
        // Convert.ToInt32 accepts any numeric type or numeric string, and a reply without the
        // command key makes the dictionary indexer throw.
        Constants.Networks.Protocols.User protocol = (Constants.Networks.Protocols.User)Convert.ToInt32(receivedData[Constants.Networks.ProtocolKey.Command]);
        switch (protocol)
        {
            // InformVip and ChangeVip share one reader, as do InformEvent and RewardEvent, so
            // their replies are read the same way.
            case Constants.Networks.Protocols.User.Login:
                ReceiveLogin(receivedData);
                break;
            case Constants.Networks.Protocols.User.InformVip:
            case Constants.Networks.Protocols.User.ChangeVip:
                ReceiveVip(receivedData);
                break;
            case Constants.Networks.Protocols.User.InformEvents:
                ReceiveInformEvents(receivedData);
                break;
            case Constants.Networks.Protocols.User.InformEvent:
            case Constants.Networks.Protocols.User.RewardEvent:
                ReceiveEvent(receivedData);
                break;
            case Constants.Networks.Protocols.User.Attendance:
                ReceiveAttendance(receivedData);
                break;
            case Constants.Networks.Protocols.User.AddSlot:
                ReceiveAddSlot(receivedData);
                break;
        }
    }

    private ProtocolData MakeUserData()
    {
        ProtocolData protocolData = new ProtocolData();
        // These values are read from userInfo when each request is built, so a request sent before
        // login carries whatever userInfo held then.
        protocolData.AddData(Constants.Networks.ProtocolKey.ZenvalorID, SingletonBase<GameInfo>.Instance._userInfo._ZenvalorID);
        protocolData.AddData(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        protocolData.AddData(Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
        return protocolData;
    }

    /// <summary>
    /// Logs in with an account id and password, or with the sign-in SDK's uid and session.
    /// </summary>
    public void RequestLogin(string id, string password, Action<bool> afterEvent = null)
    {
        // Login adds the id and password to the usual identity fields.
        ProtocolData protocolData = MakeUserData();
        protocolData.AddData("id", id);
        protocolData.AddData("password", password);
        int handler = NetworkManager.instance.SendRequest((int)Constants.Networks.Protocols.User.Login, protocolData, true);
        SetProcessAfterEvent(handler, afterEvent);
    }

    /// <summary>
    /// The reply gives the user's sequence, seed, money, open character slots, VIP code,
    /// attendance and the duel and party options the server keeps (RequestChangeOption), and marks
    /// the game as logged in; the events are asked for then.
    /// </summary>
    private void ReceiveLogin(Dictionary<string, object> receivedData)
    {
        UserInfo userInfo = SingletonBase<GameInfo>.Instance._userInfo;
        // Sequence and seed are read from the top level of the reply and the rest from its data
        // field, each value set only if its key is present.
        if (receivedData.ContainsKey(Constants.Networks.ProtocolKey.UserSeq))
        {
            userInfo.SetUserSeq(Convert.ToInt32(receivedData[Constants.Networks.ProtocolKey.UserSeq]));
        }
        if (receivedData.ContainsKey("Seed"))
        {
            userInfo.SetSeed(Convert.ToInt32(receivedData["Seed"]));
        }
        Dictionary<string, object> dataField = Constants.Networks.ProtocolUtil.GetProtocolDataField(receivedData, "ReceiveLogin DataField null");
        if (dataField != null)
        {
            if (dataField.ContainsKey(Constants.Networks.ProtocolKey.ZenvalorID))
            {
                userInfo.SetZenvalorID(Convert.ToString(dataField[Constants.Networks.ProtocolKey.ZenvalorID]));
            }
            if (dataField.ContainsKey(Constants.Networks.ProtocolKey.ServerID))
            {
                userInfo.SetServerID(Convert.ToInt32(dataField[Constants.Networks.ProtocolKey.ServerID]));
            }
            // Within this class, the true argument is passed only by the login reply; other
            // replies call SetMoney without it.
            SingletonBase<GameInfo>.Instance.SetMoney(dataField, true);
            SetSlots(dataField);
            SetVip(dataField);
            SetAttendance(dataField);
            // PvP and party settings are applied only when both keys are present, because
            // SetEnvironmentSetting takes them together.
            if (dataField.ContainsKey("pvp_enable") && dataField.ContainsKey("party_enable"))
            {
                userInfo.SetEnvironmentSetting(Convert.ToInt32(dataField["pvp_enable"]), Convert.ToInt32(dataField["party_enable"]));
            }
        }
        // The login flag is set even when the data field is missing.
        SingletonBase<GameInfo>.Instance.SetLogin(true);
        // The events running now (EventManager asks again when one ends).
        RequestInformEvents();
    }

    /// <summary>
    /// The bought slot's gems are taken and the user has one slot more: the character list shows
    /// it free.
    /// </summary>
    private void ReceiveAddSlot(Dictionary<string, object> receivedData)
    {
        Dictionary<string, object> dataField = Constants.Networks.ProtocolUtil.GetProtocolDataField(receivedData, "AddSlot DataField null");
        SingletonBase<GameInfo>.Instance.SetMoney(dataField);
        if (dataField != null)
        {
            SetSlots(dataField);
        }
        // Afterwards the character select screen is switched back to its SELECT mode.
        UICharacterSelect.ChangeType(UICharacterSelect.SelectType.SELECT);
    }

    /// <summary>
    /// The character slots the user has open ("char_slot").
    /// </summary>
    private void SetSlots(Dictionary<string, object> dataField)
    {
        // A missing key leaves the open slot count as it was, and a present one overwrites it: 3
        // becomes 4 when a reply carries char_slot 4.
        if (dataField.ContainsKey("char_slot"))
        {
            SingletonBase<LobbyCharacterManager>.Instance._OpenSlotCount = Convert.ToInt32(dataField["char_slot"]);
        }
    }

    public void RequestInformVip(Action<bool> afterEvent = null)
    {
        // Fetches the VIP state on demand; ReceiveVip reads the reply, the same as for a VIP
        // change.
        int handler = NetworkManager.instance.SendRequest((int)Constants.Networks.Protocols.User.InformVip, MakeUserData(), true);
        SetProcessAfterEvent(handler, afterEvent);
    }

    public void RequestChangeVip(int vipLevel, Action<bool> afterEvent = null)
    {
        ProtocolData protocolData = MakeUserData();
        // vip_level is the only field added to the identity, and the reply goes through ReceiveVip
        // like InformVip's.
        protocolData.AddData("vip_level", vipLevel);
        int handler = NetworkManager.instance.SendRequest((int)Constants.Networks.Protocols.User.ChangeVip, protocolData, true);
        SetProcessAfterEvent(handler, afterEvent);
    }

    private void ReceiveVip(Dictionary<string, object> receivedData)
    {
        Dictionary<string, object> dataField = Constants.Networks.ProtocolUtil.GetProtocolDataField(receivedData, "ReceiveVip DataField null");
        // A reply without a data field changes nothing.
        if (dataField != null)
        {
            SetVip(dataField);
        }
    }

    /// <summary>
    /// The VIP row's code (its level), the gems the user has bought, whether today's VIP reward is
    /// taken and the special rewards' states (VipBenefitInfo.UpdateRewardInfo), as far as the
    /// reply holds them; the VIP reward replies (CharacterProtocol) hand theirs on here too.
    /// </summary>
    public void SetVip(Dictionary<string, object> dataField)
    {
        VipBenefitInfo vipBenefitInfo = SingletonGameObjectBase<VipBenefitInfo>.Instance;
        if (dataField.ContainsKey("vip_code"))
        {
            // The same vip_code is read twice, as unsigned for userInfo and as signed for
            // VipBenefitInfo.
            SingletonBase<GameInfo>.Instance._userInfo.SetVipCode(Convert.ToUInt32(dataField["vip_code"]));
            vipBenefitInfo.SetVipCode(Convert.ToInt32(dataField["vip_code"]));
        }
        if (dataField.ContainsKey("total_charge_cash"))
        {
            SingletonBase<GameInfo>.Instance._userInfo.SetTotalChargetCash(Convert.ToUInt32(dataField["total_charge_cash"]));
            // The daily reward counts as taken only when vip_reward is present and equals 1; a 0
            // or a missing key gives false.
            bool isDailyRewardGot = dataField.ContainsKey("vip_reward") && Convert.ToInt32(dataField["vip_reward"]) == 1;
            // The free revive count is passed back unchanged from VipBenefitInfo itself, since it
            // is not read from this reply.
            vipBenefitInfo.UpdateVipBenefitInfo(Convert.ToInt32(dataField["total_charge_cash"]), vipBenefitInfo._FreeReviveCount, isDailyRewardGot);
        }
        if (dataField.ContainsKey("indemnity"))
        {
            // The indemnity value is handed over unparsed, as a string.
            vipBenefitInfo.UpdateRewardInfo(Convert.ToString(dataField["indemnity"]));
        }
    }

    public void RequestInformEvents(Action<bool> afterEvent = null)
    {
        // Also sent automatically at the end of ReceiveLogin.
        int handler = NetworkManager.instance.SendRequest((int)Constants.Networks.Protocols.User.InformEvents, MakeUserData(), true);
        SetProcessAfterEvent(handler, afterEvent);
    }

    /// <summary>
    /// "events" is a list of events, each a list whose first element is the event code.
    /// </summary>
    private void ReceiveInformEvents(Dictionary<string, object> receivedData)
    {
        Dictionary<string, object> dataField = Constants.Networks.ProtocolUtil.GetProtocolDataField(receivedData, "ReceiveInformEvents DataField null");
        // If events is missing or is not an ArrayList, SetEventList is not called and the event
        // list is left alone.
        if (dataField != null && dataField.ContainsKey("events") && dataField["events"] is ArrayList)
        {
            SingletonGameObjectBase<EventManager>.Instance.SetEventList(dataField["events"] as ArrayList);
        }
    }

    public void RequestInformEvent(int eventCode, Action<bool> afterEvent = null)
    {
        ProtocolData protocolData = MakeUserData();
        // ReceiveEvent reads the reply and updates that one event in EventManager.
        protocolData.AddData("event_code", eventCode);
        int handler = NetworkManager.instance.SendRequest((int)Constants.Networks.Protocols.User.InformEvent, protocolData, true);
        SetProcessAfterEvent(handler, afterEvent);
    }

    public void RequestRewardEvent(int eventCode, int eventCount, Action<bool> afterEvent = null)
    {
        ProtocolData protocolData = MakeUserData();
        protocolData.AddData("event_code", eventCode);
        // Shares ReceiveEvent with RequestInformEvent, so both update the event the same way.
        protocolData.AddData("event_count", eventCount);
        int handler = NetworkManager.instance.SendRequest((int)Constants.Networks.Protocols.User.RewardEvent, protocolData, true);
        SetProcessAfterEvent(handler, afterEvent);
    }

    /// <summary>
    /// The reply gives the event's code, count and state, and the money after a reward.
    /// </summary>
    private void ReceiveEvent(Dictionary<string, object> receivedData)
    {
        // Without a data field the reply is ignored entirely, money included.
        Dictionary<string, object> dataField = Constants.Networks.ProtocolUtil.GetProtocolDataField(receivedData, "ReceiveEvent DataField null");
        if (dataField == null)
        {
            return;
        }
        if (dataField.ContainsKey("event_code") && dataField.ContainsKey("event_count"))
        {
            // A missing event_state is taken as 0, while event_code and event_count must both be
            // present for any update.
            int eventState = dataField.ContainsKey("event_state") ? Convert.ToInt32(dataField["event_state"]) : 0;
            SingletonGameObjectBase<EventManager>.Instance.UpdateEventInfo(Convert.ToInt32(dataField["event_code"]), Convert.ToInt32(dataField["event_count"]), eventState);
        }
        // Money is applied whether or not the event keys were present.
        SingletonBase<GameInfo>.Instance.SetMoney(dataField);
    }

    public void RequestAttendance(int attendCategory, int attendCount, Action<bool> afterEvent = null)
    {
        ProtocolData protocolData = MakeUserData();
        // The reply goes through ReceiveAttendance, which sets both the attendance and the money.
        protocolData.AddData("attend_category", attendCategory);
        protocolData.AddData("attend_count", attendCount);
        int handler = NetworkManager.instance.SendRequest((int)Constants.Networks.Protocols.User.Attendance, protocolData, true);
        SetProcessAfterEvent(handler, afterEvent);
    }

    private void ReceiveAttendance(Dictionary<string, object> receivedData)
    {
        Dictionary<string, object> dataField = Constants.Networks.ProtocolUtil.GetProtocolDataField(receivedData, "ReceiveAttendance DataField null");
        if (dataField != null)
        {
            SetAttendance(dataField);
            SingletonBase<GameInfo>.Instance.SetMoney(dataField);
        }
    }

    private void SetAttendance(Dictionary<string, object> dataField)
    {
        // All three keys are needed; if any is missing, for example attend_state, the attendance
        // stays as it was.
        if (dataField.ContainsKey("attend_category") && dataField.ContainsKey("attend_count") && dataField.ContainsKey("attend_state"))
        {
            SingletonBase<GameInfo>.Instance._userInfo.SetAttendance(Convert.ToInt32(dataField["attend_category"]), Convert.ToInt32(dataField["attend_count"]), Convert.ToInt32(dataField["attend_state"]));
        }
    }

    public void RequestAddSlot(Action<bool> afterEvent = null)
    {
        int handler = NetworkManager.instance.SendRequest((int)Constants.Networks.Protocols.User.AddSlot, MakeUserData(), true);
        // ReceiveAddSlot reads the reply and updates the money and the slot count.
        SetProcessAfterEvent(handler, afterEvent);
    }

    /// <summary>
    /// Saves the PvP and party invitation settings; they are kept once the server accepts them.
    /// </summary>
    public void RequestChangeOption(int pvpEnable, int partyEnable, int option1, int option2, Action<bool> afterEvent = null)
    {
        ProtocolData protocolData = MakeUserData();
        protocolData.AddData("pvp_enable", pvpEnable);
        protocolData.AddData("party_enable", partyEnable);
        // option1 and option2 are sent but not stored locally.
        protocolData.AddData("option1", option1);
        protocolData.AddData("option2", option2);
        int handler = NetworkManager.instance.SendRequest((int)Constants.Networks.Protocols.User.ChangeOption, protocolData, true);
        // The caller's afterEvent is wrapped so the local settings change only on success, and
        // before the caller is told, which lets the caller read the new values in its callback.
        SetProcessAfterEvent(handler, delegate (bool isSuccess)
        {
            if (isSuccess)
            {
                // pvpEnable and partyEnable are the values that were sent, not values from the
                // reply.
                SingletonBase<GameInfo>.Instance._userInfo.SetEnvironmentSetting(pvpEnable, partyEnable);
            }
            if (afterEvent != null)
            {
                afterEvent(isSuccess);
            }
        });
    }

    public void RequestWithdrawerUser(Action<bool> afterEvent = null)
    {
        // Process has no case for this reply, so the caller learns the result through afterEvent.
        int handler = NetworkManager.instance.SendRequest((int)Constants.Networks.Protocols.User.WithdrawerUser, MakeUserData(), true);
        SetProcessAfterEvent(handler, afterEvent);
    }

    public void RequestCancelWithdrawer(Action<bool> afterEvent = null)
    {
        // As with withdrawal, only the user identity is sent and Process has no case for the
        // reply.
        int handler = NetworkManager.instance.SendRequest((int)Constants.Networks.Protocols.User.CancelWithdrawer, MakeUserData(), true);
        SetProcessAfterEvent(handler, afterEvent);
    }

    /// <summary>
    /// Reports an error the client met (code and text) to the server.
    /// </summary>
    public void RequestSendError(int errorCode, string errorText, Action<bool> afterEvent = null)
    {
        ProtocolData protocolData = MakeUserData();
        protocolData.AddData("error_code", errorCode);
        protocolData.AddData("error_text", errorText);
        int handler = NetworkManager.instance.SendRequest((int)Constants.Networks.Protocols.User.SendError, protocolData, true);
        SetProcessAfterEvent(handler, afterEvent);
    }

    /// <summary>
    /// Reports a realtime (ProudNet) connection problem with the server's address.
    /// </summary>
    public void RequestSendProudError(Constants.Networks.ProudErrorCode errorCode, string ip, ushort port, string comment, Action<bool> afterEvent = null)
    {
        ProtocolData protocolData = MakeUserData();
        // The enum goes out as its int value and the port as the unsigned 16-bit number given.
        protocolData.AddData("error_code", (int)errorCode);
        protocolData.AddData("ip", ip);
        protocolData.AddData("port", port);
        protocolData.AddData("error_text", comment);
        int handler = NetworkManager.instance.SendRequest((int)Constants.Networks.Protocols.User.SendProudError, protocolData, true);
        SetProcessAfterEvent(handler, afterEvent);
    }

    /// <summary>
    /// Reports the log of a crash found at start-up: its condition and stack trace.
    /// </summary>
    public void RequestCrashError(string condition, string stackTrace, Action<bool> afterEvent = null)
    {
        ProtocolData protocolData = MakeUserData();
        protocolData.AddData("condition", condition);
        protocolData.AddData("stack_trace", stackTrace);
        int handler = NetworkManager.instance.SendRequest((int)Constants.Networks.Protocols.User.CrashError, protocolData, true);
        // Like the other reports, this sends the identity plus the two texts, and Process has no
        // case for its reply.
        SetProcessAfterEvent(handler, afterEvent);
    }
}
