/*
 * Handles the world chat channel commands: it asks the server for a channel's address and for the
 * list of invalid channels, and reacts to the replies and errors. Process sends each reply to its
 * handler by command. RequestPermitChannel stores a one-shot callback, which ReceivedPermitChannel
 * calls with ip, port and channel after setting the channel on WorldChatNetClient. Error posts a
 * full-channel notice or requests the invalid channel list, then refreshes the large chat UI if it
 * is open.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

using Constants.Networks;
using Constants.Networks.Protocols;

public class WorldChatProtocol : ProtocolBase
{
    /// <summary>
    /// Holds one pending callback; a second RequestPermitChannel before the reply replaces it.
    /// </summary>
    private Action<string, ushort, int> _permitChannelCallback = null;


    public override void Error(Dictionary<string, object> receivedData)
    {
        base.Error(receivedData);
        
        Constants.Networks.Protocols.Chat command = (Constants.Networks.Protocols.Chat)Convert.ToInt32(receivedData[ProtocolKey.Command]);
        ErrorCode errorCode = (ErrorCode)Convert.ToInt32(receivedData["Request"]);
        
        switch (command)
        {
            case Constants.Networks.Protocols.Chat.PermitChannel:
            {
                switch (errorCode)
                {
                    // Too many channels and too many users both post the same full-channel notice
                    // to the world chat tab.
                    case ErrorCode.ERROR_SO_MANY_CHANNEL:
                    {
                        SingletonGameObjectBase<ChatManager>.Instance.InsertMessage(
                            Chat.ChatTab.WorldChat, ChatInfo.CreateInfo(
                            LocalizationUtil.GetMent(920263403), Chat.MessageType.FullChannel));
                    }
                    break;

                    // An invalid channel triggers a MaxChannel request, whose reply marks the
                    // invalid channels through ChatUtil.
                    case ErrorCode.ERROR_INVALID_CHANNEL:
                    {
                        RequestMaxChannel();
                    }
                    break;

                    case ErrorCode.ERROR_SO_MANY_USER:
                    {
                        SingletonGameObjectBase<ChatManager>.Instance.InsertMessage(
                           Chat.ChatTab.WorldChat, ChatInfo.CreateInfo(
                           LocalizationUtil.GetMent(920263403), Chat.MessageType.FullChannel));
                    }
                    break;
                }
            }
            break;
        }


        // This refresh runs for every chat error, not only PermitChannel ones, after the base
        // handler has run.
        string uiName = UIChatLarge.GetDefaultName();
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(uiName))
        {
            SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(uiName).Refresh();
        }
    }


    public override void Process(Dictionary<string, object> receivedData)
    {
        Constants.Networks.Protocols.Chat command = (Constants.Networks.Protocols.Chat)Convert.ToInt32(receivedData[Constants.Networks.ProtocolKey.Command]);
        switch (command)
        {
            case Constants.Networks.Protocols.Chat.PermitChannel: ReceivedPermitChannel(receivedData); break;
            case Constants.Networks.Protocols.Chat.MaxChannel: ReceivedMaxChannel(receivedData); break;
        }
    }


    public void RequestPermitChannel(int channel, Action<string, ushort, int> callback)
    {
        _permitChannelCallback = callback;
        
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("Channel", channel);

        int sequence = NetworkManager.instance.SendRequest((int)Constants.Networks.Protocols.Chat.PermitChannel, data);
        SetProcessAfterEvent(sequence);
    }


    private void ReceivedPermitChannel(Dictionary<string, object> receivedData)
    {
        // The list must hold at least ip, port and channel. A short list, or a port or channel
        // that is not a number, logs an error and returns without calling or clearing the
        // callback.
        ArrayList channelData = (ArrayList)receivedData["Channel"];
        if (channelData.Count < 3)
        {
            Debug.LogError("Server Error");
            return;
        }

        string ip = channelData[0].ToString();

        int port = 0;
        if (int.TryParse(channelData[1].ToString(), out port) == false)
        {
            Debug.LogError("port int32 parse failed");
            return;
        }

        int channel = 0;
        if (int.TryParse(channelData[2].ToString(), out channel) == false)
        {
            Debug.LogError("channel int32 parse failed");
            return;
        }

        SingletonGameObjectBase<WorldChatNetClient>.Instance.SetChannel(channel);        

        if (_permitChannelCallback != null)
        {
            // The port is cast to ushort, so a value above 65535 wraps; for example, 70000 becomes
            // 4464. The callback is cleared after use so a later reply does not call it again.
            _permitChannelCallback((string)ip, (ushort)port, channel);
            _permitChannelCallback = null;
        }
    }


    public void RequestMaxChannel()
    {
        Dictionary<string, object> data = new Dictionary<string, object>();

        int sequence = NetworkManager.instance.SendRequest((int)Constants.Networks.Protocols.Chat.MaxChannel, data);
        SetProcessAfterEvent(sequence);
    }


    private void ReceivedMaxChannel(Dictionary<string, object> receivedData)
    {
        // A reply without a Channel entry is ignored; otherwise the entry's string form goes to
        // ChatUtil.InsertInvalidChannel unchanged.
        if (!receivedData.ContainsKey("Channel"))
        {
            return;
        }

        string invalidChannelInfo = receivedData["Channel"].ToString();

        ChatUtil.InsertInvalidChannel(invalidChannelInfo);
    }
}
