/*
 * Keeps one singleton client connection to a channel server and relays channel, chat, party and
 * PVP traffic. _Awake wires the RMI contexts, event handlers and generated stubs once; after Init,
 * Update pumps the client, shows queued invitations when the UI allows, and drives reconnects. A
 * successful connect leads to RequestRegisterInfo, whose NotifyRegisterInfo reply may join a
 * channel. NotifyJoinChannel stores the group ID that every group send targets and broadcasts hero
 * info. Peers' HeroInfo fills _hostIDInfos, which every later hero-change handler needs to map a
 * sender to a character, and _requestPopupTrimLock lets only one invitation popup be open at a
 * time.
 */
using System.Collections.Generic;
using UnityEngine;
using Nettention.Proud;
using OBTARIX;
using System;

public class ChannelNetClient : SingletonGameObjectBase<ChannelNetClient>
{
    #region networking_Members
	/// <summary>
	/// Reliable context with loopback off, used for every server request and most peer broadcasts;
	/// it is null until SetRMI runs from Setup, so no request can be sent before _Awake.
	/// </summary>
	protected RmiContext _rmiReliable;
	
	/// <summary>
	/// Same reliable context but with loopback on; only RequestChannelChat uses it, so a chat line
	/// sent to the group is also delivered back to this client's own NotifyChannelChat.
	/// </summary>
	protected RmiContext _rmiReliableLoopBack;
    #endregion //networking_Members

    private static readonly int MaxRetryConnectCount = 10;
    /// <summary>
    /// Seconds Update waits after a failed join before it calls Connect again; it is counted down
    /// with Time.deltaTime.
    /// </summary>
    private static readonly float ReConnectWaitTime = 10;

    #region singleton_flag_members
    /// <summary>
    /// Set after the first Setup so the handlers and stubs are attached to _netClient only once.
    /// </summary>
    protected bool _isSetProud = false;

    /// <summary>
    /// Incremented by Update each time the delayed retry fires.
    /// </summary>
    int _retryConnectCount = 0;
    /// <summary>
    /// Raised by OnJoinServerComplete on any non-Ok result and cleared by Update when the wait runs
    /// out.
    /// </summary>
    bool _isFailedConnect = false;
    /// <summary>
    /// Remaining seconds before the delayed retry; loaded from ReConnectWaitTime on failure.
    /// </summary>
    float _reconnectWaitTime = 0;
    #endregion //singleton_flag_members

    #region Members

    System.Action<bool> _joinChannelCompleteAction = null;
    #endregion //Members

    #region public_members
	/// <summary>
	/// True once NotifyJoinChannel or NotifyChangeChannel has stored a group ID;
	/// RequestLeaveChannel resets the group ID to 0.
	/// </summary>
	public bool _IsJoinedChannel
	{
        get
        {
            return _channelGroupID != HostID.HostID_None;
        }
	}

	public int _LastJoinedChannel
	{
		get; protected set;
	}

	/// <summary>
	/// Channel number from the last successful join or change; RequestLeaveChannel sets it back to
	/// 0.
	/// </summary>
	public int _Channel
	{
		get; protected set;
	}
    
    /// <summary>
    /// Queried live from _netClient on every read, not cached. Every Request method checks it first
    /// and silently returns when it is false, so nothing is queued for later.
    /// </summary>
    public bool _IsConnected
    {
        get
        {
            return _netClient.HasServerConnection();
        }
    }

    /// <summary>
    /// Endpoint from the last Connect call that passed validation; RetryConnect and the delayed
    /// retry in Update reuse it, and the error handlers include it in their reports.
    /// </summary>
    public string _Ip
    {
        get; private set;
    }

    public ushort _Port
    {
        get; private set;
    }

    /// <summary>
    /// Update returns at once until Init sets this, so there is no FrameMove, no invitation
    /// draining and no reconnecting before then.
    /// </summary>
    public bool _IsInit
    {
        get;
        private set;
    }

    public void Init()
    {
        _IsInit = true;
    }


    /// <summary>
    /// Decides whether an incoming invitation may be shown now or must be queued. It is false while
    /// any UI in _trimPopupDisableUINames is open, while a back-step UI is showing, while another
    /// invitation popup holds _requestPopupTrimLock, or before the current scene finishes loading.
    /// </summary>
    private bool _isTrimPopupEnable
    {
        get
        {
            for (int i = 0; i < _trimPopupDisableUINames.Count; i++)
            {
                if (UIControlManager.Instance.IsExistUIContainer(_trimPopupDisableUINames[i]))
                {
                    return false;
                }
            }

            if (UIControlManager.Instance.IsShowBackStepUI())
            {
                return false;
            }

            if (_requestPopupTrimLock)
            {
                return false;
            }

            if (!SceneManager.Instance._IsLoadingCompleteCurrentScene)
            {
                return false;
            }

            return true;
        }
    }
    #endregion //public_members

    public override void Release()
    {
        base.Release();
    }
    

    /// <summary>
    /// The leave request goes out before the client is disposed, while there can still be a
    /// connection to carry it; RequestLeaveChannel does nothing when not connected.
    /// </summary>
    void OnDestroy()
    {
        RequestLeaveChannel();
        _netClient.Dispose();
    }

    void Update()
    {
        if(!_IsInit)
        {
            return;
        }

        // FrameMove runs every frame once initialised; queued invitations are then handed out one
        // per frame at most, and only when _isTrimPopupEnable allows.
        if (_netClient != null)
		{
            _netClient.FrameMove();

            if (_isTrimPopupEnable)
            {
                TrimWaitPopup();
            }
        }

        // A lost connection starts one immediate retry. _isDisconnectCatch then stays true until
        // NotifyRegisterInfo clears it, and _isConnectWait, set inside Connect, blocks a second
        // attempt while one is pending. If _Ip is empty Connect returns false early, but the flag
        // is already set, so this does not fire every frame.
        if (!_IsConnected && !_isConnectWait && !_isDisconnectCatch)
        {
            _isDisconnectCatch = true;
            RetryConnect();
        }
        else if(_isFailedConnect)
        {
            // Reached only when the first test fails, so the countdown runs while connected, while
            // a connect is pending or after a disconnect was already caught. Example: with
            // ReConnectWaitTime 10 and a 60 fps frame time of about 0.0167, it passes zero after
            // roughly 600 frames.
            _reconnectWaitTime -= Time.deltaTime;
            if(_reconnectWaitTime < 0)
            {
                _isFailedConnect = false;
                Connect(_Ip, _Port);
                _retryConnectCount++;
            }
        }
    }

    /// <summary>
    /// Returns false for an empty ip or port 0, but _myHostID is reset even then. When already
    /// connected to the same endpoint and no disconnect is being handled it returns true without
    /// reconnecting; otherwise it disconnects and starts a new attempt whose outcome arrives later
    /// in OnJoinServerComplete.
    /// </summary>
    public bool Connect(string ip, ushort port)
    {
        _myHostID = HostID.HostID_None;
        if (string.IsNullOrEmpty(ip) || port == 0)
        {
            return false;
        }

        // While _isDisconnectCatch is true the else branch is taken, so a reconnect after a lost
        // connection always tears down and connects again, even to the same endpoint.
        if (_IsConnected && !_isDisconnectCatch)
        {
            if (ip == _Ip && port == _Port)
            {
                return true;
            }
            else
            {
                _netClient.Disconnect();
            }
        }
        else
        {
            _netClient.Disconnect();
        }

        // Stored before connecting so that RetryConnect and the delayed retry in Update target
        // this endpoint.
        _Ip = ip;
        _Port = port;

        // 연결할 접속 정보 생성.
        NetConnectionParam cp = new NetConnectionParam();

        //프로토콜 버전 입력
        cp.protocolVersion = new Nettention.Proud.Guid("{0x3ab463e2,0xbf3,0x4d2f,{0xba,0x1c,0xff,0xf9,0x77,0x66,0x4b,0xf8}}");

        cp.serverPort = (ushort)port;
        cp.serverIP = ip;
        
        // Set before the attempt starts so Update will not launch another retry meanwhile;
        // OnJoinServerComplete clears it on any result.
        _isConnectWait = true;

        return _netClient.Connect(cp);
    }

