/*
 * Keeps one ProudNet NetClient for world chat, which Update pumps every frame once Init has been
 * called. _Awake wires the join handler and the server's notice handlers to the client before any
 * connection is made. Connect starts a connection, and a successful join sends one registration
 * request. From then on the server's megaphone and jackpot lists go into chat through ChatUtil,
 * and a GM message goes to UIGMNotice.
 */
using System.Collections.Generic;
using Nettention.Proud;

/// <summary>
/// The connection to the world chat server, whose address comes from ChannelUrlProtocol (110004).
/// Once joined it registers, and shows the megaphone and jackpot notices the server sends in chat
/// and a GM's message in the notice banner.
/// </summary>
public class WorldChatNetClient : SingletonGameObjectBase<WorldChatNetClient>
{
    private RmiContext _rmiReliable;
    /// <summary>
    /// Set after the first _Awake, so a later _Awake call does not attach the proxy and stub a
    /// second time.
    /// </summary>
    private bool _isSetProud = false;

    private NetClient _netClient = new NetClient();
    internal HSWorldChatC2S.Proxy _C2SProxy = new HSWorldChatC2S.Proxy();
    internal HSWorldChatS2C.Stub _S2CStub = new HSWorldChatS2C.Stub();

    public int _Channel
    {
        get; protected set;
    }

    public bool _IsConnected
    {
        get
        {
            return _netClient.HasServerConnection();
        }
    }

    public string _Ip
    {
        get; private set;
    }

    public ushort _Port
    {
        get; private set;
    }

    public bool _IsInit
    {
        get;
        private set;
    }

    public void Init()
    {
        _IsInit = true;
    }

    public void SetChannel(int channel)
    {
        _Channel = channel;
    }

    protected override void _Awake()
    {
        base._Awake();
        if (!_isSetProud)
        {
            // Every request this client sends uses this clone, with loopback off and no
            // encryption.
            _rmiReliable = RmiContext.ReliableSend.Clone();
            _rmiReliable.enableLoopback = false;
            _rmiReliable.encryptMode = EncryptMode.None;

            _netClient.JoinServerCompleteHandler = this.OnJoinServerComplete;
            _S2CStub.NotifyRegisterInfoComplete = this.NotifyRegisterInfoComplete;
            _S2CStub.NotifyMegaphone = this.NotifyMegaphone;
            _S2CStub.NotifyJackpot = this.NotifyJackpot;
            _S2CStub.NotifyGMMessage = this.NotifyGMMessage;
            // Attaching lets the proxy's calls go out over this client and lets received RMIs
            // reach the stub's handlers.
            _netClient.AttachProxy(_C2SProxy);
            _netClient.AttachStub(_S2CStub);
        }
        _isSetProud = true;
    }

    void OnDestroy()
    {
        _netClient.Dispose();
    }

    void Update()
    {
        // ProudNet hands over received RMIs and join results during FrameMove. Until Init has run,
        // no handler here is called.
        if (_IsInit && _netClient != null)
        {
            _netClient.FrameMove();
        }
    }

    /// <summary>
    /// Connects to ip:port; an empty address or port 0 is refused, the same address while connected
    /// is kept.
    /// </summary>
    public bool Connect(string ip, ushort port)
    {
        if (string.IsNullOrEmpty(ip) || port == 0)
        {
            return false;
        }
        // A connection to another address, or no connection at all, falls through to a reconnect.
        // For example, if the client is connected to A:9000, Connect(A, 9001) disconnects and
        // connects again.
        if (_IsConnected)
        {
            if (ip == _Ip && port == _Port)
            {
                return true;
            }
        }
        _netClient.Disconnect();

        // These are recorded before the attempt, so they hold the last target even when the
        // connection fails.
        _Ip = ip;
        _Port = port;

        NetConnectionParam cp = new NetConnectionParam();
        // The server must use the same protocol version, or the join is refused.
        cp.protocolVersion = new Nettention.Proud.Guid("{0x3ab463e2,0xbf3,0x4d2f,{0xba,0x1c,0xff,0xf9,0x77,0x66,0x4b,0xf8}}");
        cp.serverPort = port;
        cp.serverIP = ip;
        // The return value only says whether the attempt started. The outcome of the join arrives
        // later in OnJoinServerComplete.
        return _netClient.Connect(cp);
    }

    private void OnJoinServerComplete(ErrorInfo info, ByteArray replyFromServer)
    {
        // A failed join is dropped here and is not retried.
        if (info.errorType == ErrorType.ErrorType_Ok)
        {
            _C2SProxy.RequestRegisterInfo(HostID.HostID_Server, _rmiReliable);
        }
    }

    private bool NotifyRegisterInfoComplete(HostID remote, RmiContext rmiContext, string serverVersion)
    {
        return true;
    }

    private bool NotifyMegaphone(HostID remote, RmiContext rmiContext, List<string> names, List<string> msgs)
    {
        // Names and messages are paired by index, and any extra entries in the longer list are
        // skipped. With 3 names and 2 messages, only 2 lines are inserted.
        for (int i = 0; i < names.Count && i < msgs.Count; i++)
        {
            ChatUtil.InsertMegaphone(names[i], msgs[i]);
        }
        return true;
    }

    private bool NotifyJackpot(HostID remote, RmiContext rmiContext, List<string> names, List<string> places, List<int> counts, List<int> types)
    {
        // The loop stops at the shortest of the four lists, so a short list cuts off the entries
        // that follow in the others.
        for (int i = 0; i < names.Count && i < places.Count && i < counts.Count && i < types.Count; i++)
        {
            ChatUtil.InsertJackpot(types[i], names[i], places[i], counts[i]);
        }
        return true;
    }

    /// <summary>
    /// A GM's message: the notice banner shows it.
    /// </summary>
    private bool NotifyGMMessage(HostID remote, RmiContext rmiContext, string msg)
    {
        UIGMNotice.Create(msg);
        return true;
    }
}
