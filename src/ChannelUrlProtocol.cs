/*
 * Asks the server for the addresses of the PVP, party, world chat and channel services, then uses
 * the replies. Each Request method sends a request with its own numeric code and shows the loading
 * indicator. It then adds HideLodingIndicator to the caller's callback and registers that callback
 * with SetProcessAfterEvent under the queue ID that SendRequest returns. When a reply arrives,
 * Process reads its command field and passes the reply to the matching handler. Each handler reads
 * "ip" and "port" from the data field. The PVP handler stores them in PVPSystem.Server, while the
 * party, world chat and channel handlers connect their network singletons to that address.
 */
using System;
using System.Collections.Generic;
using Constants;
using Constants.Networks;
using Constants.Networks.Protocols;

public class ChannelUrlProtocol : ProtocolBase
{
    public override void Error(Dictionary<string, object> receivedData)
    {
        base.Error(receivedData);
    }

    public override void Process(Dictionary<string, object> receivedData)
    {
        base.Process(receivedData);
        // The command may arrive as any boxed number or numeric string, since Convert.ToInt32
        // accepts both. A value with no matching case falls to default and is ignored.
        var command = (ChannelUrl)Convert.ToInt32(receivedData[ProtocolKey.Command]);

        switch (command)
        {
            case ChannelUrl.Pvp:
                ReceivedPvpUrl(receivedData);
                break;
            case ChannelUrl.Party:
                ReceiveInformPartyServer(receivedData);
                break;
            case ChannelUrl.Chat:
                ReceivedWorldChatUrl(receivedData);
                break;
            case ChannelUrl.Channel:
                ReceivedChannelUrl(receivedData);
                break;
            default:
                break;
        }
    }


    public void RequestInformPartyServer(Action<bool> afterEvent = null)
    {
        ProtocolData sendData = GameUtil.AllocSendProtocolData();
        // This is the only request that sends an allocated ProtocolData and passes true as the
        // third argument. The other requests send an empty dictionary.
        int queueID = NetworkManager.instance.SendRequest(110002, sendData, true);

        UILoadingIndicator.Show();
        // Adding to a null delegate gives just HideLodingIndicator, so the indicator is hidden
        // even when the caller passes no callback.
        afterEvent += HideLodingIndicator;
        SetProcessAfterEvent(queueID, afterEvent);
    }
    private void ReceiveInformPartyServer(Dictionary<string, object> receivedData)
    {
        if (!receivedData.ContainsKey(ProtocolKey.DataField))
            return;

        var dataContainer = receivedData[ProtocolKey.DataField] as Dictionary<string, object>;

        if (dataContainer == null)
            return;

        var ip = (string)dataContainer["ip"];
        // Convert.ToUInt16 accepts 0 to 65535. A value such as 70000 throws OverflowException
        // before the check below runs.
        var port = Convert.ToUInt16(dataContainer["port"]);

        // An empty address or port 0 leaves the party connection untouched, so Connect only ever
        // receives a usable pair.
        if (string.IsNullOrEmpty(ip) || port == 0)
            return;

        SingletonGameObjectBase<PartyNetManager>.Instance.Connect(ip, port);
    }



    public void RequestPvpUrl(Action<bool> afterEvent = null)
    {
        int queueID = NetworkManager.instance.SendRequest(110001, new Dictionary<string, object>());

        UILoadingIndicator.Show();
        afterEvent += HideLodingIndicator;
        SetProcessAfterEvent(queueID, afterEvent);
    }

    private void ReceivedPvpUrl(Dictionary<string, object> receivedData)
    {
        if (receivedData.ContainsKey(ProtocolKey.DataField))
        {
            var sub_data = receivedData[ProtocolKey.DataField] as Dictionary<string, object>;
            // Both the null check and the missing "ip" key leave the stored PVP address unchanged.
            if (sub_data != null && sub_data.ContainsKey("ip"))
            {
                string ip = Convert.ToString(sub_data["ip"]);
                ushort port = Convert.ToUInt16(sub_data["port"]);

                // The PVP reply only records the address and does not open a connection.
                PVPSystem.Server._ip = ip;
                PVPSystem.Server._port = port;
            }
        }
    }


    public void RequestWorldChatUrl(Action<bool> afterEvent = null)
    {
        int queueID = NetworkManager.instance.SendRequest(110004, new Dictionary<string, object>());

        UILoadingIndicator.Show();
        afterEvent += HideLodingIndicator;
        SetProcessAfterEvent(queueID, afterEvent);
    }

    private void ReceivedWorldChatUrl(Dictionary<string, object> receivedData)
    {
        if (receivedData.ContainsKey(ProtocolKey.DataField))
        {
            var sub_data = receivedData[ProtocolKey.DataField] as Dictionary<string, object>;
            // Init is called on the world chat client on every valid reply, just before Connect.
            if (sub_data != null && sub_data.ContainsKey("ip"))
            {
                string ip = Convert.ToString(sub_data["ip"]);
                ushort port = Convert.ToUInt16(sub_data["port"]);

                // WorldChat
                SingletonGameObjectBase<WorldChatNetClient>.Instance.Init();
                SingletonGameObjectBase<WorldChatNetClient>.Instance.Connect(ip, port);
            }
        }
    }


    public void RequestChannelUrl(Action<bool> afterEvent = null)
    {
        int queueID = NetworkManager.instance.SendRequest(110003, new Dictionary<string, object>());

        UILoadingIndicator.Show();
        afterEvent += HideLodingIndicator;
        SetProcessAfterEvent(queueID, afterEvent);
    }

    private void ReceivedChannelUrl(Dictionary<string, object> receivedData)
    {
        if (receivedData.ContainsKey(ProtocolKey.DataField))
        {
            var sub_data = receivedData[ProtocolKey.DataField] as Dictionary<string, object>;
            // This follows the same steps as the world chat handler, but for ChannelNetClient.
            if (sub_data != null && sub_data.ContainsKey("ip"))
            {
                string ip = Convert.ToString(sub_data["ip"]);
                ushort port = Convert.ToUInt16(sub_data["port"]);

                // ChannelChat
                SingletonGameObjectBase<ChannelNetClient>.Instance.Init();
                SingletonGameObjectBase<ChannelNetClient>.Instance.Connect(ip, port);
            }
        }
    }
}