    #region networking_Methods
    /// <summary>
    /// The disable list is filled before Setup so it is ready before any invitation can arrive
    /// through the handlers that Setup attaches.
    /// </summary>
    protected override void _Awake()
    {
        base._Awake();

        SetTrimPopupDisableUINames();

        Setup();
    }

    /// <summary>
    /// Can be called again without effect; _isSetProud prevents attaching the handlers twice.
    /// </summary>
    protected void Setup()
    {
        if (!_isSetProud)
        {
            SetRMI();
            SetAttach();
        }

        _isSetProud = true;
    }

    /// <summary>
    /// Adds the default environment UI name only when the list is empty, so repeated calls never
    /// duplicate it.
    /// </summary>
    void SetTrimPopupDisableUINames()
    {
        if(_trimPopupDisableUINames.Count == 0)
        {
            _trimPopupDisableUINames.Add(UIEnvironmentSetting.GetDefaultName());
        }
    }

    

    /// <summary>
    /// Both contexts come from ReliableSend with encryption off and differ only in enableLoopback.
    /// </summary>
    void SetRMI()
    {
		// RMI 사용시에만 필요한 설정임. Rmi 통신하기.
		_rmiReliable = RmiContext.ReliableSend.Clone();
		_rmiReliable.enableLoopback = false;
		_rmiReliable.encryptMode = EncryptMode.None;

		_rmiReliableLoopBack = RmiContext.ReliableSend.Clone();
		_rmiReliableLoopBack.enableLoopback = true;
		_rmiReliableLoopBack.encryptMode = EncryptMode.None;
    }

	/// <summary>
	/// Binds the client's connection events and each generated stub delegate to a method of this
	/// class, then attaches both proxies and stubs to _netClient; a stub that is not attached never
	/// receives its messages and a proxy that is not attached cannot send.
	/// </summary>
	void SetAttach()
	{
		// NetClient.c에 이벤트 핸들러.
		_netClient.JoinServerCompleteHandler = this.OnJoinServerComplete;
        _netClient.LeaveServerHandler = this.OnLeaveServer;
        _netClient.ErrorHandler = this.OnError;
		_netClient.WarningHandler = this.OnWarning;
		_netClient.InformationHandler = this.OnInformation;
		_netClient.ExceptionHandler = OnException;
        _netClient.P2PMemberJoinHandler = this.OnP2PMemberJoin;
        _netClient.P2PMemberLeaveHandler = this.OnP2PMemberLeave;

        // S2CStub.cs에 스텁 핸들러 연결.
        _S2CStub.NotifyRegisterInfo = this.NotifyRegisterInfo;
        // Server-to-client notifications, answering the C2S requests below.
        _S2CStub.NotifySecretResult = this.NotifySecretResult;
        _S2CStub.NotifySecretMessage = this.NotifySecretMessage;
        _S2CStub.NotifyParty = this.NotifyParty;
        _S2CStub.NotifyDenyParty = this.NotifyDenyParty;
        _S2CStub.NotifyFailedParty = this.NotifyFailedParty;
        _S2CStub.NotifyCancelParty = this.NotifyCancelParty;
        _S2CStub.NotifyChangeChannel = this.NotifyChangeChannel;
        _S2CStub.NotifyJoinChannel = this.NotifyJoinChannel;
        _S2CStub.NotifyBossRaidStatus = this.NotifyBossRaidStatus;
        
        // C2CStub.cs에 스텁 핸들러 연결.
        _C2CStub.ChannelChat = this.NotifyChannelChat;
        // Peer messages from other members of the channel group; each handler maps the sender
        // through _hostIDInfos.
        _C2CStub.HeroInfo = this.NotifyHeroInfo;
        _C2CStub.HeroChangeState = this.NotifyHeroChangeState;
        _C2CStub.HeroChangeEquipedItem = this.NotifyHeroChangeEquipedItem;
        _C2CStub.HeroChangeEquipedCostume = this.NotifyHeroChangeEquipedCostume;
        _C2CStub.HeroChangeVisibleCostume = this.NotifyHeroChangeVisibleCostume;
        _C2CStub.HeroLevelUp = this.NotifyHeroLevelUp;
        _C2CStub.HeroChangeName = this.NotifyHeroChangeName;
        _C2CStub.HeroChangeGuild = this.NotifyHeroChangeGuild;
        _C2CStub.HeroDash = this.NotifyHeroDash;
        _C2CStub.RequestPVP = this.NotifyPVP;
        _C2CStub.CancelPVP = this.NotifyCancelPVP;
        _C2CStub.DenyPVP = this.NotifyDenyPVP;
        _C2CStub.FailedPVP = this.NotifyFailedPVP;

		// 프로시져 연결.
		_netClient.AttachProxy(_C2CProxy);
		// The C2C pair carries peer traffic inside the channel group, the C2S proxy and S2C stub
		// carry server traffic.
		_netClient.AttachStub(_C2CStub);
		
        _netClient.AttachProxy(_C2SProxy);
		_netClient.AttachStub(_S2CStub);
    }
    #endregion //networking_Methods
	#region auto_generated_Methods

	#region Stub-Proxy_Members
	/// <summary>
	/// Created at field initialisation, so it already exists when _Awake calls Setup.
	/// </summary>
	private NetClient _netClient = new NetClient();

	internal HSChannelC2C.Proxy _C2CProxy = new HSChannelC2C.Proxy();
	internal HSChannelC2C.Stub _C2CStub = new HSChannelC2C.Stub();

    internal HSChannelC2S.Proxy _C2SProxy = new HSChannelC2S.Proxy();
	internal HSChannelS2C.Stub _S2CStub = new HSChannelS2C.Stub();

    #endregion //Stub-Proxy_Members

    #region data_members

    /// <summary>
    /// Peer HostID to character name and sequence, filled by UpdateHostInfo. It is cleared on join
    /// and on leave, and an entry is dropped when its host leaves the group; hero-change handlers
    /// ignore any sender missing here.
    /// </summary>
    Dictionary<HostID, HostInfo> _hostIDInfos = new Dictionary<HostID, HostInfo>();
    /// <summary>
    /// Local hero item codes for Armor, Helmet, Weapon and SubWeapon in that order; RequestHeroInfo
    /// broadcasts only when it holds exactly four.
    /// </summary>
    List<int> _heroEquipedItems = new List<int>();
    List<int> _heroEquipedCostumes = new List<int>();
    List<int> _heroVisibleCostumes = new List<int>();
    
    /// <summary>
    /// Invitations that arrived while popups could not be shown; TrimWaitPopup takes from the end,
    /// so the newest is shown first.
    /// </summary>
    List<RequestPartyInfo> _waitRequestPartys = new List<RequestPartyInfo>();
    List<RequestPVPInfo> _waitRequestPVPs = new List<RequestPVPInfo>();
    /// <summary>
    /// Names of UI containers that block invitation popups while open; filled by
    /// SetTrimPopupDisableUINames.
    /// </summary>
    List<string> _trimPopupDisableUINames = new List<string>();

    List<string> _requestPartyNames = new List<string>();
    /// <summary>
    /// Channel group that receives every C2C send except RequestPVP; RequestLeaveChannel resets it
    /// to 0 and RequestCancelPVP refuses to send while it is 0.
    /// </summary>
    HostID _channelGroupID = 0;
    /// <summary>
    /// Own HostID as assigned by the server in NotifyRegisterInfo; Connect resets it.
    /// </summary>
    HostID _myHostID = 0;

    /// <summary>
    /// Set when Update starts a reconnect after losing the connection and cleared by
    /// NotifyRegisterInfo once registration completes; while set, Connect always reconnects.
    /// </summary>
    bool _isDisconnectCatch = false;
    bool _isConnectWait = false;
    /// <summary>
    /// True while an invitation popup is open; it makes _isTrimPopupEnable false so queued
    /// invitations wait. Popup buttons and the follow-up notices in the cancel and fail handlers
    /// clear it.
    /// </summary>
    bool _requestPopupTrimLock = false;
    bool _isRequestCreateGuild = false;

    public void SetItems()
    {
        SetEquipedItems();
        SetEquipedCostumes();
        SetVisibleCostumes();
    }

