/*
 * Base singleton component that owns one NetClient, configures it once and calls its FrameMove
 * every frame. InitializeNetworkParameters runs from _Start or from the first Connect, whichever
 * comes first. It prepares three RMI contexts, then calls the subclass hooks for callbacks, proxy
 * and sub attachment. Connect checks address and port, then either reuses a live connection or
 * starts one with a fixed protocol GUID. The join result goes to the subclass hook and then to the
 * one-shot connect callback, and OnDestroy disposes the client.
 */
using UnityEngine;
using System;
using Nettention.Proud;

public abstract class RealtimeNetManager<T> : SingletonGameObjectBase<T> where T : Component, ISingletonBase
{
    #region Field
    protected RmiContext _rmiReliable;
    protected RmiContext _rmiReliableLoopback;
    protected RmiContext _rmiUnreliable;

    /// <summary>
    /// Sent as the protocol version on every connect attempt.
    /// </summary>
    private static readonly Nettention.Proud.Guid _connectGuid = new Nettention.Proud.Guid("{0x3ab463e2,0xbf3,0x4d2f,{0xba,0x1c,0xff,0xf9,0x77,0x66,0x4b,0xf8}}");

    private Action<bool> _connectedCallback;
    protected NetClient _netClient = new NetClient();
    private string _ip;
    private ushort _port;
    private bool _isInitializedNetworkParameters;
    #endregion

    #region Virtual Method
    protected virtual void OnDestroy()
    {
        _netClient.Dispose();
    }
    protected abstract void SetNetworkCallback();
    protected abstract void NetClientAttachProxy();
    protected abstract void NetClientAttachSub();
    protected abstract void OnJoinServerComplete(bool hasConnection);
    protected abstract void OnLeaveServer();

    protected virtual void SetNetClientCallback()
    {
        _netClient.JoinServerCompleteHandler = new NetClient.JoinServerCompleteDelegate(OnJoinServerComplete);
        _netClient.LeaveServerHandler = new NetClient.LeaveServerDelegate(OnLeaveServer);
    }
    protected virtual void Update()
    {
        _netClient.FrameMove();
    }
    public virtual void Shutdown()
    {
        Release();
    }
    #endregion

    #region Override method
    protected override void _Awake()
    {
        base._Awake();
    }

    protected override void _Start()
    {
        base._Start();
        InitializeNetworkParameters();
    }
    #endregion
    #region Property
    public string _Ip { get { return _ip; } }
    public ushort _Port { get { return _port; } }
    /// <summary>
    /// The setter is empty; only InitializeNetworkParameters sets the flag.
    /// </summary>
    protected bool IsInitializedNetworkParameters { get { return _isInitializedNetworkParameters; } set { } }
    #endregion

    protected void InitializeNetworkParameters()
    {
        // Guards against attaching handlers and proxies twice when both _Start and Connect reach
        // here.
        if (_isInitializedNetworkParameters)
            return;

        _isInitializedNetworkParameters = true;
        SetRmi();
        SetNetClientCallback();
        SetNetworkCallback();
        NetClientAttachProxy();
        NetClientAttachSub();
    }

    private void SetRmi()
    {
        // Each context is cloned from a library default before its flags change.
        _rmiUnreliable = RmiContext.UnreliableSend.Clone();
        _rmiUnreliable.enableLoopback = false;
        _rmiUnreliable.encryptMode = EncryptMode.None;

        _rmiReliable = RmiContext.ReliableSend.Clone();
        _rmiReliable.enableLoopback = false;
        _rmiReliable.encryptMode = EncryptMode.None;

        _rmiReliableLoopback = RmiContext.ReliableSend.Clone();
        _rmiReliableLoopback.enableLoopback = false;
        _rmiReliableLoopback.encryptMode = EncryptMode.None;
        // This later assignment wins, so the loopback context differs from _rmiReliable only in
        // having loopback on.
        _rmiReliableLoopback.enableLoopback = true;
    }

    public void SetIp(string ip)
    {
        _ip = ip;
    }

    public void SetPort(ushort port)
    {
        _port = port;
    }

    public bool Connect(Action<bool> connectedCallback = null)
    {
        return Connect(_Ip, _Port, connectedCallback);
    }

    public bool Connect(string ip, ushort port, Action<bool> connectedCallback = null)
    {
        if (false == IsInitializedNetworkParameters) InitializeNetworkParameters();

        if (string.IsNullOrEmpty(ip))
        {
            Debug.LogError("ip is null or empty");
            return false;
        }
        if (0 == port)
        {
            Debug.LogError("port is zero");
            return false;
        }

        // A live connection reports true at once; the stored address is not updated and no new
        // attempt is made.
        if (_netClient.HasServerConnection())
        {
            Debug.LogError("has server connection");
            if (connectedCallback != null) connectedCallback(true);
            return true;
        }

        _ip = ip;
        _port = port;
        _connectedCallback = connectedCallback;

        var param = new NetConnectionParam();
        param.serverIP = _ip;
        param.serverPort = _port;
        param.protocolVersion = _connectGuid;
        // Returns whether the attempt started; the outcome arrives later in OnJoinServerComplete.
        return _netClient.Connect(param);
    }

    private void OnJoinServerComplete(ErrorInfo info, ByteArray replyFromServer)
    {
        bool hasConnection = info.errorType == ErrorType.Ok;

        OnJoinServerComplete(hasConnection);

        // The callback is cleared before it runs, so it fires once per attempt and may start
        // another Connect with a fresh callback.
        Action<bool> callback = _connectedCallback;
        if (callback != null)
        {
            _connectedCallback = null;
            callback(hasConnection);
        }
    }

    private void OnLeaveServer(ErrorInfo errorInfo)
    {
        string szText = "OnLeaveServer!! type : " + errorInfo.errorType.ToString() + "  comment : " + errorInfo.ToString();
        OnLeaveServer();
    }
}
