/*
 * Handles party matchmaking: join, leave and server-permit requests are sent through
 * NetworkManager, and Process routes each reply by command. A join shows the loading indicator
 * until its request sequence completes. A join reply carrying a server address and a password code
 * makes PartyNetManager connect. The permit-server exchange passes an address to a callback stored
 * by RequestPermitServer and clears it after one use.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MsgPack.Serialization;
using UnityEngine;

public class PartyProtocol : ProtocolBase
{
    #region Field

    /// <summary>
    /// Overwritten on every RequestJoin call, including with null when no action is given.
    /// </summary>
    private Action _registerPartyAfterAction;
    /// <summary>
    /// Holds the latest RequestPermitServer callback until a usable reply arrives.
    /// </summary>
    private Action<string, ushort> _permitServerCompleteAction;

#endregion

    public override void Error(Dictionary<string, object> receivedData)
    {
        base.Error(receivedData);
    }

    public override void Process(Dictionary<string, object> receivedData)
    {
		var command = (Constants.Networks.Protocols.Party)(Convert.ToInt32(receivedData[Constants.Networks.ProtocolKey.Command]));

		switch (command)
		{
			case Constants.Networks.Protocols.Party.Join:
				ReceivedJoin(receivedData);
				break;
			case Constants.Networks.Protocols.Party.Leave:
				ReceivedLeave(receivedData);
				break;
			case Constants.Networks.Protocols.Party.PermitServer:
				ReceivedPermitServer(receivedData);
				break;
		}
    }

	/// <summary>
	/// Sends Data as three elements: the hero's current normal level, then minStageCode, then
	/// maxStageCode. The indicator shown here is hidden by HideLodingIndicator, which is registered
	/// as the after-event in place of any caller callback.
	/// </summary>
	public void RequestJoin(int minStageCode, int maxStageCode, Action registerPartyAfterAction = null)
    {
        UILoadingIndicator.Show(0.0f);
        _registerPartyAfterAction = registerPartyAfterAction;

        var regionList = new ArrayList { };
        regionList.Add(SingletonGameObjectBase<CharacterManager>.Instance._Hero._LevelDatas[LevelType.Normal]._CurrentLevel);
		regionList.Add(minStageCode);
		regionList.Add(maxStageCode);

        var sendDic = new Dictionary<string, object>();
        sendDic.Add(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        sendDic.Add("Data", regionList);
        sendDic.Add("Platform", "AOS");

        var sequence = NetworkManager.instance.SendRequest((ushort)Constants.Networks.Protocols.Party.Join, sendDic);
        SetProcessAfterEvent(sequence, HideLodingIndicator);
    }

    private void ReceivedJoin(Dictionary<string, object> receivedData)
    {
        if (receivedData.ContainsKey("Data") && receivedData.ContainsKey("Server"))
        {
            var serverInfo = receivedData["Server"] as ArrayList;
            var dataInfo = receivedData["Data"] as ArrayList;

			// Both arrays must be present and non-empty. Data is read as [password code, team
			// number] and Server as [address, port].
			if (dataInfo != null && serverInfo != null && 0 < dataInfo.Count && 0 < serverInfo.Count)
            {
                string ip = Convert.ToString(serverInfo[0]);
                ushort port = Convert.ToUInt16(serverInfo[1]);
                uint passwordCode = Convert.ToUInt32(dataInfo[0]);
                int teamNo = Convert.ToInt32(dataInfo[1]);

                // The password code is converted to uint and then back to int. A negative value
                // throws in Convert.ToUInt32, and a value above int.MaxValue throws in
                // Convert.ToInt32.
                SingletonGameObjectBase<PartyNetManager>.Instance.Connect
                (
					ip, port, Convert.ToInt32(passwordCode), null
                );
            }
        }
    }

    /// <summary>
    /// Identifies the leaving player only by user and character sequence.
    /// </summary>
    public void RequestLeave(Action<bool> afterEvent = null)
    {
        Dictionary<string, object> sendDic = Dic
        (
            Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence,
            Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq
        );

        var sequence = NetworkManager.instance.SendRequest((ushort)Constants.Networks.Protocols.Party.Leave, sendDic);
        SetProcessAfterEvent(sequence, afterEvent);
    }

    private void ReceivedLeave(Dictionary<string, object> receivedData)
    {

    }
    
	public void RequestPermitServer(Action<string, ushort> completeAction)
	{
		_permitServerCompleteAction = completeAction;

		var sequence = NetworkManager.instance.SendRequest((ushort)Constants.Networks.Protocols.Party.PermitServer, new Dictionary<string, object>());
		SetProcessAfterEvent(sequence, null);
	}

	/// <summary>
	/// The cast throws if Server is absent. A short list or an empty second element returns without
	/// calling back.
	/// </summary>
	private void ReceivedPermitServer(Dictionary<string, object> receivedData)
	{
		ArrayList serverInfo = (ArrayList)receivedData["Server"];

		if (serverInfo.Count < 2)
		{
			return;
		}

		string ip = Convert.ToString(serverInfo[1]);
		if (string.IsNullOrEmpty(ip))
		{
			return;
		}

		string ip_v4 = Convert.ToString(serverInfo[0]);
		int port = Convert.ToInt32(serverInfo[1]);

		// Invoked at most once per request; nulling it makes later replies without a new request
		// do nothing.
		if (_permitServerCompleteAction != null)
		{
			_permitServerCompleteAction(ip_v4, (ushort)port);
			_permitServerCompleteAction = null;
		}
	}
}
