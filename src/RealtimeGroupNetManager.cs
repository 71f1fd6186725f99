/*
 * Adds P2P group handling to the realtime network manager. Library error, warning, information and
 * exception notices are reported to the server through ProtocolManager, and group members are
 * tracked in a P2PInfoTransfer. CreateInfoTransfer captures the client's local host ID at that
 * moment. It must run before OpenInfoTransfer, LoadAssets, received profiles or leave events,
 * since all of them use the transfer. Subclasses send profiles in SendSystemInfo, hand incoming
 * ones to RecvSystemInfo and react to departures in OnP2PMemberLeave(P2PUserInfo).
 */
using System;
using System.Collections.Generic;
using Nettention.Proud;

public abstract class RealtimeGroupNetManager<T> : RealtimeNetManager<T> where T : UnityEngine.Component, ISingletonBase
{
    #region Field
    private P2PInfoTransfer _infoTransfer;
    protected HostID _p2pGroupID;
    protected int _uid;
    #endregion

    #region Abstract method
    protected abstract void OnP2PMemberLeave(P2PUserInfo info);
    protected abstract void SendSystemInfo(HostID target, P2PUserInfo info, bool response);
    #endregion

    #region Property
    /// <summary>
    /// Null until CreateInfoTransfer runs, and the list itself stays null until OpenInfoTransfer.
    /// </summary>
    protected List<P2PUserInfo> _UserInfos
    {
        get
        {
            if (null == _infoTransfer)
                return null;

            return _infoTransfer._RemoteInfos;
        }
    }

    protected P2PUserInfo _MyInfo
    {
        get
        {
            if (null == _infoTransfer)
                return null;

            return _infoTransfer._MyInfo;
        }
    }

    public int _UserCount
    {
        get
        {

            if (null == _UserInfos)
                return 0;

            return _UserInfos.Count;
        }
    }
    /// <summary>
    /// Builds a new list on each read, in stored order, including peers already marked as left.
    /// </summary>
    public List<int> _CharacterSequences
    {
        get
        {
            List<int> characterSequences = new List<int>();
            for (int i = 0; i < _UserInfos.Count; ++i)
            {
                characterSequences.Add(_UserInfos[i]._CharInfo._Sequence);
            }
            return characterSequences;
        }
    }
    #endregion

    /// <summary>
    /// Only stores uid; the base Connect sets ip, port and the callback.
    /// </summary>
    public bool Connect(string ip, ushort port, int uid, Action<bool> connectedCallback)
    {
        _uid = uid;
        return Connect(ip, port, connectedCallback);
    }

    protected override void SetNetClientCallback()
    {
        // The base call installs the join and leave handlers first, and these handlers are added
        // alongside them.
        base.SetNetClientCallback();

        _netClient.ErrorHandler = new NetClient.ErrorInfoDelegate(OnError);
        _netClient.WarningHandler = new NetClient.ErrorInfoDelegate(OnWarning);
        _netClient.InformationHandler = new NetClient.ErrorInfoDelegate(OnInformation);
        _netClient.ExceptionHandler = new NetClient.ExceptionDelegate(OnException);
        _netClient.P2PMemberJoinHandler = new NetClient.P2PMemberJoinDelegate(OnP2PMemberJoin);
        _netClient.P2PMemberLeaveHandler = new NetClient.P2PMemberLeaveDelegate(OnP2PMemberLeave);
        _netClient.ChangeP2PRelayStateHandler = new NetClient.ChangeP2PRelayStateDelegate(OnChangeP2PRelayState);
    }

    private void OnError(ErrorInfo err)
    {
        // Linger timeouts and remote disconnects are not reported, and OnWarning also drops
        // RecvSyncHackSuspected.
        if (err.errorType == ErrorType.LingerTimeout || err.errorType == ErrorType.DisconnectFromRemote)
            return;

        string szText = "OnError!! type : " + err.errorType.ToString() + "  comment : " + err.ToString();
        ProtocolManager.Instance.userProtocol.RequestSendProudError(Constants.Networks.ProudErrorCode.OnError, _Ip, _Port, szText);
    }
    private void OnWarning(ErrorInfo err)
    {
        if (err.errorType == ErrorType.LingerTimeout || err.errorType == ErrorType.DisconnectFromRemote)
            return;

        if (err.errorType == ErrorType.RecvSyncHackSuspected)
            return;

        string szText = "OnWaning!! type : " + err.errorType.ToString() + "  comment : " + err.ToString();
        ProtocolManager.Instance.userProtocol.RequestSendProudError(Constants.Networks.ProudErrorCode.OnWarning, _Ip, _Port, szText);
    }
    private void OnInformation(ErrorInfo err)
    {
        // Unlike errors and warnings, every information notice is reported.
        string szText = "OnInformation!! type : " + err.errorType.ToString() + "  comment : " + err.ToString();
        ProtocolManager.Instance.userProtocol.RequestSendProudError(Constants.Networks.ProudErrorCode.OnInformation, _Ip, _Port, szText);
    }
    private void OnException(HostID remote, Exception e)
    {

        string szText = "OnException!! remote : " + remote.ToString() + "  message : " + e.ToString();
        ProtocolManager.Instance.userProtocol.RequestSendProudError(Constants.Networks.ProudErrorCode.OnException, _Ip, _Port, szText);

    }

    protected virtual void OnP2PMemberJoin(HostID host, HostID group, int memberCount, ByteArray customField)
    {
    }

    protected virtual void OnP2PMemberLeave(HostID remote, HostID group, int memberCount)
    {
        // The local host is never stored in the remote list, so RecvLeave would only log an error
        // for it.
        if (remote == _netClient.LocalHostID)
            return;

        // Null when the host was never recorded, and it is passed on as null.
        var info = _infoTransfer.RecvLeave(remote);
        OnP2PMemberLeave(info);
    }

    protected virtual void OnChangeP2PRelayState(HostID remoteHostID, ErrorType reason)
    {
    }

    protected virtual bool RecvSystemInfo(HostID remote, RmiContext rmi, P2PUserInfo info, bool response)
    {
        if (remote == _netClient.LocalHostID)
            return false;

        return _infoTransfer.RecvInfo(remote, info, response);
    }

    public void CreateInfoTransfer()
    {
        _infoTransfer = new P2PInfoTransfer(_netClient.LocalHostID);
    }

    public void OpenInfoTransfer(int maxCount)
    {
        // Because SendSystemInfo is passed, Open always sends the local profile to the group.
        _infoTransfer.Open(maxCount, _p2pGroupID, SendSystemInfo);
    }

    protected void LoadAssets( System.Action<List<P2PUserInfo>> callback )
    {
        _infoTransfer.LoadAssets(callback);
    }

    /// <summary>
    /// Returns the first index whose character sequence matches, or -1.
    /// </summary>
    protected int FindUserInfoIndex(int charSeq)
    {
        for (int i = 0; i < _UserInfos.Count; ++i)
        {
            if (_UserInfos[i]._CharInfo._Sequence == charSeq)
                return i;
        }

        return -1;
    }

    /// <summary>
    /// Matches on the host ID that RecvInfo set, or returns -1.
    /// </summary>
    protected int FindUserInfoIndex(HostID remote)
    {
        for (int i = 0; i < _UserInfos.Count; ++i)
        {
            if (_UserInfos[i]._HostID == remote)
                return i;
        }

        return -1;
    }
}