    /// <summary>
    /// Rebuilds the list from the hero's current equipment, skipping absent parts. Example: with no
    /// SubWeapon equipped the list holds three codes, and RequestHeroInfo then sends nothing.
    /// </summary>
    public void SetEquipedItems()
    {
        _heroEquipedItems.Clear();

        Dictionary<Constants.EquipmentParts, EquipmentItem> equipmentItems = ItemManager.Instance.GetCharacterEquipItems(CharacterManager.Instance._HeroSeq);
        Constants.EquipmentParts[] checkParts = new Constants.EquipmentParts[] { Constants.EquipmentParts.Armor, Constants.EquipmentParts.Helmet, Constants.EquipmentParts.Weapon, Constants.EquipmentParts.SubWeapon };

        for (int i = 0; i < checkParts.Length; i++)
        {
            Constants.EquipmentParts checkPart = checkParts[i];
            if (equipmentItems.ContainsKey(checkParts[i]))
            {
                _heroEquipedItems.Add(equipmentItems[checkPart]._ItemCode);
            }
        }

        if (_heroEquipedItems.Count != checkParts.Length)
        {
        }
    }

    public void SetEquipedCostumes()
    {
    }

    public void SetVisibleCostumes()
    {
    }

    public void SetChannel(int channel)
    {
        _Channel = channel;
    }

    /// <summary>
    /// Reuses the stored endpoint; if none was ever stored, Connect returns false.
    /// </summary>
    private void RetryConnect()
    {
        Connect(_Ip, _Port);
    }
    #endregion //data_members

    #region events
    /// <summary>
    /// The wait flag is cleared for every result. On Ok the hero registers only if it has a
    /// positive sequence and a name; otherwise nothing further is sent. Any other error schedules a
    /// retry after ReConnectWaitTime.
    /// </summary>
    private void OnJoinServerComplete(ErrorInfo info, ByteArray replyFromServer)
    {
        _isConnectWait = false;

        ErrorType errorInfo = info.errorType;
        switch(errorInfo) //접속 실패.
        {
            case ErrorType.ErrorType_Ok:
                {
                    int charSeq = CharacterManager.Instance._Hero._Info._Sequence;
                    string charName = CharacterManager.Instance._Hero._Info._Name;

                    if (charSeq > 0 && !string.IsNullOrEmpty(charName))
                    {
                        RequestRegisterInfo(charSeq, charName);
                    }
                }
                break;
            default:
                _isFailedConnect = true;
                _reconnectWaitTime = ReConnectWaitTime;
                break;
        }

    }

    /// <summary>
    /// Handles at most one queued invitation per call, party before PVP, newest first. A cancelled
    /// entry gets a notice instead of the request popup. The Show methods set
    /// _requestPopupTrimLock, so the next entry waits until that popup is answered.
    /// </summary>
    public void TrimWaitPopup()
    {
        if (0 < _waitRequestPartys.Count)
        {
            RequestPartyInfo info = _waitRequestPartys[_waitRequestPartys.Count - 1];
            if (info._isCancel)
            {
                UISystemPopUp.Show(new SystemPopupInfo(920802006, null, UISystemPopUp.ButtonTextCode.OK));
            }
            else
            {
                ShowRequestPartyPopup(info._hostID, info._name, info._characterSeq, info._areaCode, info._stageCode, info._isHardMode, info._ip, info._port, info._uid);
            }
            _waitRequestPartys.Remove(info);

        }
        else if(0 < _waitRequestPVPs.Count)
        {
            RequestPVPInfo info = _waitRequestPVPs[_waitRequestPVPs.Count - 1];
            if (info._isCancel)
            {
                UISystemPopUp.Show(new SystemPopupInfo(920802006, null, UISystemPopUp.ButtonTextCode.OK));
            }
            else
            {
                ShowRequestPVPPopup(info._name, info._level, info._paragonLevel, info._classCode, info._hs, info._characterSeq, info._ip, info._port, info._uid);
            }
            _waitRequestPVPs.Remove(info);
        }
    }



    /// <summary>
    /// Declines every queued invitation and empties both queues; the accept actions call it so
    /// other pending inviters get an answer. Party denials go by host ID, PVP denials by inviter
    /// name.
    /// </summary>
    public void RequestAllDeny()
    {
        string heroName = CharacterManager.Instance._Hero._Info._Name;
        for (int i = 0; i < _waitRequestPartys.Count; i++)
        {
            RequestDenyParty(_waitRequestPartys[i]._hostID, heroName);
        }
        _waitRequestPartys.Clear();

        for(int i = 0; i < _waitRequestPVPs.Count; i++)
        {
            RequestDenyPVP(_waitRequestPVPs[i]._name, heroName);
        }
        _waitRequestPVPs.Clear();
    }

    /// <summary>
    /// Sets the lock, then shows an accept/deny popup. Accept declines the rest, releases the lock,
    /// loads common assets, reopens stage preparation in Multi mode (closing an existing one), and
    /// connects PartyNetManager to the inviter's ip and port; the loading indicator hides when that
    /// connect reports back, whatever its result.
    /// </summary>
    void ShowRequestPartyPopup(HostID hostID, string name, int characterSeq, int areaCode, int stageCode, bool isHardMode, string ip, int port, int uid)
    {
        _requestPopupTrimLock = true;

        
        System.Action yesAction = () => {
            RequestAllDeny();
            _requestPopupTrimLock = false;

            UILoadingIndicator.Show(0);
            OBTARIX.Assets.Instance.PrepareCommonStageAssets();
            OBTARIX.Assets.Instance.PrepareCommonActorAssets();
            OBTARIX.Assets.Instance.PreparePetAssets();
            OBTARIX.Assets.Instance.PreparePetSkillAssets();

            OBTARIX.Assets.Instance.LoadCommonAssets(()=> {
                if (UIControlManager.Instance.RemoveBackStepUI(UIStagePrepare.GetDefaultName()))
                {
                    UIControlManager.Instance.CloseUIContainer(UIStagePrepare.GetDefaultName());
                }
                UIStagePrepare.Create(UIStagePrepare.StageType.Multi, areaCode, stageCode, isHardMode, 0, 0, 0, new Constants.LobbyCharacterInfo());

                PartyNetManager.Instance.Connect(ip, (ushort)port, (bool a) => {
                    UILoadingIndicator.Hide();
                });
            });
        };

        // Deny releases the lock, tells the inviter through the server, and closes a system popup
        // that is still open.
        System.Action noAction = () => {
            _requestPopupTrimLock = false;
            RequestDenyParty(hostID, CharacterManager.Instance._Hero._Info._Name);

            if (UIControlManager.Instance.IsExistUIContainer(UISystemPopUp.GetDefaultName()))
            {
                UIControlManager.Instance.GetUIContainerBase(UISystemPopUp.GetDefaultName()).Close();
            }
        };

        string title = LocalizationUtil.GetMent(920202701);
        string content = LocalizationUtil.GetMent(920202702);
        string stageName = LocalizationUtil.FindName(stageCode);
        // The colour tags highlight the stage name and, below, the inviter name, then switch back
        // to white.
        stageName = "[#fedd69]" + stageName + "[#ffffff]";
        int requestStamina = EventManager.Instance.GetcalculatedStamina(stageCode);
        // _uniqueCode holds the inviter name's hash so NotifyCancelParty can tell whether the open
        // popup belongs to that inviter.
        UISystemPopUp.Show(new SystemPopupInfo(title, content, yesAction, noAction, UISystemPopUp.ButtonTextCode.Accept, UISystemPopUp.ButtonTextCode.Deny, null, new string[] { "[#fedd69]" + name + "[#ffffff]", stageName, requestStamina.ToString() }, characterSeq, 0, null)
        { _uniqueCode = name.GetHashCode() });
    }

