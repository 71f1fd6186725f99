/*
 * Sends PvP matchmaking join, leave and server-permit requests and routes their replies by command
 * code. Each request goes out through NetworkManager, and the returned sequence is registered with
 * SetProcessAfterEvent. Replies arrive in Process and failures in Error. A join reply carrying a
 * server address is passed to the wait-room UI. A permit-server reply goes to the callback stored
 * by the last RequestPermitServer call, which is then cleared.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MsgPack.Serialization;
using UnityEngine;

public class PVPMatchProtocol : ProtocolBase
{
	#region Field

	/// <summary>
	/// Set by RequestPermitServer. A second request made before the first reply overwrites it, and
	/// ReceivedPermitServer clears it after one use.
	/// </summary>
	private Action<string, ushort> _permitServerCompleteAction;
	#endregion

	public override void Error(Dictionary<string, object> receivedData)
	{
		base.Error(receivedData);

		var command = (Constants.Networks.Protocols.PVPMatch)(Convert.ToInt32(receivedData[Constants.Networks.ProtocolKey.Command]));
		// For error replies, the error code is read from the "Request" key rather than a dedicated
		// error field.
		var errorCode = (Constants.Networks.ErrorCode)(Convert.ToInt32(receivedData["Request"]));

		switch (command)
		{
			case Constants.Networks.Protocols.PVPMatch.Join:
				// Only an invalid-channel join error shows a popup with an OK button; other errors
				// get only the base handling.
				if (errorCode == Constants.Networks.ErrorCode.ERROR_INVALID_CHANNEL)
				{
					UISystemPopUp.Show(new SystemPopupInfo(920890001, null, UISystemPopUp.ButtonTextCode.OK));
				}
				break;
		}
	}

	public override void Process(Dictionary<string, object> receivedData)
	{
		var command = (Constants.Networks.Protocols.PVPMatch)(Convert.ToInt32(receivedData[Constants.Networks.ProtocolKey.Command]));

		switch (command)
		{
			case Constants.Networks.Protocols.PVPMatch.Join:
				ReceivedJoin(receivedData);
				break;
			case Constants.Networks.Protocols.PVPMatch.Leave:
				ReceivedLeave(receivedData);
				break;
			case Constants.Networks.Protocols.PVPMatch.PermitServer:
				ReceivedPermitServer(receivedData);
				break;
		}
	}

	/// <summary>
	/// Builds the Match array as three elements in this order: the hero's normal level, the _Gs
	/// value, then elo. It is sent with the user and character sequences and the client version.
	/// </summary>
	public void RequestJoin(int elo, Action<bool> afterEvent = null)
	{
		ArrayList Match = new ArrayList();
		Match.Add(SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info.GetLevel(LevelType.Normal));
		Match.Add(SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Gs._Value);
		Match.Add(elo);

		Dictionary<string, object> sendDic = new Dictionary<string, object>();
		sendDic.Add(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
		sendDic.Add(Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
		sendDic.Add("Match", Match);
		sendDic.Add("version", SingletonGameObjectBase<ClientInfo>.Instance._Version);
		sendDic.Add("Platform", "AOS");

		var sequence = NetworkManager.instance.SendRequest((ushort)Constants.Networks.Protocols.PVPMatch.Join, sendDic);
		SetProcessAfterEvent(sequence, afterEvent);
	}

	private void ReceivedJoin(Dictionary<string, object> receivedData)
	{
		// Replies missing either the Other key or the Server key are ignored.
		if (receivedData.ContainsKey("Other") && receivedData.ContainsKey("Server"))
		{
			ArrayList serverInfo = receivedData["Server"] as ArrayList;
			int other = Convert.ToInt32(receivedData["Other"]);

			if (serverInfo != null && 0 < serverInfo.Count)
			{
				string ip = Convert.ToString(serverInfo[0]);
				// Server is read as [address, port]. Convert.ToUInt16 throws OverflowException for
				// a port outside 0–65535, for example 70000.
				ushort port = Convert.ToUInt16(serverInfo[1]);
				uint passwordCode = Convert.ToUInt32(other);
				UIModePvpWaitRoom.CallSetOther(ip, port);
			}
		}
	}

	public void RequestLeave(Action<bool> afterEvent = null)
	{
		Dictionary<string, object> sendDic = Dic
		(
			Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence,
			Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq
		);

		var sequence = NetworkManager.instance.SendRequest((ushort)Constants.Networks.Protocols.PVPMatch.Leave, sendDic);
		SetProcessAfterEvent(sequence, afterEvent);
	}

	private void ReceivedLeave(Dictionary<string, object> receivedData)
	{

	}

	/// <summary>
	/// Stores the callback and then sends an empty request. No after-event is registered, so
	/// completeAction is the only completion hook.
	/// </summary>
	public void RequestPermitServer(Action<string, ushort> completeAction)
	{
		_permitServerCompleteAction = completeAction;

		var sequence = NetworkManager.instance.SendRequest((ushort)Constants.Networks.Protocols.PVPMatch.PermitServer, new Dictionary<string, object>());
		SetProcessAfterEvent(sequence, null);
	}

	private void ReceivedPermitServer(Dictionary<string, object> receivedData)
	{
		// The cast throws if Server is missing or is not an ArrayList. Fewer than two elements, or
		// an empty second element, ends the method without calling back.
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

		// The callback fires once and is then nulled, so a repeated reply without a new request is
		// ignored.
		if (_permitServerCompleteAction != null)
		{
			_permitServerCompleteAction(ip_v4, (ushort)port);
			_permitServerCompleteAction = null;
		}
	}
}