    /// <summary>
    /// An empty name shows nothing. A popup with a fixed code is removed first and the lock is set.
    /// Accept declines the rest, releases the lock and asks for the PVP URL, then hands off to
    /// FriendPVPReceiver whatever the URL result; deny sends DenyPVP; closing sends FailedPVP with
    /// a fixed message code. Each path releases the lock.
    /// </summary>
    void ShowRequestPVPPopup(string name, int level, int paragonLevel, int classCode, int hs, int characterSeq, string ip, ushort port, int uid)
    {
        if (string.IsNullOrEmpty(name))
            return;

        UISystemPopUp.RemovePopup(920869004);
        _requestPopupTrimLock = true;
        System.Action yesAction = () => 
        {
            RequestAllDeny();
            _requestPopupTrimLock = false;
            ProtocolManager.Instance.channelUrlProtocol.RequestPvpUrl((bool isSuccessURLReceive) => 
            {
                PVPSystem.FriendPVPReceiver.OnPVPInvited(name, characterSeq);   
            });
        };
        System.Action noAction = () =>
        {
            _requestPopupTrimLock = false;
            RequestDenyPVP(name, CharacterManager.Instance._Hero._Info._Name);
        };
        System.Action closeAction = () =>
        {
            _requestPopupTrimLock = false;
            RequestFailedPVP(name, CharacterManager.Instance._Hero._Info._Name, 920869003);
        };
        OtherPlayerRequestPopupInfo popupInfo = new OtherPlayerRequestPopupInfo(LocalizationUtil.GetSubTitle(920869001), LocalizationUtil.GetMent(920869001), yesAction, noAction, UISystemPopUp.ButtonTextCode.Accept, UISystemPopUp.ButtonTextCode.Deny, null, new string[] { "[#fedd69]" + name + "[#ffffff]" }, characterSeq, 0, closeAction);
        popupInfo.SetInfo(name, classCode, new int[] {level, paragonLevel}, hs);
        UIOtherPlayerRequestPopup.Show(popupInfo);
    }

    /// <summary>
    /// The reply is NotifyRegisterInfo, which records this client's HostID and may join a channel.
    /// </summary>
    public void RequestRegisterInfo(int charSeq, string charName)
    {
        if (!_IsConnected)
        {
            return;
        }
        _C2SProxy.RequestRegisterInfo(HostID.HostID_Server, _rmiReliable, charSeq, charName);
    }

    public void RequestUnRegisterInfo(int userSeq)
    {
        if (!_IsConnected)
        {
            return;
        }
    }

    /// <summary>
    /// The recipient's HostID comes from names cached in _hostIDInfos and is HostID_None when
    /// unknown; the name is sent as well, and a successful NotifySecretResult caches the HostID the
    /// server returns.
    /// </summary>
    public void RequestSecret(string toName, string fromName, string msg)
    {
        if(!_IsConnected)
        {
            return;
        }
        HostID toHostID = FindHostIDByCharacterName(toName);
        _C2SProxy.RequestSecret(HostID.HostID_Server, _rmiReliable, toHostID, toName, fromName, msg);
    }

    /// <summary>
    /// Linear scan of the cache; returns the first entry whose name matches, or HostID_None.
    /// FindHostID does the same search.
    /// </summary>
    public HostID FindHostIDByCharacterName(string characterName)
    {
        foreach(var info in _hostIDInfos.Values)
        {
            if(info._CharacterName == characterName)
            {
                return info._HostID;
            }
        }
        return HostID.HostID_None;
    }

    /// <summary>
    /// The server picks the channel; the answer arrives in NotifyJoinChannel.
    /// </summary>
    public void RequestJoinChannel()
    {
        if (!_IsConnected)
        {
            return;
        }
        _C2SProxy.RequestJoinChannel(HostID.HostID_Server, _rmiReliable);
    }

    /// <summary>
    /// Only when connected is the leave sent and local channel state reset: channel, group ID, the
    /// hero item lists and the peer cache.
    /// </summary>
    public void RequestLeaveChannel()
    {
        if (!_IsConnected)
        {
            return;
        }
        _C2SProxy.RequestLeaveChannel(HostID.HostID_Server, _rmiReliable);

        _Channel = 0;
        _channelGroupID = 0;

        _heroEquipedCostumes.Clear();
        _heroEquipedItems.Clear();
        _heroVisibleCostumes.Clear();
        _hostIDInfos.Clear();
    }

    /// <summary>
    /// The answer arrives in NotifyChangeChannel, which applies the new channel only on success.
    /// </summary>
    public void RequestChangeChannel(int channel)
    {
        if (!_IsConnected)
        {
            return;
        }
        _C2SProxy.RequestChangeChannel(HostID.HostID_Server, _rmiReliable, channel); 
    }

    /// <summary>
    /// Relayed through the server to the target host together with the ip and port that the
    /// invitee's accept action connects PartyNetManager to.
    /// </summary>
    public void RequestParty(HostID targetHostID, string senderName, int characterSeq, int areaCode, int stageCode, bool isHardMode, string ip, int port, int uid)
    {
        if (!_IsConnected)
        {
            return;
        }
        _C2SProxy.RequestParty(HostID.HostID_Server, _rmiReliable, targetHostID, senderName, characterSeq, areaCode, stageCode, isHardMode, ip, port, uid);
    }

    /// <summary>
    /// Relayed through the server; the target sees it in NotifyDenyParty.
    /// </summary>
    public void RequestDenyParty(HostID targetHostID, string senderName)
    {
        if (!_IsConnected)
        {
            return;
        }

        _C2SProxy.RequestDenyParty(HostID.HostID_Server, _rmiReliable, targetHostID, senderName);
    }

    /// <summary>
    /// Relayed through the server; the target handles it in NotifyCancelParty, matching by
    /// senderName.
    /// </summary>
    public void RequestCancelParty(HostID targetHostID, string senderName)
    {
        if (!_IsConnected)
        {
            return;
        }

        _C2SProxy.RequestCancelParty(HostID.HostID_Server, _rmiReliable, targetHostID, senderName);
    }

    /// <summary>
    /// type is the message code the target's NotifyFailedParty shows in its popup.
    /// </summary>
    public void RequestFailedParty(HostID targetHostID, string senderName, int type)
    {
        if (!_IsConnected)
        {
            return;
        }

        _C2SProxy.RequestFailedParty(HostID.HostID_Server, _rmiReliable, targetHostID, senderName, type);
    }

    /// <summary>
    /// Sent peer-to-peer to the whole group with the loopback context, so this client's own chat
    /// also shows the line.
    /// </summary>
    public void RequestChannelChat(string name, string msg)
    {
        if (!_IsConnected)
        {
            return;
        }
        _C2CProxy.ChannelChat(_channelGroupID, _rmiReliableLoopBack, name, msg);
    }

    /// <summary>
    /// Broadcasts a full snapshot of the local hero to the group. The item list is rebuilt if it
    /// does not hold four codes, and nothing is sent if it still does not or the hero or its actor
    /// is missing. Four codes means every part including Weapon is present, so the weapon lookup
    /// has an item. Levels[0] and Levels[1] fill the level and paragon-level slots that
    /// NotifyHeroInfo reads.
    /// </summary>
    private void RequestHeroInfo()
    {
        if (!_IsConnected)
        {
            return;
        }

        if (_heroEquipedItems == null || _heroEquipedItems.Count != 4)
        {
            SetEquipedItems();
        }

        if (CharacterManager.Instance._Hero == null || CharacterManager.Instance._Hero._ActorRoot == null || CharacterManager.Instance._Hero._ActorRoot.transform == null || _heroEquipedItems == null || _heroEquipedItems.Count != 4)
        {
            return;
        }
        int userSeq = GameInfo.Instance._userInfo._Sequence;
        int charSeq = CharacterManager.Instance._HeroSeq;
        int classCode = CharacterManager.Instance._Hero._Info._CharacterClassCode;
        string charName = CharacterManager.Instance._Hero._Info._Name;
        Vector3 position = CharacterManager.Instance._Hero._ActorRoot.transform.position;
        Vector3 direction = CharacterManager.Instance._Hero._ActorRoot.transform.forward;
        int vipLevel = VipBenefitInfo.Instance._VipLevel;
        int weaponForgeLevel = ItemManager.Instance.GetCharacterEquipItem(charSeq, Constants.EquipmentParts.Weapon)._EnchantLevel;
        _C2CProxy.HeroInfo(_channelGroupID, this._rmiReliable,
            userSeq, charSeq,
            CharacterManager.Instance._Hero._Info._Levels[0]._Value, CharacterManager.Instance._Hero._Info._Levels[1]._Value, classCode, charName,
            position, direction,
            _heroEquipedItems, vipLevel, weaponForgeLevel);


    }

    /// <summary>
    /// Receivers resolve the sender through their _hostIDInfos, so peers that have not yet received
    /// this client's HeroInfo drop these updates.
    /// </summary>
    public void RequestHeroChangeState(Vector3 position, Vector3 direction, Constants.ObjectState state)
    {
        if (!_IsConnected)
        {
            return;
        }

        _C2CProxy.HeroChangeState(_channelGroupID, _rmiReliable, position, direction, (int)state);
    }

	/// <summary>
	/// The local list is refreshed for later HeroInfo snapshots, while peers receive only the
	/// changed code.
	/// </summary>
	public void RequestHeroChangeEquipedItem(int itemCode)
	{
        if (!_IsConnected)
        {
            return;
        }
        SetEquipedItems();
		_C2CProxy.HeroChangeEquipedItem(_channelGroupID, _rmiReliable, itemCode);
	}

    /// <summary>
    /// Both costume lists are refreshed and sent together.
    /// </summary>
    public void RequestHeroChangeEquipedCostume()
    {
        if (!_IsConnected)
        {
            return;
        }
        SetEquipedCostumes();
        SetVisibleCostumes();
        _C2CProxy.HeroChangeEquipedCostume(_channelGroupID, _rmiReliable, _heroEquipedCostumes, _heroVisibleCostumes);
    }

    /// <summary>
    /// Only the visible list is refreshed and sent.
    /// </summary>
    public void RequestHeroChangeVisibleCostume()
    {
        if (!_IsConnected)
        {
            return;
        }
        SetVisibleCostumes();
        _C2CProxy.HeroChangeVisibleCostume(_channelGroupID, _rmiReliable, _heroVisibleCostumes);
    }

    /// <summary>
    /// Group-wide; peers apply it through NotifyHeroChangeName.
    /// </summary>
    public void RequestHeroChangeName(string name)
    {
        if (!_IsConnected)
        {
            return;
        }

        _C2CProxy.HeroChangeName(_channelGroupID, _rmiReliable, name);
    }

    /// <summary>
    /// Group-wide; peers apply the guild name and emblem through NotifyHeroChangeGuild.
    /// </summary>
    public void RequestHeroChangeGuild(string name, int emblemCode)
    {
        if (!_IsConnected)
        {
            return;
        }

        _C2CProxy.HeroChangeGuild(_channelGroupID, _rmiReliable, name, emblemCode);
    }

    /// <summary>
    /// The two levels arrive at peers as an array of normal then paragon level.
    /// </summary>
    public void RequestHeroLevelUp(int _levelNormal, int _levelParagon)
    {
        if (!_IsConnected)
        {
            return;
        }

        _C2CProxy.HeroLevelUp(_channelGroupID, _rmiReliable, _levelNormal, _levelParagon);
    }

    /// <summary>
    /// Group-wide; carries no data beyond the sender.
    /// </summary>
    public void RequestHeroDash()
    {
        if (!_IsConnected)
        {
            return;
        }
        _C2CProxy.HeroDash(_channelGroupID, _rmiReliable);
    }

    // PVP
    public void RequestPVP(string targetName, string senderName, int senderLevel, int senderParagonLevel, int senderClassCode, int senderHS, int senderCharSeq, string ip, ushort port, int uid)
    {
        // Unlike the other PVP calls this goes straight to the target peer's HostID, not the
        // group. A target not found in _hostIDInfos yields HostID_None, the lookup fails, and
        // nothing is sent.
        if (!_IsConnected)
        {
            return;
        }
        HostID targetHostID = FindHostID(targetName);
        HostInfo hostInfo;
        if (!_hostIDInfos.TryGetValue(targetHostID, out hostInfo) || hostInfo == null)
        {
            return;
        }

        _C2CProxy.RequestPVP(targetHostID, _rmiReliable, targetName, senderName, senderLevel, senderParagonLevel, senderClassCode, senderHS, senderCharSeq, ip, port, uid);
    }

    /// <summary>
    /// Sent to the whole group with the target name; each receiver acts only if targetName equals
    /// its own hero's name. Empty names or no group stop it.
    /// </summary>
    public void RequestCancelPVP(string targetName, string senderName)
    {
        if (!_IsConnected)
        {
            return;
        }

        if (string.IsNullOrEmpty(targetName))
        {
            return;
        }

        if (string.IsNullOrEmpty(senderName))
        {
            return;
        }

        if (_channelGroupID == 0)
        {
            return;
        }

        _C2CProxy.CancelPVP(_channelGroupID, _rmiReliable, targetName, senderName);
    }

    /// <summary>
    /// Broadcast to the group; NotifyDenyPVP acts only on the client whose hero is targetName,
    /// which in the deny paths here is the inviter.
    /// </summary>
    public void RequestDenyPVP(string targetName, string senderName)
    {
        if (!_IsConnected)
        {
            return;
        }

        _C2CProxy.DenyPVP(_channelGroupID, _rmiReliable, targetName, senderName);
    }

    /// <summary>
    /// Broadcast like DenyPVP; type is the message code the target's NotifyFailedPVP shows.
    /// </summary>
    public void RequestFailedPVP(string targetName, string senderName, int type)
    {
        if (!_IsConnected)
        {
            return;
        }

        _C2CProxy.FailedPVP(_channelGroupID, _rmiReliable, targetName, senderName, type);
    }
    #endregion //events

    /// <summary>
    /// One cached peer; UpdateHostInfo edits its fields in place.
    /// </summary>
    private class HostInfo
    {
        public HostID _HostID;
        public string _CharacterName;
        public int _CharacterSeq;

        public HostInfo()
        {
        }

        public HostInfo(HostID hostID, int characterSeq, string characterName)
        {
            this._HostID = hostID;
            this._CharacterName = characterName;
            this._CharacterSeq = characterSeq;
        }
    };

    /// <summary>
    /// A party invitation held until TrimWaitPopup can show it; _isCancel is set by Cancel when the
    /// inviter withdraws, turning the popup into a notice.
    /// </summary>
    private class RequestPartyInfo
    {
        public HostID _hostID;
        public string _name;
        public int _characterSeq;
        public int _areaCode;
        public int _stageCode;
        public bool _isHardMode;
        public string _ip;
        public int _port;
        public int _uid;
        public bool _isCancel;

        public RequestPartyInfo(HostID hostID, string name, int characterSeq, int areaCode, int stageCode, bool isHardMode, string ip, int port, int uid)
        {
            this._hostID = hostID;
            this._name = name;
            this._characterSeq = characterSeq;
            this._areaCode = areaCode;
            this._stageCode = stageCode;
            this._isHardMode = isHardMode;
            this._ip = ip;
            this._port = port;
            this._uid = uid;
            _isCancel = false;
        }

        public void Cancel()
        {
            this._isCancel = true;
        }
    }

    /// <summary>
    /// A PVP invitation held for TrimWaitPopup; Cancel marks it withdrawn in the same way.
    /// </summary>
    private class RequestPVPInfo
    {
        public string _name;
        public int _level;
        public int _paragonLevel;
        public int _classCode;
        public int _hs;
        public int _characterSeq;
        public string _ip;
        public ushort _port;
        public int _uid;
        public bool _isCancel = false;

        public RequestPVPInfo(string name, int level, int paragonLevel, int classCode, int hs, int characterSeq, string ip, ushort port, int uid)
        {
            this._name = name;
            this._level = level;
            this._paragonLevel = paragonLevel;
            this._classCode = classCode;
            this._hs = hs;
            this._characterSeq = characterSeq;
            this._ip = ip;
            this._port = port;
            this._uid = uid;
            this._isCancel = false;
        }

        public void Cancel()
        {
            this._isCancel = true;
        }
    }

    #region events_Impl
    /// <summary>
    /// Records this client's HostID and joins a channel only when not already joined and the scene
    /// is MyVillage. Clearing _isDisconnectCatch ends the current reconnect cycle, so a later loss
    /// starts a new retry in Update. Every handler returns true, including those that ignore the
    /// message.
    /// </summary>
    bool NotifyRegisterInfo(HostID hostID, RmiContext rmi, HostID registerHostID, string serverVersion)
    {
        _myHostID = registerHostID;
        if (!_IsJoinedChannel)
        {
            SceneType sceneType = SceneManager.Instance._CurrentSceneType;
            if (sceneType == SceneType.MyVillage)
            {
                RequestJoinChannel();
            }
        }
        _isDisconnectCatch = false;

        return true;
    }

    /// <summary>
    /// error 1 stores the channel and group, posts a notice and broadcasts hero info; 0 reports an
    /// invalid channel; -1 posts the full-square notice; -2 resends registration as after a
    /// connect. Other codes are ignored. Unlike NotifyJoinChannel, the peer cache is kept.
    /// </summary>
    bool NotifyChangeChannel(HostID hostID, RmiContext rmi, int channel, HostID groupdID, int error)
    {
        switch (error)
        {
            case 1:
                SetChannel(channel);
                _channelGroupID = groupdID;
                ChatUtil.InsertNoticeSquare();
                RequestHeroInfo();
                break;
            case 0:
                ChatUtil.InsertInvalidChannel(channel.ToString());
                break;
            case -1:
                ChatUtil.InsertMaxSquare();
                break;
            case -2:
                int charSeq = CharacterManager.Instance._Hero._Info._Sequence;
                string charName = CharacterManager.Instance._Hero._Info._Name;

                if (charSeq > 0 && !string.IsNullOrEmpty(charName))
                {
                    RequestRegisterInfo(charSeq, charName);
                }
                break;
        }
        return true;
    }

    /// <summary>
    /// error 1 caches the recipient's HostID with sequence 0, which UpdateHostInfo treats as
    /// keep-existing; 0 reports the recipient offline.
    /// </summary>
    bool NotifySecretResult(HostID hostID, RmiContext rmi, HostID toHostID, string toName, int error)
    {
        string errorComment = string.Empty;
        switch (error)
        {
            case 1:
                UpdateHostInfo(toHostID, 0, toName);
                break;
            case 0:
                ChatUtil.InsertOfflineUser(toName);
                break;
        }
        return true;
    }

    /// <summary>
    /// The sender is cached first so a reply by name can find its HostID.
    /// </summary>
    bool NotifySecretMessage(HostID hostID, RmiContext rmi, HostID fromHostID, string fromName, string msg)
    {
        UpdateHostInfo(fromHostID, 0, fromName);
        ChatManager.Instance.ReceivedSecret(fromName, msg);
        return true;
    }

    /// <summary>
    /// On 1 the puppets and the peer cache are cleared before hero info is broadcast, so the new
    /// group is rebuilt from HeroInfo replies. -1 shows a warning, -2 re-registers, other codes are
    /// ignored.
    /// </summary>
    bool NotifyJoinChannel(HostID hostID, RmiContext rmi, int channel, HostID groupID, int error)
    {
        switch (error)
        {
            case 1:
                SetChannel(channel);
                _channelGroupID = groupID;

                ChannelActManager.Instance.Clear();
                _hostIDInfos.Clear();
                ChatManager.Instance.ReceivedJoinChannel(channel);


                RequestHeroInfo();
                break;
            case -1:
                UISystemFadeOutPopUp.Warning(920263206);//"채널(스퀘어)에 접속 할 수 없습니다.\n다른 채널(스퀘어)로 시도 해 주세요"
                break;
            case -2:
                //Talk : 관리자와 데이터가 일치하지 않습니다.
                int charSeq = CharacterManager.Instance._Hero._Info._Sequence;
                string charName = CharacterManager.Instance._Hero._Info._Name;

                if (charSeq > 0 && !string.IsNullOrEmpty(charName))
                {
                    RequestRegisterInfo(charSeq, charName);
                }
                break;
            default:
                //Talk : 알 수 없는 오류입니다.
                break;
        }
        return true;
    }

    /// <summary>
    /// Checks run in order: party disabled, scene not MyVillage or Square, or stage not unlocked
    /// each send a failure with a message code. If popups are blocked the invitation is queued with
    /// a notice. Only then does a fishing hero cause a failure, so queued invitations skip that
    /// check.
    /// </summary>
    bool NotifyParty(HostID hostID, RmiContext rmi, HostID senderHostID, string senderName, int characterSeq, int areaCode, int stageCode, bool isHardMode, string ip, int port, int uid)
    {
        if(GameInfo.Instance._userInfo._PartyEnable == 0)
        {
            RequestFailedParty(senderHostID, CharacterManager.Instance._Hero._Info._Name, 920802003);
            return true;
        }

        SceneType sceneType = SceneManager.Instance._CurrentSceneType;
        if(sceneType != SceneType.MyVillage && sceneType != SceneType.Square)
        {
            RequestFailedParty(senderHostID, CharacterManager.Instance._Hero._Info._Name, 920802003);
            return true;
        }

        if (!StageManager.Instance.IsExistUnlockStage(stageCode))
        {
                // 상대방이 스테이지에 입장할 수 없으므로\n파티 요청을 취소 합니다.	
            RequestFailedParty(senderHostID, CharacterManager.Instance._Hero._Info._Name, 920802009);
            return true;
        }

        if (!_isTrimPopupEnable)
        {
            // 초대의뢰 알림이 도착하였습니다.\n편리한 시간에 초대의뢰를 확인해 주십시오.
            UISystemFadeOutPopUp.Confirm(920802012);
            _waitRequestPartys.Add(new RequestPartyInfo(senderHostID, senderName, characterSeq, areaCode, stageCode, isHardMode, ip, port, uid));
            return true;
        }

        if (CharacterManager.Instance._Hero._ActorRoot._CurrentStateKey == Constants.ObjectState.ActorFish)
        {
            RequestFailedParty(senderHostID, CharacterManager.Instance._Hero._Info._Name, 920802003);
            return true;
        }

        ShowRequestPartyPopup(senderHostID, senderName, characterSeq, areaCode, stageCode, isHardMode, ip, port, uid);

        return true;
    }

    /// <summary>
    /// Ignored outside MyVillage and Square; otherwise forwarded to an open stage-preparation UI.
    /// </summary>
    bool NotifyDenyParty(HostID hostID, RmiContext rmi, string senderName)
    {

        SceneType sceneType = SceneManager.Instance._CurrentSceneType;
        if (sceneType != SceneType.MyVillage && sceneType != SceneType.Square)
        {
            return true;
        }

        string key = UIStagePrepare.GetDefaultName();

        if (UIControlManager.Instance.IsExistUIContainer(key))
        {
            UIStagePrepare uiStagePrepare = UIControlManager.Instance.GetUIContainerBase(key) as UIStagePrepare;
            uiStagePrepare.NotifyDenyParty(senderName);
        }

        return true;
    }

    /// <summary>
    /// If a system popup is open and its _uniqueCode equals the sender name's hash, its OK action
    /// is replaced so pressing it shows the cancel notice, whose OK releases the lock. With no
    /// popup open, the first queued invitation from that sender is marked cancelled; a popup from
    /// someone else leaves the queue untouched.
    /// </summary>
    bool NotifyCancelParty(HostID hostID, RmiContext rmi, string senderName)
    {
        SceneType sceneType = SceneManager.Instance._CurrentSceneType;
        if (sceneType != SceneType.MyVillage && sceneType != SceneType.Square)
        {
            return true;
        }

        if (UIControlManager.Instance.IsExistUIContainer(UISystemPopUp.GetDefaultName()))
        {
            UISystemPopUp uiSystemPopUp = UIControlManager.Instance.GetUIContainerBase(UISystemPopUp.GetDefaultName()) as UISystemPopUp;

            if(uiSystemPopUp._SystemPopupInfo._uniqueCode == senderName.GetHashCode())
            {
                uiSystemPopUp._SystemPopupInfo._okEnvent = () =>
                {
                    UISystemPopUp.Show(new SystemPopupInfo(920802006, () =>
                    {
                        _requestPopupTrimLock = false;
                    }, UISystemPopUp.ButtonTextCode.OK));
                };
            }
        }
        else
        {
            for(int i = 0; i < _waitRequestPartys.Count; i++)
            {
                if(_waitRequestPartys[i]._name.Equals(senderName))
                {
                    _waitRequestPartys[i].Cancel();
                    return true;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Forwards the guild name and master name to ChatManager.
    /// </summary>
    bool NotifyCreateGuild(HostID hostID, RmiContext rmi, string guildName, string masterName)
    {
        ChatManager.Instance.ReceivedCreateGuild(guildName, masterName);
        return true;
    }
    /// <summary>
    /// Forwards the raid state unchanged to BossRaidManager.
    /// </summary>
    bool NotifyBossRaidStatus(HostID hostID, RmiContext rmi, int raidSeq, int raidCode, string status, string finisher, int attackPacketTime)
    {
        BossRaidManager.Instance.ReceiveState(raidSeq, raidCode, status, finisher, attackPacketTime);
        return true;
    }

    /// <summary>
    /// Releases the PartyNetManager singleton, informs an open stage-preparation UI, then shows
    /// type as the popup message; its OK releases the lock.
    /// </summary>
    bool NotifyFailedParty(HostID hostID, RmiContext rmi, string senderName, int type)
    {
        PartyNetManager.ReleaseInstance();


        string key = UIStagePrepare.GetDefaultName();

        if (UIControlManager.Instance.IsExistUIContainer(key))
        {
            UIStagePrepare uiStagePrepare = UIControlManager.Instance.GetUIContainerBase(key) as UIStagePrepare;
            uiStagePrepare.NotifyFailedParty(senderName);

        }

        UISystemPopUp.Show(new SystemPopupInfo(type, () =>
        {
            _requestPopupTrimLock = false;
        }, UISystemPopUp.ButtonTextCode.OK));

        return true;
    }

    /// <summary>
    /// Also receives this client's own chat through the loopback context.
    /// </summary>
    bool NotifyChannelChat(HostID hostID, RmiContext rmi, string name, string msg)
    {
        ChatManager.Instance.ReceivedSquare(name, msg);
        return true;
    }

    /// <summary>
    /// The own hero's snapshot is ignored, and outside MyVillage the message is dropped before the
    /// cache is touched. A puppet is created only for an unknown character, and only then is hero
    /// info sent back. Example: A joins and broadcasts; B lacks A, creates it and broadcasts; A
    /// lacks B, creates it and broadcasts; B already has A and stops.
    /// </summary>
    bool NotifyHeroInfo(HostID hostID, RmiContext rmi,
        int userSeq, int characterSeq, int level, int paragonLevel, int classCode, string name, 
        Vector3 position, Vector3 direction, 
        List<int> equipedItems, int vipLevel, int weaponForgeLevel)

    {
        if(CharacterManager.Instance._HeroSeq == characterSeq)
        {
            return true;
        }

        SceneType sceneType = SceneManager.Instance._CurrentSceneType;
        if (sceneType != SceneType.MyVillage)
        {
            return true;
        }

        if (!ChannelActManager.Instance.IsExistPuppet(characterSeq))
        {

            ChannelActManager.UserData userData = new ChannelActManager.UserData();
            userData.userSeq = userSeq;
            userData.characterSeq = characterSeq;
            userData.level = level;
            userData.paragonLevel = paragonLevel;
            userData.classCode = classCode;
            userData.name = name;
            userData.position = position;
            userData.direction = direction;
            userData.equipedItems = equipedItems;
            userData.vipLevel = vipLevel;
            userData.weaponeForgeLevel = weaponForgeLevel;
            ChannelActManager.Instance.CreateUser(userData);

            RequestHeroInfo();
        }
        // Runs even when the puppet already existed, keeping the HostID mapping current.
        UpdateHostInfo(hostID, characterSeq, name);
        return true;
    }

    /// <summary>
    /// Dropped when the sender is not cached, which is the case before its HeroInfo arrives.
    /// </summary>
    bool NotifyHeroChangeState(HostID hostID, RmiContext rmi, Vector3 position, Vector3 direction, int state)
    {
        if(_hostIDInfos.ContainsKey(hostID))
        {
            ChannelActManager.Instance.RecvState(_hostIDInfos[hostID]._CharacterSeq, position, direction, (Constants.ObjectState)state);
        }
        return true;
    }

    /// <summary>
    /// Uses the cached sequence to find the puppet.
    /// </summary>
    bool NotifyHeroChangeEquipedItem(HostID hostID, RmiContext rmi, int itemCode)
    {
        if(_hostIDInfos.ContainsKey(hostID))
        {
            ChannelActManager.Instance.RecvChangeEquipedItem(_hostIDInfos[hostID]._CharacterSeq, itemCode);
        }
        return true;
    }

    /// <summary>
    /// Both lists are passed on as received.
    /// </summary>
    bool NotifyHeroChangeEquipedCostume(HostID hostID, RmiContext rmi, List<int> equipedCostumes, List<int> visibleCostumes)
    {
        if (_hostIDInfos.ContainsKey(hostID))
        {
            ChannelActManager.Instance.RecvChangeEquipedCostume(_hostIDInfos[hostID]._CharacterSeq, equipedCostumes, visibleCostumes);
        }
        return true;
    }

    /// <summary>
    /// Dropped for uncached senders like the other hero changes.
    /// </summary>
    bool NotifyHeroChangeVisibleCostume(HostID hostID, RmiContext rmi, List<int> visibleCostumes)
    {
        if (_hostIDInfos.ContainsKey(hostID))
        {
            ChannelActManager.Instance.RecvChangeVisibleCostume(_hostIDInfos[hostID]._CharacterSeq, visibleCostumes);
        }
        return true;
    }

    /// <summary>
    /// Applies the new name to the puppet; the cache keeps the old name until UpdateHostInfo sees
    /// the new one.
    /// </summary>
    bool NotifyHeroChangeName(HostID hostID, RmiContext rmi, string name)
    {
        if(_hostIDInfos.ContainsKey(hostID))
        {
            ChannelActManager.Instance.RecvChangeName(_hostIDInfos[hostID]._CharacterSeq, name);
        }
        return true;
    }

    /// <summary>
    /// Dropped for uncached senders.
    /// </summary>
    bool NotifyHeroChangeGuild(HostID hostID, RmiContext rmi, string name, int emblemCode)
    {
        if(_hostIDInfos.ContainsKey(hostID))
        {
            ChannelActManager.Instance.RecvChangeGuild(_hostIDInfos[hostID]._CharacterSeq, name, emblemCode);
        }
        return true;
    }

    /// <summary>
    /// Packs the levels in the same normal-then-paragon order RequestHeroLevelUp sends them.
    /// </summary>
    bool NotifyHeroLevelUp(HostID hostID, RmiContext rmi, int _levelNormal, int _levelParagon)
    {
        if (_hostIDInfos.ContainsKey(hostID))
        {
            int[] levels = new int[2] { _levelNormal, _levelParagon };
            ChannelActManager.Instance.RecvLevelUp(_hostIDInfos[hostID]._CharacterSeq, levels);
        }
        return true;
    }

    /// <summary>
    /// Dropped for uncached senders.
    /// </summary>
    bool NotifyHeroDash(HostID hostID, RmiContext rmi)
    {
        if (_hostIDInfos.ContainsKey(hostID))
        {
            ChannelActManager.Instance.RecvHeroDash(_hostIDInfos[hostID]._CharacterSeq);
        }
        return true;
    }

    // PVP
    bool NotifyPVP(HostID hostID, RmiContext rmi, string targetName, string senderName, int senderLevel, int senderParagonLevel, int senderClassCode, int senderHS, int senderCharSeq, string ip, ushort port, int uid)
    {
        // With PVP disabled the failure is addressed to the sender's name, since NotifyFailedPVP
        // on the other side acts only when targetName is its own hero.
        if(GameInfo.Instance._userInfo._PvpEnable == 0)
        {
            RequestFailedPVP(senderName, targetName, 920869002);
            return true;
        }

        // Unlike party invitations, no scene or fishing checks apply before queueing or showing.
        if (!_isTrimPopupEnable)
        {
            UISystemFadeOutPopUp.Confirm(920869007);
            _waitRequestPVPs.Add(new RequestPVPInfo(senderName, senderLevel, senderParagonLevel, senderClassCode, senderHS, senderCharSeq, ip, port, uid));
            return true;
        }
        ShowRequestPVPPopup(senderName, senderLevel, senderParagonLevel, senderClassCode, senderHS, senderCharSeq, ip, port, uid);
        return true;
    }

    /// <summary>
    /// Ignored outside MyVillage and Square and when this hero is not the target. An open
    /// OtherPlayerRequestPopupInfo whose _name matches the sender is closed and replaced by a
    /// notice whose OK releases the lock; with no popup open, the first queued invitation from that
    /// sender is marked cancelled.
    /// </summary>
    bool NotifyCancelPVP(HostID hostID, RmiContext rmi, string targetName, string senderName)
    {
        SceneType sceneType = SceneManager.Instance._CurrentSceneType;
        if (sceneType != SceneType.MyVillage && sceneType != SceneType.Square)
        {
            return true;
        }
        if (string.Compare(targetName, CharacterManager.Instance._Hero._Info._Name) != 0)
        {
            return true;
        }

        if (UIControlManager.Instance.IsExistUIContainer(UISystemPopUp.GetDefaultName()))
        {
            UISystemPopUp uiSystemPopUp = UIControlManager.Instance.GetUIContainerBase(UISystemPopUp.GetDefaultName()) as UISystemPopUp;

            if(uiSystemPopUp._SystemPopupInfo is OtherPlayerRequestPopupInfo)
            {
                OtherPlayerRequestPopupInfo info = uiSystemPopUp._SystemPopupInfo as OtherPlayerRequestPopupInfo;

                if(info._name.Equals(senderName))
                {
                    uiSystemPopUp.Close();
                    UISystemPopUp.Show(new SystemPopupInfo(920802006, () =>
                    {
                        _requestPopupTrimLock = false;
                    }, UISystemPopUp.ButtonTextCode.OK));
                }
            }
        }
        else
        {
            for(int i = 0; i < _waitRequestPVPs.Count; i++)
            {
                if(_waitRequestPVPs[i]._name.Equals(senderName))
                {
                    _waitRequestPVPs[i].Cancel();
                    return true;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Only the targeted client reacts: it shows a notice and, if the PVP wait room is open, closes
    /// it and releases PVPNetManager at once.
    /// </summary>
    bool NotifyDenyPVP(HostID hostID, RmiContext rmi, string targetName, string senderName)
    {
        if (string.Compare(targetName, CharacterManager.Instance._Hero._Info._Name) != 0)
        {
            return true;
        }

        //Talk : 상대방이 대전 신청을 거절했습니다.
        UISystemPopUp.Show(new SystemPopupInfo(920869004, null, UISystemPopUp.ButtonTextCode.OK));
        string defaultName = UIModePvpWaitRoom.GetDefaultName();
        if (UIControlManager.Instance.IsExistUIContainer(defaultName))
        {
            UIControlManager.Instance.GetUIContainerBase(defaultName).Close();
            PVPNetManager.ReleaseInstance();
        }

        return true;
    }

    /// <summary>
    /// Same cleanup as NotifyDenyPVP, but deferred until the popup's OK is pressed, which also
    /// releases the lock.
    /// </summary>
    public bool NotifyFailedPVP(HostID hostID, RmiContext rmi, string targetName, string senderName, int type)
    {
        if (string.Compare(targetName, CharacterManager.Instance._Hero._Info._Name) != 0)
        {
            return true;
        }

        UISystemPopUp.Show(new SystemPopupInfo(type, () =>
        {
            string defaultName = UIModePvpWaitRoom.GetDefaultName();
            if (UIControlManager.Instance.IsExistUIContainer(defaultName))
            {
                UIControlManager.Instance.GetUIContainerBase(defaultName).Close();
                PVPNetManager.ReleaseInstance();
            }
            _requestPopupTrimLock = false;
        }, UISystemPopUp.ButtonTextCode.OK));
        
        return true;
    }

    /// <summary>
    /// HostID_None is ignored. For a known host the sequence is overwritten only when positive, so
    /// callers passing 0 keep a known one; the name always follows the latest value. Example: a
    /// secret from host 7 named X stores {7, 0, X}; a later HeroInfo with sequence 42 updates it to
    /// 42.
    /// </summary>
    void UpdateHostInfo(HostID hostID, int characterSeq, string characterName)
    {
        if(hostID == HostID.HostID_None)
        {
            return;
        }

        if(_hostIDInfos.ContainsKey(hostID))
        {
			if(characterSeq > 0)
			{
				_hostIDInfos[hostID]._CharacterSeq = characterSeq;
			}
            if(_hostIDInfos[hostID]._CharacterName != characterName)
            {
                _hostIDInfos[hostID]._CharacterName = characterName;
            }
        }
        else
        {
            HostInfo hostInfo = new HostInfo(hostID, characterSeq, characterName);
            _hostIDInfos.Add(hostInfo._HostID, hostInfo);
        }
    }
    
    void OnP2PMemberJoin(HostID hostID, HostID groupHostID, int memberCount, ByteArray customField)
    {
    }

    /// <summary>
    /// Acts only for this channel's group and a cached host: removes the puppet by its cached
    /// sequence, then forgets the mapping.
    /// </summary>
    void OnP2PMemberLeave(HostID hostID, HostID groupHostID, int memberCount)
    {
        if (groupHostID == _channelGroupID && _hostIDInfos.ContainsKey(hostID))
        {
            int charSeq = _hostIDInfos[hostID]._CharacterSeq;
            ChannelActManager.Instance.DestroyPuppet(charSeq);
            _hostIDInfos.Remove(hostID);
        }
    }

    // 에러가 발생했다.
    void OnError(ErrorInfo errorInfo)
    {
        // Connect failures are left to the retry in OnJoinServerComplete and not reported; any
        // other error is sent to the backend with the current endpoint.
        if (errorInfo.errorType == ErrorType.ErrorType_ConnectFailed || errorInfo.errorType == ErrorType.ErrorType_AlreadyConnectedHost)
            return;

        string comment = "OnError!! type : " + errorInfo.errorType.ToString() + "  comment : " + errorInfo.ToString();
        ProtocolManager.Instance.userProtocol.RequestSendProudError(Constants.Networks.ProudErrorCode.OnError, _Ip, _Port, comment);
    }

    // 경고가 발생했다.
    void OnWarning(ErrorInfo errorInfo)
    {
        // Besides connect failures, linger-time warnings are also left unreported.
        if (errorInfo.errorType == ErrorType.ErrorType_ConnectFailed || errorInfo.errorType == ErrorType.ErrorType_AlreadyConnectedHost)
            return;

        if (errorInfo.errorType == ErrorType.ErrorType_LingerTimeExceeded)
            return;

        string comment = "OnWaning!! type : " + errorInfo.errorType.ToString() + "  comment : " + errorInfo.ToString();
        ProtocolManager.Instance.userProtocol.RequestSendProudError(Constants.Networks.ProudErrorCode.OnWarning, _Ip, _Port, comment);
    }

    // 안내 메시지가 있다.
    void OnInformation(ErrorInfo errorInfo)
    {
        // Every information event is reported, with no filtering.
        string comment = "OnInformation!! type : " + errorInfo.errorType.ToString() + "  comment : " + errorInfo.ToString();
        ProtocolManager.Instance.userProtocol.RequestSendProudError(Constants.Networks.ProudErrorCode.OnInformation, _Ip, _Port, comment);
    }

    // 예외처리가 발생했다.
    void OnException(HostID remote, Exception e)
    {
        // The remote host and full exception text go into the report.
        string comment = "OnException!! remote : " + remote.ToString() + "  message : " + e.ToString();
        ProtocolManager.Instance.userProtocol.RequestSendProudError(Constants.Networks.ProudErrorCode.OnException, _Ip, _Port, comment);
    }

    // 내가 서버에 접속을 해제했다.
    void OnLeaveServer(ErrorInfo errorInfo)
    {
        string comment = "OnLeaveServer!! type : " + errorInfo.errorType.ToString() + "  comment : " + errorInfo.ToString();
    }
    #endregion //events_Impl

    /// <summary>
    /// Returns the first cached host whose character name matches, or HostID_None when none does;
    /// RequestPVP relies on that to skip unknown targets.
    /// </summary>
    public HostID FindHostID(string charName)
    {
        HostID hostID = HostID.HostID_None;

        foreach (var info in _hostIDInfos.Values)
        {
            if(info._CharacterName == charName)
            {
                return info._HostID;
            }
        }

        return hostID;
    }
    #endregion //auto_generated_Methods
}
