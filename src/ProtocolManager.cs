/*
 * Routes decoded server replies to the feature handler that owns them and turns failed replies
 * into popups for the player. ReceiveProcess reads the command number. Values above 999 are
 * grouped into the _protocols table, values from 100 to 999 are matched against a fixed list
 * (purchase, chat, party, match), and commands 1 and 9 are handled in this class. The chosen
 * handler gets Process on success or Error on failure, then ProcessAfterEvent with the request
 * sequence. Failures also pass through Error, which reports server-side fault codes back through
 * the user handler before showing a popup; many popups send the player to the intro scene when OK
 * is pressed.
 */
using Constants.Networks.Protocols;
using OBTARIX;
using SimpleJSON;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reached through the static Instance. Inside this class, the handler properties are assigned only
/// in Initialize. A component that Instance never initialized, such as a second copy placed in a
/// scene, keeps them null.
/// </summary>
public class ProtocolManager : MonoBehaviour
{
    /// <summary>
    /// Holds the GameObject that Instance creates when no component is found in the scene. It stays
    /// null when an existing component was found and used.
    /// </summary>
    private static GameObject _instanceObject;

    /// <summary>
    /// Cached singleton read by Instance. Release sets it back to null, so the next Instance access
    /// finds or builds a component and initializes it again.
    /// </summary>
    private static ProtocolManager _instance = null;

    private int _protocolReceivedProcess;

    /// <summary>
    /// Callback stored by RequestVersion and run once by VersionReceiveProcess. Only one is held at
    /// a time, so a second RequestVersion sent before the reply replaces the first callback, and
    /// the first one never runs.
    /// </summary>
    private System.Action _versionAfterEvent;

    /// <summary>
    /// Maps a command's group number to the handler that processes it. It is filled by Initialize.
    /// ReceiveProcess checks ContainsKey before ProtocolProcess indexes it, so a group with no
    /// entry becomes a wrong-protocol error instead of a KeyNotFoundException.
    /// </summary>
    private Dictionary<Code, ProtocolBase> _protocols;

    /// <summary>
    /// Besides user replies, Error uses this handler to send failure reports. It is set during
    /// Initialize, so it exists before any reply can be routed through Instance.
    /// </summary>
    public UserProtocol userProtocol
    {
        get;
        private set;
    }

    public CharacterProtocol characterProtocol
    {
        get;
        private set;
    }

    public ItemProtocol itemProtocol
    {
        get;
        private set;
    }

    public SkillProtocol skillProtocol
    {
        get;
        private set;
    }

    public BuffProtocol buffProtocol
    {
        get;
        private set;
    }

    public PetProtocol petProtocol
    {
        get;
        private set;
    }

    public StageProtocol stageProtocol
    {
        get;
        private set;
    }

    public PostProtocol postProtocol
    {
        get;
        private set;
    }

    public FriendProtocol friendProtocol
    {
        get;
        private set;
    }

    public AchievementProtocol achievementProtocol
    {
        get;
        private set;
    }

    public QuestProtocol questProtocol
    {
        get;
        protected set;
    }

    public RuneProtocol runeProtocol
    {
        get;
        protected set;
    }

    public ModeProtocol modeProtocol
    {
        get;
        protected set;
    }

    public CouponProtocol couponProtocol
    {
        get;
        protected set;
    }

    /// <summary>
    /// Not placed in _protocols. Its replies arrive only through the fixed list in ReceiveProcess
    /// (commands 201, 202, 211 to 213, 250, 251 and 290). ERROR_PURCHASE_COMPLETE also reads and
    /// clears its last product ID.
    /// </summary>
    public PurchaseProtocol purchaseProtocol
    {
        get;
        private set;
    }

    /// <summary>
    /// Registered under Code.Shop in _protocols, so shop replies are routed by the group computed
    /// from the command number.
    /// </summary>
    public ShopProtocol shopProtocol
    {
        get;
        private set;
    }

    /// <summary>
    /// Chosen by ReceiveProcess for commands 401, 403 and 411 through its nested command list, not
    /// through the group table.
    /// </summary>
    public PartyProtocol partyProtocol
    {
        get;
        private set;
    }

    /// <summary>
    /// Chosen by ReceiveProcess for commands 501, 503 and 511 through its nested command list.
    /// </summary>
    public PVPMatchProtocol pvpMatchProtocol
    {
        get;
        private set;
    }

    /// <summary>
    /// Chosen by ReceiveProcess for commands 112 and 113 in the 100 to 999 range.
    /// </summary>
    public WorldChatProtocol worldChatProtocol
    {
        get;
        private set;
    }

    public ExternalToolsProtocol externalToolsProtocol
    {
        get;
        private set;
    }

    public EventProtocol eventProtocol
    {
        get;
        private set;
    }

    public FishingProtocol fishingProtocol
    {
        get;
        protected set;
    }

    public CostumeProtocol costumeProtocol
    {
        get;
        protected set;
    }

    public CheatKeyProtocol cheatkeyProtocol
    {
        get;
        protected set;
    }

    public ChannelUrlProtocol channelUrlProtocol
    {
        get;
        protected set;
    }

    /// <summary>
    /// Lazy lookup. It prefers a ProtocolManager already in the loaded scenes. Otherwise it creates
    /// a new GameObject that survives scene loads. Either way, Initialize runs right after the
    /// instance is first cached, so every handler property is ready before Instance returns.
    /// </summary>
    public static ProtocolManager Instance
    {
        get
        {
            if (_instance == null)
            {
                // A component found in the scene is initialized here, but this path does not call
                // DontDestroyOnLoad on it. Only the object created in the else branch is kept
                // across scene loads by this code.
                _instance = (FindObjectOfType(typeof(ProtocolManager)) as ProtocolManager);
                if (_instance != null)
                {
                    _instance.Initialize();
                }
                else
                {
                    _instanceObject = new GameObject();
                    _instance = _instanceObject.AddComponent<ProtocolManager>();
                    // GetType().Name yields the class name, so the created object is named
                    // ProtocolManager in the hierarchy.
                    _instanceObject.name = _instance.GetType().Name;
                    // Keeps the created object alive across scene changes. The handler set and any
                    // pending version callback therefore survive the many intro-scene changes that
                    // the error popups trigger.
                    DontDestroyOnLoad(_instanceObject);
                    _instance.Initialize();
                }
                return _instance;
            }
            else
            {
                return _instance;
            }
        }
    }

    /// <summary>
    /// Resets this instance's state and builds a new handler table. Each call makes a new
    /// Dictionary, so calling it again does not hit the duplicate-key exception that Add throws. It
    /// does, however, replace every handler object and drop any pending version callback.
    /// </summary>
    private void Initialize()
    {
        _protocolReceivedProcess = 0;
        _versionAfterEvent = null;
        _protocols = new Dictionary<Code, ProtocolBase>();
        // Code.None gets a plain ProtocolBase, so replies whose group is 0 still reach a handler
        // instead of failing the ContainsKey check. Group 0 covers commands 1000 to 9999; for
        // example, 9999 times 0.0001 is 0.9999, which floors to 0.
        _protocols.Add(Code.None, new ProtocolBase());
        // Each handler is stored twice: in its property, used by callers that send requests, and
        // in _protocols under its group code, used to route replies. Both references point at the
        // same object, so state set while sending is visible when the reply is processed.
        UserProtocol userProtocol = new UserProtocol();
        this.userProtocol = userProtocol;
        _protocols.Add(Code.User, userProtocol);
        CharacterProtocol characterProtocol = new CharacterProtocol();
        this.characterProtocol = characterProtocol;
        _protocols.Add(Code.Character, characterProtocol);
        FriendProtocol friendProtocol = new FriendProtocol();
        this.friendProtocol = friendProtocol;
        _protocols.Add(Code.Friend, friendProtocol);
        ItemProtocol itemProtocol = new ItemProtocol();
        this.itemProtocol = itemProtocol;
        _protocols.Add(Code.Item, itemProtocol);
        SkillProtocol skillProtocol = new SkillProtocol();
        this.skillProtocol = skillProtocol;
        _protocols.Add(Code.Skill, skillProtocol);
        BuffProtocol buffProtocol = new BuffProtocol();
        this.buffProtocol = buffProtocol;
        _protocols.Add(Code.Buff, buffProtocol);
        PetProtocol petProtocol = new PetProtocol();
        this.petProtocol = petProtocol;
        _protocols.Add(Code.Pet, petProtocol);
        StageProtocol stageProtocol = new StageProtocol();
        this.stageProtocol = stageProtocol;
        _protocols.Add(Code.Stage, stageProtocol);
        PostProtocol postProtocol = new PostProtocol();
        this.postProtocol = postProtocol;
        _protocols.Add(Code.Post, postProtocol);
        AchievementProtocol achievementProtocol = new AchievementProtocol();
        this.achievementProtocol = achievementProtocol;
        _protocols.Add(Code.Achievement, achievementProtocol);
        QuestProtocol questProtocol = new QuestProtocol();
        this.questProtocol = questProtocol;
        _protocols.Add(Code.Quest, questProtocol);
        RuneProtocol runeProtocol = new RuneProtocol();
        this.runeProtocol = runeProtocol;
        _protocols.Add(Code.Rune, runeProtocol);
        ModeProtocol modeProtocol = new ModeProtocol();
        this.modeProtocol = modeProtocol;
        _protocols.Add(Code.Mode, modeProtocol);
        CouponProtocol couponProtocol = new CouponProtocol();
        this.couponProtocol = couponProtocol;
        _protocols.Add(Code.Coupon, couponProtocol);
        ExternalToolsProtocol externalToolsProtocol = new ExternalToolsProtocol();
        this.externalToolsProtocol = externalToolsProtocol;
        _protocols.Add(Code.ExternalTools, externalToolsProtocol);
        FishingProtocol fishingProtocol = new FishingProtocol();
        this.fishingProtocol = fishingProtocol;
        _protocols.Add(Code.Fishing, fishingProtocol);
        CostumeProtocol costumeProtocol = new CostumeProtocol();
        this.costumeProtocol = costumeProtocol;
        _protocols.Add(Code.Costume, costumeProtocol);
        CheatKeyProtocol cheatkeyProtocol = new CheatKeyProtocol();
        this.cheatkeyProtocol = cheatkeyProtocol;
        _protocols.Add(Code.CheatKey, cheatkeyProtocol);
        ChannelUrlProtocol channelUrlProtocol = new ChannelUrlProtocol();
        this.channelUrlProtocol = channelUrlProtocol;
        _protocols.Add(Code.ChannelUrl, channelUrlProtocol);
        // Uses the indexer rather than Add. If Code.Shop already had an entry, it would be
        // overwritten instead of throwing.
        _protocols[Code.Shop] = (this.shopProtocol = new ShopProtocol());
        // These five handlers are not put in _protocols. The first four are reached through the
        // command lists in ReceiveProcess's 100 to 999 branch.
        this.purchaseProtocol = new PurchaseProtocol();
        this.partyProtocol = new PartyProtocol();
        this.pvpMatchProtocol = new PVPMatchProtocol();
        this.worldChatProtocol = new WorldChatProtocol();
        this.eventProtocol = new EventProtocol();
    }

    /// <summary>
    /// Shows a popup whose retry button runs retryAction. With a null action, no popup appears and
    /// nothing else happens.
    /// </summary>
    public void Retry(System.Action retryAction)
    {
        if (retryAction != null)
        {
            SystemPopupInfo info = new SystemPopupInfo(920890001, retryAction, UISystemPopUp.ButtonTextCode.Retry);
            UISystemPopUp.Show(info, false);
        }
    }

    /// <summary>
    /// Dispatches one error code to its handler. Codes at or below zero are ignored, so a
    /// NetworkError carrying 0 does nothing. Server and data fault codes are first reported with
    /// RequestSendError and then shown. Client-side codes, such as timeouts, and player-state
    /// codes, such as missing tickets, are only shown. Any code without a case goes to
    /// NETWORK_ERROR, which shows the generic popup with that number.
    /// </summary>
    public void Error(NetworkError error)
    {
        if ((int)error.code > 0)
        {
            switch (error.code)
            {
                // The three client-detected transport failures are not reported to the server.
                // Each shows the generic popup with its fixed number and returns to intro on OK.
                case Constants.Networks.ErrorCode.NETWORK_FAILURE:
                    this.NETWORK_FAILURE();
                    break;
                case Constants.Networks.ErrorCode.TRANSFER_TIMED_OUT:
                    this.TRANSFER_TIMED_OUT();
                    break;
                case Constants.Networks.ErrorCode.RECV_WRONG_PROTOCOL:
                    this.RECV_WRONG_PROTOCOL();
                    break;
                case Constants.Networks.ErrorCode.ERROR_PROBLEM_SYSTEM:
                    // The report text is the description, or the literal "null" when the
                    // description is empty. It is followed by ", " and the data only when the data
                    // is non-empty. From ReceiveProcess the description is the command number and
                    // the data is the logged reply, so a failed command 20005 reports "20005, "
                    // plus the log. An empty description and empty data report just "null". The
                    // null callback means the report's own result is ignored.
                    ProtocolManager.Instance.userProtocol.RequestSendError((int)error.code, ((!string.IsNullOrEmpty(error.description)) ? error.description : "null") + ((!string.IsNullOrEmpty(error.data)) ? ", " : string.Empty) + ((!string.IsNullOrEmpty(error.data)) ? error.data : string.Empty), null);
                    this.ERROR_PROBLEM_SYSTEM();
                    break;
                case Constants.Networks.ErrorCode.ERROR_PROBLEM_DATA:
                    // Same report text as the system case. The report request is issued before the
                    // popup is shown, so it does not depend on which button the player presses.
                    ProtocolManager.Instance.userProtocol.RequestSendError((int)error.code, ((!string.IsNullOrEmpty(error.description)) ? error.description : "null") + ((!string.IsNullOrEmpty(error.data)) ? ", " : string.Empty) + ((!string.IsNullOrEmpty(error.data)) ? error.data : string.Empty), null);
                    this.ERROR_PROBLEM_DATA();
                    break;
                case Constants.Networks.ErrorCode.ERROR_PROBLEM_MEMORY:
                    ProtocolManager.Instance.userProtocol.RequestSendError((int)error.code, ((!string.IsNullOrEmpty(error.description)) ? error.description : "null") + ((!string.IsNullOrEmpty(error.data)) ? ", " : string.Empty) + ((!string.IsNullOrEmpty(error.data)) ? error.data : string.Empty), null);
                    this.ERROR_PROBLEM_MEMORY();
                    break;
                case Constants.Networks.ErrorCode.ERROR_PROBLEM_PROTOCOL:
                    ProtocolManager.Instance.userProtocol.RequestSendError((int)error.code, ((!string.IsNullOrEmpty(error.description)) ? error.description : "null") + ((!string.IsNullOrEmpty(error.data)) ? ", " : string.Empty) + ((!string.IsNullOrEmpty(error.data)) ? error.data : string.Empty), null);
                    this.ERROR_PROBLEM_PROTOCOL();
                    break;
                case Constants.Networks.ErrorCode.ERROR_PROBLEM_TABLE:
                    ProtocolManager.Instance.userProtocol.RequestSendError((int)error.code, ((!string.IsNullOrEmpty(error.description)) ? error.description : "null") + ((!string.IsNullOrEmpty(error.data)) ? ", " : string.Empty) + ((!string.IsNullOrEmpty(error.data)) ? error.data : string.Empty), null);
                    this.ERROR_PROBLEM_TABLE();
                    break;
                case Constants.Networks.ErrorCode.ERROR_PROBLEM_SAMEPACKET:
                    // Reported like the other fault codes. Its popup is the same reconnect message
                    // as ERROR_ALREADY_KICK, and OK leads to intro.
                    ProtocolManager.Instance.userProtocol.RequestSendError((int)error.code, ((!string.IsNullOrEmpty(error.description)) ? error.description : "null") + ((!string.IsNullOrEmpty(error.data)) ? ", " : string.Empty) + ((!string.IsNullOrEmpty(error.data)) ? error.data : string.Empty), null);
                    this.ERROR_PROBLEM_SAMEPACKET();
                    break;
                // Not reported. Its popup's OK removes any loading screen before changing to the
                // intro scene.
                case Constants.Networks.ErrorCode.ERROT_PROBLEM_OLDPACKET:
                    this.ERROT_PROBLEM_OLDPACKET();
                    break;
                // Not reported, and the whole NetworkError is passed on, because the handler reads
                // the maintenance message out of error.data.
                case Constants.Networks.ErrorCode.ERROR_PROBLEM_INSPECT:
                    this.ERROR_PROBLEM_INSPECT(error);
                    break;
                case Constants.Networks.ErrorCode.ERROR_PROBLEM_CERTIFY:
                    // Reported, then shown with built-in text constants instead of a data-table
                    // message code.
                    ProtocolManager.Instance.userProtocol.RequestSendError((int)error.code, ((!string.IsNullOrEmpty(error.description)) ? error.description : "null") + ((!string.IsNullOrEmpty(error.data)) ? ", " : string.Empty) + ((!string.IsNullOrEmpty(error.data)) ? error.data : string.Empty), null);
                    this.ERROR_PROBLEM_CERTIFY();
                    break;
                case Constants.Networks.ErrorCode.ERROR_PROBLEM_CREATE:
                    ProtocolManager.Instance.userProtocol.RequestSendError((int)error.code, ((!string.IsNullOrEmpty(error.description)) ? error.description : "null") + ((!string.IsNullOrEmpty(error.data)) ? ", " : string.Empty) + ((!string.IsNullOrEmpty(error.data)) ? error.data : string.Empty), null);
                    this.ERROR_PROBLEM_CREATE();
                    break;
                // The connection and database fault codes from here to the version check are all
                // reported, then shown through the generic popup with their own fixed number. For
                // example, this group shows 111, 112 and 113.
                case Constants.Networks.ErrorCode.ERROR_GLOBAL_CONNECT:
                    ProtocolManager.Instance.userProtocol.RequestSendError((int)error.code, ((!string.IsNullOrEmpty(error.description)) ? error.description : "null") + ((!string.IsNullOrEmpty(error.data)) ? ", " : string.Empty) + ((!string.IsNullOrEmpty(error.data)) ? error.data : string.Empty), null);
                    this.ERROR_GLOBAL_CONNECT();
                    break;
                case Constants.Networks.ErrorCode.ERROR_GLOBAL_DATABASE:
                    ProtocolManager.Instance.userProtocol.RequestSendError((int)error.code, ((!string.IsNullOrEmpty(error.description)) ? error.description : "null") + ((!string.IsNullOrEmpty(error.data)) ? ", " : string.Empty) + ((!string.IsNullOrEmpty(error.data)) ? error.data : string.Empty), null);
                    this.ERROR_GLOBAL_DATABASE();
                    break;
                case Constants.Networks.ErrorCode.ERROR_GLOBAL_DATANONE:
                    ProtocolManager.Instance.userProtocol.RequestSendError((int)error.code, ((!string.IsNullOrEmpty(error.description)) ? error.description : "null") + ((!string.IsNullOrEmpty(error.data)) ? ", " : string.Empty) + ((!string.IsNullOrEmpty(error.data)) ? error.data : string.Empty), null);
                    this.ERROR_GLOBAL_DATANONE();
                    break;
                case Constants.Networks.ErrorCode.ERROR_MYSQL_CONNECT:
                    ProtocolManager.Instance.userProtocol.RequestSendError((int)error.code, ((!string.IsNullOrEmpty(error.description)) ? error.description : "null") + ((!string.IsNullOrEmpty(error.data)) ? ", " : string.Empty) + ((!string.IsNullOrEmpty(error.data)) ? error.data : string.Empty), null);
                    this.ERROR_MYSQL_CONNECT();
                    break;
                case Constants.Networks.ErrorCode.ERROR_LOG_CONNECT:
                    ProtocolManager.Instance.userProtocol.RequestSendError((int)error.code, ((!string.IsNullOrEmpty(error.description)) ? error.description : "null") + ((!string.IsNullOrEmpty(error.data)) ? ", " : string.Empty) + ((!string.IsNullOrEmpty(error.data)) ? error.data : string.Empty), null);
                    this.ERROR_LOG_CONNECT();
                    break;
                case Constants.Networks.ErrorCode.ERROR_LOG_DATABASE:
                    ProtocolManager.Instance.userProtocol.RequestSendError((int)error.code, ((!string.IsNullOrEmpty(error.description)) ? error.description : "null") + ((!string.IsNullOrEmpty(error.data)) ? ", " : string.Empty) + ((!string.IsNullOrEmpty(error.data)) ? error.data : string.Empty), null);
                    this.ERROR_LOG_DATABASE();
                    break;
                case Constants.Networks.ErrorCode.ERROR_LOG_DATANONE:
                    ProtocolManager.Instance.userProtocol.RequestSendError((int)error.code, ((!string.IsNullOrEmpty(error.description)) ? error.description : "null") + ((!string.IsNullOrEmpty(error.data)) ? ", " : string.Empty) + ((!string.IsNullOrEmpty(error.data)) ? error.data : string.Empty), null);
                    this.ERROR_LOG_DATANONE();
                    break;
                case Constants.Networks.ErrorCode.ERROR_MEM_CONNECT:
                    ProtocolManager.Instance.userProtocol.RequestSendError((int)error.code, ((!string.IsNullOrEmpty(error.description)) ? error.description : "null") + ((!string.IsNullOrEmpty(error.data)) ? ", " : string.Empty) + ((!string.IsNullOrEmpty(error.data)) ? error.data : string.Empty), null);
                    this.ERROR_MEM_CONNECT();
                    break;
                case Constants.Networks.ErrorCode.ERROR_MEM_DATABASE:
                    ProtocolManager.Instance.userProtocol.RequestSendError((int)error.code, ((!string.IsNullOrEmpty(error.description)) ? error.description : "null") + ((!string.IsNullOrEmpty(error.data)) ? ", " : string.Empty) + ((!string.IsNullOrEmpty(error.data)) ? error.data : string.Empty), null);
                    this.ERROR_MEM_DATABASE();
                    break;
                case Constants.Networks.ErrorCode.ERROR_MEM_DATANONE:
                    ProtocolManager.Instance.userProtocol.RequestSendError((int)error.code, ((!string.IsNullOrEmpty(error.description)) ? error.description : "null") + ((!string.IsNullOrEmpty(error.data)) ? ", " : string.Empty) + ((!string.IsNullOrEmpty(error.data)) ? error.data : string.Empty), null);
                    this.ERROR_MEM_DATANONE();
                    break;
                case Constants.Networks.ErrorCode.ERROR_REDIS_CONNECT:
                    ProtocolManager.Instance.userProtocol.RequestSendError((int)error.code, ((!string.IsNullOrEmpty(error.description)) ? error.description : "null") + ((!string.IsNullOrEmpty(error.data)) ? ", " : string.Empty) + ((!string.IsNullOrEmpty(error.data)) ? error.data : string.Empty), null);
                    this.ERROR_REDIS_CONNECT();
                    break;
                case Constants.Networks.ErrorCode.ERROR_REDIS_DATABASE:
                    ProtocolManager.Instance.userProtocol.RequestSendError((int)error.code, ((!string.IsNullOrEmpty(error.description)) ? error.description : "null") + ((!string.IsNullOrEmpty(error.data)) ? ", " : string.Empty) + ((!string.IsNullOrEmpty(error.data)) ? error.data : string.Empty), null);
                    this.ERROR_REDIS_DATABASE();
                    break;
                case Constants.Networks.ErrorCode.ERROR_INVALID_ERROR:
                    ProtocolManager.Instance.userProtocol.RequestSendError((int)error.code, ((!string.IsNullOrEmpty(error.description)) ? error.description : "null") + ((!string.IsNullOrEmpty(error.data)) ? ", " : string.Empty) + ((!string.IsNullOrEmpty(error.data)) ? error.data : string.Empty), null);
                    this.ERROR_INVALID_ERROR();
                    break;
                case Constants.Networks.ErrorCode.ERROR_MONGO_CONNECT:
                    ProtocolManager.Instance.userProtocol.RequestSendError((int)error.code, ((!string.IsNullOrEmpty(error.description)) ? error.description : "null") + ((!string.IsNullOrEmpty(error.data)) ? ", " : string.Empty) + ((!string.IsNullOrEmpty(error.data)) ? error.data : string.Empty), null);
                    this.ERROR_MONGO_CONNECT();
                    break;
                // Reported, then shown with the version message. The error number passed is 0, so
                // no error-code line is appended.
                case Constants.Networks.ErrorCode.ERROR_INVALID_VERSION:
                    ProtocolManager.Instance.userProtocol.RequestSendError((int)error.code, ((!string.IsNullOrEmpty(error.description)) ? error.description : "null") + ((!string.IsNullOrEmpty(error.data)) ? ", " : string.Empty) + ((!string.IsNullOrEmpty(error.data)) ? error.data : string.Empty), null);
                    this.ERROR_INVALID_VERSION();
                    break;
                // The invalid id, user and character cases pass the NetworkError on. Their
                // handlers compare its description, the failing command number, with 3103 to
                // choose the popup.
                case Constants.Networks.ErrorCode.ERROR_INVALID_ID:
                    ProtocolManager.Instance.userProtocol.RequestSendError((int)error.code, ((!string.IsNullOrEmpty(error.description)) ? error.description : "null") + ((!string.IsNullOrEmpty(error.data)) ? ", " : string.Empty) + ((!string.IsNullOrEmpty(error.data)) ? error.data : string.Empty), null);
                    this.ERROR_INVALID_ID(error);
                    break;
                case Constants.Networks.ErrorCode.ERROR_INVALID_USER:
                    ProtocolManager.Instance.userProtocol.RequestSendError((int)error.code, ((!string.IsNullOrEmpty(error.description)) ? error.description : "null") + ((!string.IsNullOrEmpty(error.data)) ? ", " : string.Empty) + ((!string.IsNullOrEmpty(error.data)) ? error.data : string.Empty), null);
                    this.ERROR_INVALID_USER(error);
                    break;
                case Constants.Networks.ErrorCode.ERROR_INVALID_PAGE:
                    ProtocolManager.Instance.userProtocol.RequestSendError((int)error.code, ((!string.IsNullOrEmpty(error.description)) ? error.description : "null") + ((!string.IsNullOrEmpty(error.data)) ? ", " : string.Empty) + ((!string.IsNullOrEmpty(error.data)) ? error.data : string.Empty), null);
                    this.ERROR_INVALID_PAGE();
                    break;
                // Invalid channel and invalid data table are not reported. The data-table case
                // uses the same leave-boss-raid OK action as the raid handlers.
                case Constants.Networks.ErrorCode.ERROR_INVALID_CHANNEL:
                    this.ERROR_INVALID_CHANNEL();
                    break;
                case Constants.Networks.ErrorCode.ERROR_INVALID_DATATABLE:
                    this.ERROR_INVALID_DATATABLE();
                    break;
                case Constants.Networks.ErrorCode.ERROR_INVALID_CHARACTER:
                    ProtocolManager.Instance.userProtocol.RequestSendError((int)error.code, ((!string.IsNullOrEmpty(error.description)) ? error.description : "null") + ((!string.IsNullOrEmpty(error.data)) ? ", " : string.Empty) + ((!string.IsNullOrEmpty(error.data)) ? error.data : string.Empty), null);
                    this.ERROR_INVALID_CHARACTER(error);
                    break;
                // The item, skill, post, auction, employ, rune and league-type codes are reported.
                // Each then shows a popup whose OK returns to intro.
                case Constants.Networks.ErrorCode.ERROR_INVALID_ITEM:
                    ProtocolManager.Instance.userProtocol.RequestSendError((int)error.code, ((!string.IsNullOrEmpty(error.description)) ? error.description : "null") + ((!string.IsNullOrEmpty(error.data)) ? ", " : string.Empty) + ((!string.IsNullOrEmpty(error.data)) ? error.data : string.Empty), null);
                    this.ERROR_INVALID_ITEM();
                    break;
                case Constants.Networks.ErrorCode.ERROR_INVALID_SKILL:
                    ProtocolManager.Instance.userProtocol.RequestSendError((int)error.code, ((!string.IsNullOrEmpty(error.description)) ? error.description : "null") + ((!string.IsNullOrEmpty(error.data)) ? ", " : string.Empty) + ((!string.IsNullOrEmpty(error.data)) ? error.data : string.Empty), null);
                    this.ERROR_INVALID_SKILL();
                    break;
                case Constants.Networks.ErrorCode.ERROR_INVALID_POST:
                    ProtocolManager.Instance.userProtocol.RequestSendError((int)error.code, ((!string.IsNullOrEmpty(error.description)) ? error.description : "null") + ((!string.IsNullOrEmpty(error.data)) ? ", " : string.Empty) + ((!string.IsNullOrEmpty(error.data)) ? error.data : string.Empty), null);
                    this.ERROR_INVALID_POST();
                    break;
                case Constants.Networks.ErrorCode.ERROR_INVALID_AUCTION:
                    ProtocolManager.Instance.userProtocol.RequestSendError((int)error.code, ((!string.IsNullOrEmpty(error.description)) ? error.description : "null") + ((!string.IsNullOrEmpty(error.data)) ? ", " : string.Empty) + ((!string.IsNullOrEmpty(error.data)) ? error.data : string.Empty), null);
                    this.ERROR_INVALID_AUCTION();
                    break;
                case Constants.Networks.ErrorCode.ERROR_INVALID_EMPLOY:
                    ProtocolManager.Instance.userProtocol.RequestSendError((int)error.code, ((!string.IsNullOrEmpty(error.description)) ? error.description : "null") + ((!string.IsNullOrEmpty(error.data)) ? ", " : string.Empty) + ((!string.IsNullOrEmpty(error.data)) ? error.data : string.Empty), null);
                    this.ERROR_INVALID_EMPLOY();
                    break;
                case Constants.Networks.ErrorCode.ERROR_INVALID_RUNE:
                    ProtocolManager.Instance.userProtocol.RequestSendError((int)error.code, ((!string.IsNullOrEmpty(error.description)) ? error.description : "null") + ((!string.IsNullOrEmpty(error.data)) ? ", " : string.Empty) + ((!string.IsNullOrEmpty(error.data)) ? error.data : string.Empty), null);
                    this.ERROR_INVALID_RUNE();
                    break;
                case Constants.Networks.ErrorCode.ERROR_INVALID_LEAGUETYPE:
                    ProtocolManager.Instance.userProtocol.RequestSendError((int)error.code, ((!string.IsNullOrEmpty(error.description)) ? error.description : "null") + ((!string.IsNullOrEmpty(error.data)) ? ", " : string.Empty) + ((!string.IsNullOrEmpty(error.data)) ? error.data : string.Empty), null);
                    this.ERROR_INVALID_LEAGUETYPE();
                    break;
                // From here up to the two database codes further down, no case is reported. These
                // are player-state codes (already, not enough, can't, too many, wrong). Most only
                // show a notice, but the numbered ones still end on the intro scene.
                case Constants.Networks.ErrorCode.ERROR_INVALID_COUPON:
                    this.ERROR_INVALID_COUPON();
                    break;
                case Constants.Networks.ErrorCode.ERROR_INVALID_NPSN:
                    this.ERROR_INVALID_NPSN();
                    break;
                case Constants.Networks.ErrorCode.ERROR_EXIST_ID:
                    this.ERROR_EXIST_ID();
                    break;
                case Constants.Networks.ErrorCode.ERROR_ALREADY_CONNECT:
                    this.ERROR_ALREADY_CONNECT();
                    break;
                case Constants.Networks.ErrorCode.ERROR_ALREADY_LOGIN:
                    this.ERROR_ALREADY_LOGIN();
                    break;
                case Constants.Networks.ErrorCode.ERROR_ALREADY_BLOCK:
                    this.ERROR_ALREADY_BLOCK();
                    break;
                case Constants.Networks.ErrorCode.ERROR_ALREADY_NAME:
                    this.ERROR_ALREADY_NAME();
                    break;
                case Constants.Networks.ErrorCode.ERROR_ALREADY_INVITE:
                    this.ERROR_ALREADY_INVITE();
                    break;
                case Constants.Networks.ErrorCode.ERROR_ALREADY_EVENT:
                    this.ERROR_ALREADY_EVENT();
                    break;
                case Constants.Networks.ErrorCode.ERROR_ALREADY_REGISTRATE:
                    this.ERROR_ALREADY_REGISTRATE();
                    break;
                case Constants.Networks.ErrorCode.ERROR_ALREADY_FRIEND:
                    this.ERROR_ALREADY_FRIEND();
                    break;
                case Constants.Networks.ErrorCode.ERROR_ALREADY_REWARD:
                    this.ERROR_ALREADY_REWARD();
                    break;
                case Constants.Networks.ErrorCode.ERROR_ALREADY_COMPLETE:
                    this.ERROR_ALREADY_COMPLETE();
                    break;
                case Constants.Networks.ErrorCode.ERROR_ALREADY_BRRREWARD:
                    this.ERROR_ALREADY_BRRREWARD();
                    break;
                case Constants.Networks.ErrorCode.ERROR_ALREADY_COUPON:
                    this.ERROR_ALREADY_COUPON();
                    break;
                case Constants.Networks.ErrorCode.ERROR_NOT_ENOUGH_AMOUNT:
                    this.ERROR_NOT_ENOUGH_AMOUNT();
                    break;
                case Constants.Networks.ErrorCode.ERROR_NOT_ENOUGH_GOLD:
                    this.ERROR_NOT_ENOUGH_GOLD();
                    break;
                case Constants.Networks.ErrorCode.ERROR_NOT_ENOUGH_CASH:
                    this.ERROR_NOT_ENOUGH_CASH();
                    break;
                case Constants.Networks.ErrorCode.ERROR_NOT_ENOUGH_COIN:
                    this.ERROR_NOT_ENOUGH_COIN();
                    break;
                case Constants.Networks.ErrorCode.ERROR_NOT_ENOUGH_STAMINA:
                    this.ERROR_NOT_ENOUGH_STAMINA();
                    break;
                case Constants.Networks.ErrorCode.ERROR_NOT_ENOUGH_LEVEL:
                    this.ERROR_NOT_ENOUGH_LEVEL();
                    break;
                case Constants.Networks.ErrorCode.ERROR_NOT_ENOUGH_TICKET:
                    this.ERROR_NOT_ENOUGH_TICKET();
                    break;
                case Constants.Networks.ErrorCode.ERROR_NOT_ENOUGH_BOX:
                    this.ERROR_NOT_ENOUGH_BOX();
                    break;
                case Constants.Networks.ErrorCode.ERROR_NOT_ENOUGH_COUNT:
                    this.ERROR_NOT_ENOUGH_COUNT();
                    break;
                case Constants.Networks.ErrorCode.ERROR_NOT_ENOUGH_NAME:
                    this.ERROR_NOT_ENOUGH_NAME();
                    break;
                case Constants.Networks.ErrorCode.ERROR_NOT_ENOUGH_REFRESHCOUNT:
                    this.ERROR_NOT_ENOUGH_REFRESHCOUNT();
                    break;
                case Constants.Networks.ErrorCode.ERROR_CANT_PROCESS_THAT:
                    this.ERROR_CANT_PROCESS_THAT();
                    break;
                case Constants.Networks.ErrorCode.ERROR_CANT_CONNECT_SERVER:
                    this.ERROR_CANT_CONNECT_SERVER();
                    break;
                case Constants.Networks.ErrorCode.ERROR_CANT_SEND_POST:
                    this.ERROR_CANT_SEND_POST();
                    break;
                case Constants.Networks.ErrorCode.ERROR_CANT_DELETE_CHARACTER:
                    this.ERROR_CANT_DELETE_CHARACTER();
                    break;
                case Constants.Networks.ErrorCode.ERROR_CANT_ACCEPT_INVITE:
                    this.ERROR_CANT_ACCEPT_INVITE();
                    break;
                case Constants.Networks.ErrorCode.ERROR_CANT_LEVEL_UP:
                    this.ERROR_CANT_LEVEL_UP();
                    break;
                case Constants.Networks.ErrorCode.ERROR_CANT_SEND_INVITE:
                    this.ERROR_CANT_SEND_INVITE();
                    break;
                case Constants.Networks.ErrorCode.ERROR_CANT_RECOMMEND_ME:
                    this.ERROR_CANT_RECOMMEND_ME();
                    break;
                case Constants.Networks.ErrorCode.ERROR_SO_MANY_PET:
                    this.ERROR_SO_MANY_PET();
                    break;
                case Constants.Networks.ErrorCode.ERROR_SO_MANY_KATORY:
                    this.ERROR_SO_MANY_KATORY();
                    break;
                case Constants.Networks.ErrorCode.ERROR_SO_MANY_INVITE:
                    this.ERROR_SO_MANY_INVITE();
                    break;
                case Constants.Networks.ErrorCode.ERROR_SO_MANY_MYFRIEND:
                    this.ERROR_SO_MANY_MYFRIEND();
                    break;
                case Constants.Networks.ErrorCode.ERROR_SO_MANY_YOURFRIEND:
                    this.ERROR_SO_MANY_YOURFRIEND();
                    break;
                case Constants.Networks.ErrorCode.ERROR_SO_MANY_RUNE:
                    this.ERROR_SO_MANY_RUNE();
                    break;
                case Constants.Networks.ErrorCode.ERROR_SO_MANY_USER:
                    this.ERROR_SO_MANY_USER();
                    break;
                case Constants.Networks.ErrorCode.ERROR_SO_MANY_CHANNEL:
                    this.ERROR_SO_MANY_CHANNEL();
                    break;
                case Constants.Networks.ErrorCode.ERROR_SO_MANY_SENDREWARD:
                    this.ERROR_SO_MANY_SENDREWARD();
                    break;
                case Constants.Networks.ErrorCode.ERROR_SO_MANY_DROPFRIEND:
                    this.ERROR_SO_MANY_DROPFRIEND();
                    break;
                case Constants.Networks.ErrorCode.ERROR_SO_MANY_COUPON:
                    this.ERROR_SO_MANY_COUPON();
                    break;
                case Constants.Networks.ErrorCode.ERROR_NO_START_COUPON:
                    this.ERROR_NO_START_COUPON();
                    break;
                case Constants.Networks.ErrorCode.ERROR_SO_MANY_USE_COUPON:
                    this.ERROR_SO_MANY_USE_COUPON();
                    break;
                case Constants.Networks.ErrorCode.ERROR_SO_MANY_MEMBER:
                    this.ERROR_SO_MANY_MEMBER();
                    break;
                case Constants.Networks.ErrorCode.ERROR_WRONG_VIP:
                    this.ERROR_WRONG_VIP();
                    break;
                case Constants.Networks.ErrorCode.ERROR_WRONG_GACHATYPE:
                    this.ERROR_WRONG_GACHATYPE();
                    break;
                case Constants.Networks.ErrorCode.ERROR_WRONG_ID:
                    this.ERROR_WRONG_ID();
                    break;
                case Constants.Networks.ErrorCode.ERROR_WRONG_NAME:
                    this.ERROR_WRONG_NAME();
                    break;
                case Constants.Networks.ErrorCode.ERROR_WITHDRAWAL_USER:
                    this.ERROR_WITHDRAWAL_USER();
                    break;
                case Constants.Networks.ErrorCode.ERROR_ALREADY_REGIST_USER:
                    this.ERROR_ALREADY_REGIST_USER();
                    break;
                case Constants.Networks.ErrorCode.ERROR_ALREADY_BUYITEM:
                    this.ERROR_ALREADY_BUYITEM();
                    break;
                // These two database codes are reported like the earlier fault codes, even though
                // they sit after the player-state group. They show error numbers 122 and 123.
                case Constants.Networks.ErrorCode.ERROR_MYSQL_DATABASE:
                    ProtocolManager.Instance.userProtocol.RequestSendError((int)error.code, ((!string.IsNullOrEmpty(error.description)) ? error.description : "null") + ((!string.IsNullOrEmpty(error.data)) ? ", " : string.Empty) + ((!string.IsNullOrEmpty(error.data)) ? error.data : string.Empty), null);
                    this.ERROR_MYSQL_DATABASE();
                    break;
                case Constants.Networks.ErrorCode.ERROR_MYSQL_DATANONE:
                    ProtocolManager.Instance.userProtocol.RequestSendError((int)error.code, ((!string.IsNullOrEmpty(error.description)) ? error.description : "null") + ((!string.IsNullOrEmpty(error.data)) ? ", " : string.Empty) + ((!string.IsNullOrEmpty(error.data)) ? error.data : string.Empty), null);
                    this.ERROR_MYSQL_DATANONE();
                    break;
                case Constants.Networks.ErrorCode.ERROR_INVALID_CHAT:
                    break;
                // Chat block reads the block date from the NetworkError data. Block user receives
                // the NetworkError but shows a fixed message.
                case Constants.Networks.ErrorCode.ERROR_BLOCK_CHAT:
                    this.ERROR_BLOCK_CHAT(error);
                    break;
                case Constants.Networks.ErrorCode.ERROR_OUTSIDE_CONNECT:
                    this.ERROR_OUTSIDE_CONNECT(error);
                    break;
                case Constants.Networks.ErrorCode.ERROR_BLOCK_CHARACTER:
                    this.ERROR_BLOCK_CHARACTER();
                    break;
                case Constants.Networks.ErrorCode.ERROR_BLOCK_USER:
                    this.ERROR_BLOCK_USER(error);
                    break;
                case Constants.Networks.ErrorCode.ERROR_PURCHASE_PRODUCT:
                    this.ERROR_PURCHASE_PRODUCT();
                    break;
                // Three store-specific purchase codes share one handler.
                case Constants.Networks.ErrorCode.ERROR_PURCHASE_GOOGLE:
                case Constants.Networks.ErrorCode.ERROR_PURCHASE_APPLE:
                case Constants.Networks.ErrorCode.ERROR_PURCHASE_NSTORE:
                    this.ERROR_PURCHASE();
                    break;
                case Constants.Networks.ErrorCode.ERROR_PURCHASE_TSTORE:
                    this.ERROR_PURCHASE_TSTORE();
                    break;
                case Constants.Networks.ErrorCode.ERROR_ALREADY_GUILD:
                    this.ERROR_ALREADY_GUILD();
                    break;
                case Constants.Networks.ErrorCode.ERROR_ALREADY_GUILDOFFER:
                    this.ERROR_ALREADY_GUILDOFFER();
                    break;
                case Constants.Networks.ErrorCode.ERROR_ALREADY_GUILDCLOSE:
                    this.ERROR_ALREADY_GUILDCLOSE();
                    break;
                case Constants.Networks.ErrorCode.ERROR_ALREADY_GUILDNAME:
                    this.ERROR_ALREADY_GUILDNAME();
                    break;
                case Constants.Networks.ErrorCode.ERROR_INVALID_GOLD:
                    this.ERROR_INVALID_GOLD();
                    break;
                case Constants.Networks.ErrorCode.ERROR_INVALID_GUILD:
                    this.ERROR_INVALID_GUILD();
                    break;
                case Constants.Networks.ErrorCode.ERROR_INVALID_GUILDOFFER:
                    this.ERROR_INVALID_GUILDOFFER();
                    break;
                case Constants.Networks.ErrorCode.ERROR_INVALID_MEMBER:
                    this.ERROR_INVALID_MEMBER();
                    break;
                case Constants.Networks.ErrorCode.ERROR_INVALID_RAIDSEQ:
                    this.ERROR_INVALID_RAIDSEQ();
                    break;
                case Constants.Networks.ErrorCode.ERROR_CANT_PERMIT_GUILDOFFER:
                    this.ERROR_CANT_PERMIT_GUILDOFFER();
                    break;
                case Constants.Networks.ErrorCode.ERROR_CANT_PERMIT_GUILDDENY:
                    this.ERROR_CANT_PERMIT_GUILDDENY();
                    break;
                case Constants.Networks.ErrorCode.ERROR_CANT_PERMIT_GUILDEXPEL:
                    this.ERROR_CANT_PERMIT_GUILDEXPEL();
                    break;
                case Constants.Networks.ErrorCode.ERROR_CANT_PERMIT_GUILDGRADE:
                    this.ERROR_CANT_PERMIT_GUILDGRADE();
                    break;
                case Constants.Networks.ErrorCode.ERROR_CANT_LEAVE_GUILDMASTER:
                    this.ERROR_CANT_LEAVE_GUILDMASTER();
                    break;
                case Constants.Networks.ErrorCode.ERROR_CANT_DELETE_INGUILD:
                    this.ERROR_CANT_DELETE_INGUILD();
                    break;
                case Constants.Networks.ErrorCode.ERROR_CANT_EXPEL_MYSELF:
                    this.ERROR_CANT_EXPEL_MYSELF();
                    break;
                case Constants.Networks.ErrorCode.ERROR_CANT_OFFER_24H:
                    this.ERROR_CANT_OFFER_24H();
                    break;
                // An already-completed purchase shows no popup. Its handler consumes the pending
                // store purchase instead.
                case Constants.Networks.ErrorCode.ERROR_PURCHASE_COMPLETE:
                    this.ERROR_PURCHASE_COMPLETE();
                    break;
                case Constants.Networks.ErrorCode.ERROR_PURCHASE_FALSE:
                case Constants.Networks.ErrorCode.ERROR_PURCHASE_EMPTY:
                    break;
                case Constants.Networks.ErrorCode.ERROR_ALREADY_KICK:
                    this.ERROR_ALREADY_KICK();
                    break;
                case Constants.Networks.ErrorCode.ERROR_MOD_SETTLEMENTING:
                    this.ERROR_MOD_SETTLEMENTING();
                    break;
                // Daily gold-buy limit. The popup is built inline with OK and Cancel buttons. OK
                // opens the Vip contents with the argument -1; Cancel only closes the popup.
                case Constants.Networks.ErrorCode.GOLD_DAILY_BUY_COUNT_NOT_ENOUGHT:
                    {
                        var systemInfo = new SystemPopupInfo(920854012, () =>
                        {
                            SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.Vip, null, null, new object[] { -1 });
                        }, null, UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode.Cancel, null, null);
                        UISystemPopUp.Show(systemInfo, false);
                    }
                    break;
                case Constants.Networks.ErrorCode.MILEAGE_GACHA_NOT_ENOUGHT:
                    this.NOT_ENOUGHT_GACHA_MILEAGE();
                    break;
                case Constants.Networks.ErrorCode.GACHA_COOLTIME_NOT_TOUCH:
                    this.ERROR_GACHA_IS_COOLING();
                    break;
                case Constants.Networks.ErrorCode.SHOP_BUY_ITEM_FAILED:
                    this.ERROR_SHOP_BUY_ITEM_FAILED();
                    break;
                case Constants.Networks.ErrorCode.RED_TICKET_SHORTAGE:
                    this.NOT_ENOUGH_RED_TICKET();
                    break;
                case Constants.Networks.ErrorCode.CONSUMABLE_GACHA_COIN_SHORTAGE:
                    this.NOT_ENOUGH_CONSUMABLE_GACHA_COIN();
                    break;
                case Constants.Networks.ErrorCode.INVALID_SHOP_ITEM_BUY:
                    this.INVALID_SHOP_ITEM_BUY_EQUEST();
                    break;
                case Constants.Networks.ErrorCode.ERROR_ALREADY_SEND_STAMINA:
                    this.ERROR_ALREADY_SEND_STAMINA();
                    break;
                // Any code this switch does not list, including codes added on the server later,
                // shows the generic popup with the raw number and returns to intro. For example,
                // an unlisted code 9001 is shown as error 9001.
                default:
                    this.NETWORK_ERROR((int)error.code);
                    break;
            }
        }
    }

    /// <summary>
    /// Decides whether a grouped reply counts as a success for dispatch. It returns true for
    /// SUCCESS, for NOT_EXIST_CHARACTER only on command 20000, and for four name, ticket and quest
    /// codes after showing a fade-out warning, so those replies still go to the handler's Process.
    /// Every other code returns false, and ReceiveProcess then treats the reply as failed.
    /// </summary>
    private bool RetCodeProcess(int command, Constants.Networks.RetCode retCode)
    {
        switch (retCode)
        {
            case Constants.Networks.RetCode.SUCCESS:
                return true;
            // Counted as success only when the command is 20000. For any other command it leaves
            // the switch and reaches the final false, so Error and the handler's Error run.
            case Constants.Networks.RetCode.NOT_EXIST_CHARACTER:
                if (command == 20000)
                {
                    return true;
                }
                break;
            // These codes only show a warning. Because true is returned, Error is never called for
            // them, so there is no blocking popup or intro change, and Process still runs on the
            // reply.
            case Constants.Networks.RetCode.ALREADY_NAME:
                this.ERROR_ALREADY_NAME();
                return true;
            case Constants.Networks.RetCode.NOT_ENOUGH_TICKET:
                this.NOT_ENOUGH_TICKET();
                return true;
            case Constants.Networks.RetCode.ALREADY_REWARDED_QUEST:
                this.ERROR_ALREADY_REWARDED_QUEST();
                return true;
            // The completed-quest code reuses the rewarded-quest warning.
            case Constants.Networks.RetCode.ALREADY_COMPETE_QUEST:
                this.ERROR_ALREADY_REWARDED_QUEST();
                return true;
        }
        return false;
    }

    /// <summary>
    /// Entry point for one decoded reply. Any AlertMessage is shown first, whatever the command.
    /// The command number then picks a route: above 999 by the group table with ReturnCode as the
    /// result, 100 to 999 by fixed command list with Request as the result, and 1 and 9 handled
    /// here. A reply with no command key does nothing beyond the alert.
    /// </summary>
    public void ReceiveProcess(Dictionary<string, object> receivedData, int requestSeq)
    {
        this._protocolReceivedProcess++;
        if (this._protocolReceivedProcess > 241)
        {
            this._protocolReceivedProcess = 0;
        }
        // The alert is shown before routing, so it appears even when the reply itself then fails.
        // AlertMessage skips it while the data table is not loaded.
        if (receivedData.ContainsKey("AlertMessage"))
        {
            this.AlertMessage(receivedData["AlertMessage"].ToString());
        }
        if (receivedData.ContainsKey(Constants.Networks.ProtocolKey.Command))
        {
            // Convert.ToInt32 accepts a boxed number or a numeric string, so the command value may
            // arrive as either type.
            int command = Convert.ToInt32(receivedData[Constants.Networks.ProtocolKey.Command]);
            if (command > 999)
            {
                // A grouped reply without ReturnCode cannot be judged. It becomes a wrong-protocol
                // error, and no handler runs.
                if (receivedData.ContainsKey(Constants.Networks.ProtocolKey.ReturnCode))
                {
                    // The reply's command number carries its feature group in the digits from the
                    // ten-thousands place up. Flooring command / 10000 gives that group, and the
                    // group is used as the key into _protocols. For example, 20005 gives 2, and
                    // 1500 gives 0, which is Code.None. The mode group's five-digit commands
                    // (16102, 16602 ...) would come out as the user group; they go to the mode group.
                    int protocolCode = (int)Math.Floor(command * 0.0001);
                    // Enum.IsDefined checks the exact command value against the members of the
                    // Mode enum. A match replaces the group computed on the line above.
                    if (Enum.IsDefined(typeof(Constants.Networks.Protocols.Mode), command))
                    {
                        protocolCode = (int)Code.Mode;
                    }
                    int returnCode;
                    // A ReturnCode that does not parse as an int is replaced by 4, both in the
                    // local variable and in the dictionary. The handler's Error therefore sees the
                    // same code that drove this dispatch.
                    if (!int.TryParse(receivedData[Constants.Networks.ProtocolKey.ReturnCode].ToString(), out returnCode))
                    {
                        receivedData[Constants.Networks.ProtocolKey.ReturnCode] = 4;
                        returnCode = 4;
                    }
                    // The group must have an entry in _protocols. A command whose group is not
                    // registered ends as the "command out of bound" error, and no handler is
                    // called.
                    if (this._protocols.ContainsKey((Code)protocolCode))
                    {
                        if (this.RetCodeProcess(command, (Constants.Networks.RetCode)returnCode))
                        {
                            this.ProtocolProcess(protocolCode, receivedData, true, requestSeq);
                        }
                        else
                        {
                            // Return code 900 with a UserSeq, arriving while the local sequence is
                            // still 0, stores the sequence and the optional Seed before Error
                            // runs. Once a sequence is set this branch is skipped, so a later 900
                            // cannot overwrite it.
                            if (receivedData.ContainsKey(Constants.Networks.ProtocolKey.UserSeq) && SingletonBase<GameInfo>.Instance._userInfo._Sequence == 0 && returnCode == 900)
                            {
                                SingletonBase<GameInfo>.Instance._userInfo.SetUserSeq(Convert.ToInt32(receivedData[Constants.Networks.ProtocolKey.UserSeq]));
                                if (receivedData.ContainsKey("Seed"))
                                {
                                    SingletonBase<GameInfo>.Instance._userInfo.SetSeed(Convert.ToInt32(receivedData["Seed"]));
                                }
                            }
                            // Failure order: Error shows the popup, and may send a report, first.
                            // Then the group handler's Error and ProcessAfterEvent run with
                            // isSuccess false. The description here is the command number, which
                            // several invalid-id handlers compare with 3103.
                            this.Error(new NetworkError((Constants.Networks.ErrorCode)returnCode, command.ToString(), DataTransmuter.GetLogString(receivedData)));
                            this.ProtocolProcess(protocolCode, receivedData, false, requestSeq);
                        }
                    }
                    else
                    {
                        this.Error(new NetworkError(Constants.Networks.ErrorCode.RECV_WRONG_PROTOCOL, "command out of bound", DataTransmuter.GetLogString(receivedData)));
                    }
                }
                else
                {
                    this.Error(new NetworkError(Constants.Networks.ErrorCode.RECV_WRONG_PROTOCOL, "request can not be found", DataTransmuter.GetLogString(receivedData)));
                }
            }
            else if (command > 99)
            {
                // Stays null for any command missing from the lists below, and a null protocol
                // ends in the "request can not be found" error.
                ProtocolBase protocol = null;

                switch (command)
                {
                    case 201:
                    case 202:
                    case 211:
                    case 212:
                    case 213:
                    case 250:
                    case 251:
                    case 290:
                        protocol = this.purchaseProtocol;
                        break;
                    case 112:
                    case 113:
                        protocol = this.worldChatProtocol;
                        break;
                    case 162:
                    default:
                        // Commands missing from the first list are tried against the party and
                        // match lists. A command found in none of them leaves protocol null.
                        switch (command)
                        {
                            case 401:
                            case 403:
                            case 411:
                                protocol = this.partyProtocol;
                                break;
                            case 501:
                            case 503:
                            case 511:
                                protocol = this.pvpMatchProtocol;
                                break;
                            default:
                                switch (command)
                                {
                                    case 110001:
                                    case 110003:
                                    case 110004:
                                        protocol = this.channelUrlProtocol;
                                        break;
                                }
                                break;
                        }
                        break;
                }

                // In this range the Request value carries the result. A positive value is an error
                // code; zero or below means success.
                if (receivedData.ContainsKey("Request") && protocol != null)
                {
                    int requestCode = Convert.ToInt32(receivedData["Request"]);
                    if (0 < requestCode)
                    {
                        // The positive Request value is cast straight to an error code and handled
                        // by Error. Then the chosen handler's Error and ProcessAfterEvent run.
                        this.Error(new NetworkError((Constants.Networks.ErrorCode)requestCode, command.ToString(), DataTransmuter.GetLogString(receivedData)));
                        this.OtherProtocolProcess(protocol, command, receivedData, false, requestSeq);
                    }
                    else
                    {
                        this.OtherProtocolProcess(protocol, command, receivedData, true, requestSeq);
                    }
                }
                else
                {
                    this.Error(new NetworkError(Constants.Networks.ErrorCode.RECV_WRONG_PROTOCOL, "request can not be found", DataTransmuter.GetLogString(receivedData)));
                }
            }
            else if (command < 100)
            {
                if (command == 1)
                {
                    this.VersionReceiveProcess(receivedData);
                }
                else if (command == 9)
                {
                    this.ReceiveAskUsingAppsecure(receivedData);
                }
            }
            else
            {
                this.Error(new NetworkError(Constants.Networks.ErrorCode.RECV_WRONG_PROTOCOL, "undefined protocol command", DataTransmuter.GetLogString(receivedData)));
            }
        }
    }

    /// <summary>
    /// Same success and failure split as ProtocolProcess, but for a handler picked from the command
    /// list rather than the group table. ProcessAfterEvent runs in both outcomes, so whatever the
    /// handler keys on requestSeq is reached whether the reply succeeded or failed.
    /// </summary>
    private void OtherProtocolProcess(ProtocolBase currentProtocol, int command, Dictionary<string, object> receivedData, bool isSuccess, int requestSeq)
    {
        if (isSuccess)
        {
            currentProtocol.Process(receivedData);
        }
        else
        {
            currentProtocol.Error(receivedData);
        }
        currentProtocol.ProcessAfterEvent(requestSeq, isSuccess);
    }

    /// <summary>
    /// The command parameter holds the group code, not the raw command. Callers must already have
    /// checked that _protocols contains it, since the indexer throws KeyNotFoundException for a
    /// missing key. All three lookups use the same entry.
    /// </summary>
    private void ProtocolProcess(int command, Dictionary<string, object> receivedData, bool isSuccess, int requestSeq)
    {
        if (isSuccess)
        {
            this._protocols[(Code)command].Process(receivedData);
        }
        else
        {
            this._protocols[(Code)command].Error(receivedData);
        }
        this._protocols[(Code)command].ProcessAfterEvent(requestSeq, isSuccess);
    }

    /// <summary>
    /// Sends command 9 with the app version and the store type. The reply comes back through
    /// ReceiveProcess's below-100 branch to the command 9 handler.
    /// </summary>
    public void RequestAskUsingAppsecure()
    {
        Dictionary<string, object> data = ProtocolBase.Dic(new object[]
        {
        "version",
        SingletonGameObjectBase<ClientInfo>.Instance._Version,
        "shop",
        SingletonGameObjectBase<ClientInfo>.Instance._StoreType
        });
        NetworkManager.instance.SendRequest(9, data);
    }

    /// <summary>
    /// The flag is updated only when the reply has a Security key; without it the previous setting
    /// stays. Convert.ToBoolean accepts a bool or the text "True" or "False".
    /// </summary>
    private void ReceiveAskUsingAppsecure(Dictionary<string, object> receivedData)
    {
        if (receivedData.ContainsKey("Security"))
        {
            SingletonBase<GameInfo>.Instance.SetUsingAppsecure(Convert.ToBoolean(receivedData["Security"]));
        }
    }

    /// <summary>
    /// When already logged in, no version request is sent: the game goes straight to intro and
    /// afterEvent is never run. Otherwise afterEvent waits in _versionAfterEvent until the command
    /// 1 reply is processed.
    /// </summary>
    public void RequestVersion(System.Action afterEvent)
    {
        if (SingletonBase<GameInfo>.Instance._IsLogin)
        {
            SingletonGameObjectBase<SceneManager>.Instance.AbsoluteChangeState(SceneType.Intro);
        }
        else
        {
            this._versionAfterEvent = afterEvent;
            ProtocolData data = new ProtocolData();
            // Sends the asset version, not the app version that the command 9 request sends.
            data.AddData("version", SingletonGameObjectBase<ClientInfo>.Instance._AssetVersion);
            data.AddData("shop", SingletonGameObjectBase<ClientInfo>.Instance._StoreType);
            NetworkManager.instance.SendRequest(1, data, true);
        }
    }

    /// <summary>
    /// Handles the command 1 reply, which must hold a DataField dictionary. The resource entry is
    /// passed on even when absent, so SetAccess and SetResourceVersion then receive null. The
    /// stored after-event runs once and is cleared, so a repeated reply runs nothing extra.
    /// </summary>
    private void VersionReceiveProcess(Dictionary<string, object> receivedData)
    {
        Dictionary<string, object> dataField = receivedData[Constants.Networks.ProtocolKey.DataField] as Dictionary<string, object>;
        Dictionary<string, object> resource = null;
        if (dataField.ContainsKey("resource"))
        {
            resource = (dataField["resource"] as Dictionary<string, object>);
        }
        SingletonBase<GameInfo>.Instance._versionInfo.SetAccess(resource);
        SingletonBase<GameInfo>.Instance._versionInfo.SetResourceVersion(resource);
        // The app version the servers ask for and their connect state, read by RequestVersionState.
        if (dataField.ContainsKey("version"))
        {
            SingletonBase<GameInfo>.Instance._versionInfo.SetVersion(dataField["version"].ToString());
        }
        // A missing connect entry, or one that is not an ArrayList, passes null to SetConnect,
        // because the "as" cast yields null for a wrong type.
        SingletonBase<GameInfo>.Instance._versionInfo.SetConnect(dataField.ContainsKey("connect") ? dataField["connect"] as ArrayList : null);
        if (this._versionAfterEvent != null)
        {
            this._versionAfterEvent();
            this._versionAfterEvent = null;
        }
    }

    /// <summary>
    /// Shared OK action for most fatal error popups. It forces the intro scene through
    /// AbsoluteChangeState.
    /// </summary>
    private void ChangeIntroScene()
    {
        SingletonGameObjectBase<SceneManager>.Instance.AbsoluteChangeState(SceneType.Intro);
    }

    private void OpenStore()
    {
        Application.OpenURL(SingletonBase<GameInfo>.Instance._versionInfo._marketURL);
    }

    /// <summary>
    /// Shows server-sent text under a localized title with a localized OK label. Before the data
    /// table is loaded, the alert is dropped without being shown or queued.
    /// </summary>
    private void AlertMessage(string message)
    {
        if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.IsLoadedData)
        {
            SystemPopupInfo info = new SystemPopupInfo(LocalizationUtil.GetSubTitle(920801014), message, null, null, LocalizationUtil.GetMent(920800001), string.Empty, null, null, -1, 0, null);
            UISystemPopUp.Show(info, false);
        }
    }

    /// <summary>
    /// Builds a one-button popup. Title and text come from the data table when mentCode is positive
    /// and present there; otherwise the built-in system text for that code is used (index 1 for the
    /// title, 0 for the body). A positive errorCode appends a line with the number: for example,
    /// 121 adds a newline, the error-code label and "121". An errorCode of 0 adds nothing.
    /// </summary>
    private void ShowErrorPopup(int mentCode, int errorCode, System.Action okAction, UISystemPopUp.ButtonTextCode okTextCode)
    {
        string title;
        string text;
        if (mentCode > 0 && SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode(mentCode))
        {
            title = LocalizationUtil.GetSubTitle(mentCode);
            text = LocalizationUtil.GetMent(mentCode);
        }
        else
        {
            title = StringConstants.StringConst.GetSystemText(mentCode, 1);
            text = StringConstants.StringConst.GetSystemText(mentCode, 0);
        }
        if (errorCode > 0)
        {
            text = text + "\n에러코드 : " + errorCode.ToString();
        }
        SystemPopupInfo info = new SystemPopupInfo(title, text, okAction, null, okTextCode, UISystemPopUp.ButtonTextCode.None, null, null, -1, 0, null);
        UISystemPopUp.Show(info, false);
    }

    /// <summary>
    /// Fallback for codes Error does not list. The number shown is the raw code passed in, and OK
    /// goes to intro.
    /// </summary>
    public void NETWORK_ERROR(int errorCode)
    {
        this.ShowErrorPopup(920890002, errorCode, new System.Action(this.ChangeIntroScene), UISystemPopUp.ButtonTextCode.OK);
    }

    /// <summary>
    /// The numbered handlers pass a fixed number, not the NetworkError's value. This one always
    /// shows 2, whatever value the enum member has.
    /// </summary>
    public void NETWORK_FAILURE()
    {
        this.ShowErrorPopup(920890002, 2, new System.Action(this.ChangeIntroScene), UISystemPopUp.ButtonTextCode.OK);
    }

    public void TRANSFER_TIMED_OUT()
    {
        this.ShowErrorPopup(920890002, 3, new System.Action(this.ChangeIntroScene), UISystemPopUp.ButtonTextCode.OK);
    }

    public void RECV_WRONG_PROTOCOL()
    {
        this.ShowErrorPopup(920890002, 4, new System.Action(this.ChangeIntroScene), UISystemPopUp.ButtonTextCode.OK);
    }

    /// <summary>
    /// The server-problem family shows 100 to 104 in the order system, data, memory, protocol,
    /// table. All of them end on intro.
    /// </summary>
    public void ERROR_PROBLEM_SYSTEM()
    {
        this.ShowErrorPopup(920890002, 100, new System.Action(this.ChangeIntroScene), UISystemPopUp.ButtonTextCode.OK);
    }

    public void ERROR_PROBLEM_DATA()
    {
        this.ShowErrorPopup(920890002, 101, new System.Action(this.ChangeIntroScene), UISystemPopUp.ButtonTextCode.OK);
    }

    public void ERROR_PROBLEM_MEMORY()
    {
        this.ShowErrorPopup(920890002, 102, new System.Action(this.ChangeIntroScene), UISystemPopUp.ButtonTextCode.OK);
    }

    public void ERROR_PROBLEM_PROTOCOL()
    {
        this.ShowErrorPopup(920890002, 103, new System.Action(this.ChangeIntroScene), UISystemPopUp.ButtonTextCode.OK);
    }

    public void ERROR_PROBLEM_TABLE()
    {
        this.ShowErrorPopup(920890002, 104, new System.Action(this.ChangeIntroScene), UISystemPopUp.ButtonTextCode.OK);
    }

    /// <summary>
    /// Global, database, log, memory-store and other back-end families each use their own band of
    /// numbers: 111 to 113, 121 to 123, 131 to 133, 141 to 143, 151 and 152, and 160.
    /// </summary>
    public void ERROR_GLOBAL_CONNECT()
    {
        this.ShowErrorPopup(920890002, 111, new System.Action(this.ChangeIntroScene), UISystemPopUp.ButtonTextCode.OK);
    }

    public void ERROR_GLOBAL_DATABASE()
    {
        this.ShowErrorPopup(920890002, 112, new System.Action(this.ChangeIntroScene), UISystemPopUp.ButtonTextCode.OK);
    }

    public void ERROR_GLOBAL_DATANONE()
    {
        this.ShowErrorPopup(920890002, 113, new System.Action(this.ChangeIntroScene), UISystemPopUp.ButtonTextCode.OK);
    }

    public void ERROR_MYSQL_CONNECT()
    {
        this.ShowErrorPopup(920890002, 121, new System.Action(this.ChangeIntroScene), UISystemPopUp.ButtonTextCode.OK);
    }

    public void ERROR_LOG_CONNECT()
    {
        this.ShowErrorPopup(920890002, 131, new System.Action(this.ChangeIntroScene), UISystemPopUp.ButtonTextCode.OK);
    }

    public void ERROR_LOG_DATABASE()
    {
        this.ShowErrorPopup(920890002, 132, new System.Action(this.ChangeIntroScene), UISystemPopUp.ButtonTextCode.OK);
    }

    /// <summary>
    /// Shows number 200 and returns to intro. Error reports this code to the server first.
    /// </summary>
    public void ERROR_INVALID_ERROR()
    {
        this.ShowErrorPopup(920890002, 200, new System.Action(this.ChangeIntroScene), UISystemPopUp.ButtonTextCode.OK);
    }

    /// <summary>
    /// Uses its own message and passes 0, so no error-code line is added. OK still returns to
    /// intro.
    /// </summary>
    public void ERROR_INVALID_VERSION()
    {
        System.Action okAction = new System.Action(this.ChangeIntroScene);
        this.ShowErrorPopup(920890014, 0, okAction, UISystemPopUp.ButtonTextCode.OK);
    }

    /// <summary>
    /// The description is the command number set by ReceiveProcess. For command 3103, OK closes the
    /// other player's character info view and requests the friend list again. Any other command
    /// gets a plain notice with no action.
    /// </summary>
    public void ERROR_INVALID_ID(NetworkError error)
    {
        if (!(error.description == 3103.ToString()))
        {
            SystemPopupInfo info = new SystemPopupInfo(920801013, null, UISystemPopUp.ButtonTextCode.OK);
            UISystemPopUp.Show(info, false);
        }
        else
        {
            SystemPopupInfo info = new SystemPopupInfo(920868001, delegate
            {
                SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(UIOtherPlayerCharactersInfo.GetDefaultName(), null);
                ProtocolManager.Instance.friendProtocol.RequestGetFriendList(null);
            }, UISystemPopUp.ButtonTextCode.OK);
            UISystemPopUp.Show(info, false);
        }
    }

    /// <summary>
    /// Same split as ERROR_INVALID_ID, but both branches show the same message. Only the 3103
    /// branch adds the close-and-refresh action.
    /// </summary>
    public void ERROR_INVALID_USER(NetworkError error)
    {
        if (!(error.description == 3103.ToString()))
        {
            SystemPopupInfo info = new SystemPopupInfo(920801013, null, UISystemPopUp.ButtonTextCode.OK);
            UISystemPopUp.Show(info, false);
        }
        else
        {
            SystemPopupInfo info = new SystemPopupInfo(920801013, delegate
            {
                SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(UIOtherPlayerCharactersInfo.GetDefaultName(), null);
                ProtocolManager.Instance.friendProtocol.RequestGetFriendList(null);
            }, UISystemPopUp.ButtonTextCode.OK);
            UISystemPopUp.Show(info, false);
        }
    }

    public void ERROR_INVALID_PAGE()
    {
        SystemPopupInfo info = new SystemPopupInfo(920890006, null, UISystemPopUp.ButtonTextCode.OK);
        UISystemPopUp.Show(info, false);
    }

    /// <summary>
    /// Same split as ERROR_INVALID_ID, with its own message for the 3103 branch.
    /// </summary>
    public void ERROR_INVALID_CHARACTER(NetworkError error)
    {
        if (!(error.description == 3103.ToString()))
        {
            SystemPopupInfo info = new SystemPopupInfo(920801013, null, UISystemPopUp.ButtonTextCode.OK);
            UISystemPopUp.Show(info, false);
        }
        else
        {
            SystemPopupInfo info = new SystemPopupInfo(920868002, delegate
            {
                SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(UIOtherPlayerCharactersInfo.GetDefaultName(), null);
                ProtocolManager.Instance.friendProtocol.RequestGetFriendList(null);
            }, UISystemPopUp.ButtonTextCode.OK);
            UISystemPopUp.Show(info, false);
        }
    }

    /// <summary>
    /// Goes straight to SystemPopupInfo with the generic message, so no error number is appended as
    /// in the ShowErrorPopup handlers. OK returns to intro.
    /// </summary>
    public void ERROR_INVALID_ITEM()
    {
        SystemPopupInfo info = new SystemPopupInfo(920890002, new System.Action(this.ChangeIntroScene), UISystemPopUp.ButtonTextCode.OK);
        UISystemPopUp.Show(info, false);
    }

    public void ERROR_INVALID_SKILL()
    {
        SystemPopupInfo info = new SystemPopupInfo(920890002, new System.Action(this.ChangeIntroScene), UISystemPopUp.ButtonTextCode.OK);
        UISystemPopUp.Show(info, false);
    }

    public void ERROR_INVALID_POST()
    {
        SystemPopupInfo info = new SystemPopupInfo(920890002, new System.Action(this.ChangeIntroScene), UISystemPopUp.ButtonTextCode.OK);
        UISystemPopUp.Show(info, false);
    }

    /// <summary>
    /// Own message, but OK still returns to intro, like the generic fault popups.
    /// </summary>
    public void ERROR_INVALID_AUCTION()
    {
        SystemPopupInfo info = new SystemPopupInfo(920814002, new System.Action(this.ChangeIntroScene), UISystemPopUp.ButtonTextCode.OK);
        UISystemPopUp.Show(info, false);
    }

    public void ERROR_INVALID_EMPLOY()
    {
        SystemPopupInfo info = new SystemPopupInfo(920805003, new System.Action(this.ChangeIntroScene), UISystemPopUp.ButtonTextCode.OK);
        UISystemPopUp.Show(info, false);
    }

    /// <summary>
    /// OK only closes the popup. ERROR_NO_START_COUPON reuses this popup.
    /// </summary>
    public void ERROR_INVALID_COUPON()
    {
        SystemPopupInfo info = new SystemPopupInfo(920871002, null, UISystemPopUp.ButtonTextCode.OK);
        UISystemPopUp.Show(info, false);
    }

    /// <summary>
    /// OK returns to intro. ERROR_ALREADY_REGIST_USER shows the same message but leaves the scene
    /// as it is.
    /// </summary>
    public void ERROR_EXIST_ID()
    {
        SystemPopupInfo info = new SystemPopupInfo(920891001, new System.Action(this.ChangeIntroScene), UISystemPopUp.ButtonTextCode.OK);
        UISystemPopUp.Show(info, false);
    }

    public void ERROR_ALREADY_CONNECT()
    {
    }

    public void ERROR_ALREADY_LOGIN()
    {
    }

    public void ERROR_ALREADY_BLOCK()
    {
    }

    /// <summary>
    /// Fade-out warning with no button. RetCodeProcess uses it for both quest codes, so the reply
    /// is still processed as a success.
    /// </summary>
    public void ERROR_ALREADY_REWARDED_QUEST()
    {
        UISystemFadeOutPopUp.Warning(920890012, null, new string[0]);
    }

    /// <summary>
    /// Called from RetCodeProcess, and the scene stays as it is. The separate
    /// ERROR_NOT_ENOUGH_TICKET, reached through Error, shows number 512 and returns to intro.
    /// </summary>
    public void NOT_ENOUGH_TICKET()
    {
        UISystemFadeOutPopUp.Warning(920890012, null, new string[0]);
    }

    /// <summary>
    /// Uses Confirm instead of Warning, with its own message.
    /// </summary>
    public void NOT_ENOUGH_RED_TICKET()
    {
        UISystemFadeOutPopUp.Confirm(920841005, null, new string[0]);
    }

    /// <summary>
    /// The shop and gacha failures from here share one warning message and never change the scene.
    /// </summary>
    public void ERROR_SHOP_BUY_ITEM_FAILED()
    {
        UISystemFadeOutPopUp.Warning(920890012, null, new string[0]);
    }

    public void NOT_ENOUGHT_GACHA_MILEAGE()
    {
        UISystemFadeOutPopUp.Warning(920890012, null, new string[0]);
    }

    public void ERROR_GACHA_IS_COOLING()
    {
        UISystemFadeOutPopUp.Warning(920890012, null, new string[0]);
    }

    public void NOT_ENOUGH_CONSUMABLE_GACHA_COIN()
    {
        UISystemFadeOutPopUp.Warning(920890012, null, new string[0]);
    }

    public void INVALID_SHOP_ITEM_BUY_EQUEST()
    {
        UISystemFadeOutPopUp.Warning(920890012, null, new string[0]);
    }

    /// <summary>
    /// Warning with its own message. Nothing is refreshed.
    /// </summary>
    public void ERROR_ALREADY_SEND_STAMINA()
    {
        UISystemFadeOutPopUp.Warning(920815005, null, new string[0]);
    }

    /// <summary>
    /// Reached from both RetCodeProcess and Error. Either route only warns about the taken name.
    /// </summary>
    public void ERROR_ALREADY_NAME()
    {
        UISystemFadeOutPopUp.Warning(920860102, null, new string[0]);
    }

    /// <summary>
    /// Plain notice. OK only closes.
    /// </summary>
    public void ERROR_ALREADY_INVITE()
    {
        SystemPopupInfo info = new SystemPopupInfo(920821207, null, UISystemPopUp.ButtonTextCode.OK);
        UISystemPopUp.Show(info, false);
    }

    public void ERROR_ALREADY_EVENT()
    {
    }

    public void ERROR_ALREADY_REGISTRATE()
    {
    }

    /// <summary>
    /// The friend-list request is sent as soon as the popup is shown, not when OK is pressed.
    /// </summary>
    public void ERROR_ALREADY_FRIEND()
    {
        SystemPopupInfo info = new SystemPopupInfo(920821302, null, UISystemPopUp.ButtonTextCode.OK);
        UISystemPopUp.Show(info, false);
        ProtocolManager.Instance.friendProtocol.RequestGetFriendList(null);
    }

    public void ERROR_ALREADY_REWARD()
    {
        SystemPopupInfo info = new SystemPopupInfo(920890024, null, UISystemPopUp.ButtonTextCode.OK);
        UISystemPopUp.Show(info, false);
    }

    public void ERROR_ALREADY_COMPLETE()
    {
        SystemPopupInfo info = new SystemPopupInfo(920801006, null, UISystemPopUp.ButtonTextCode.OK);
        UISystemPopUp.Show(info, false);
    }

    /// <summary>
    /// OK leaves boss raid content. In the BossRaid scene it changes to Square; elsewhere it closes
    /// the boss raid UI and asks for raid info again with arguments 1 and 1. Three other handlers
    /// repeat this action with their own messages.
    /// </summary>
    public void ERROR_ALREADY_BRRREWARD()
    {
        SystemPopupInfo info = new SystemPopupInfo(920878016, delegate
        {
            if (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.BossRaid)
            {
                SingletonGameObjectBase<SceneManager>.Instance.ChangeState(SceneType.Square);
            }
            else
            {
                SingletonGameObjectBase<UIControlManager>.Instance.CloseUIContainer(UIBossRaid.GetDefaultName());
                SingletonGameObjectBase<ModeInfoManager>.Instance.RequestInforms(ModeInfoManager.ModeType.Raid, 1, 1);
            }
        }, UISystemPopUp.ButtonTextCode.OK);
        UISystemPopUp.Show(info, false);
    }

    public void ERROR_ALREADY_COUPON()
    {
        SystemPopupInfo info = new SystemPopupInfo(920871003, null, UISystemPopUp.ButtonTextCode.OK);
        UISystemPopUp.Show(info, false);
    }

    /// <summary>
    /// Shows number 500 and returns to intro. The numbered not-enough handlers use 500, 501, 503
    /// and 510 to 513.
    /// </summary>
    public void ERROR_NOT_ENOUGH_AMOUNT()
    {
        this.ShowErrorPopup(920890002, 500, new System.Action(this.ChangeIntroScene), UISystemPopUp.ButtonTextCode.OK);
    }

    public void ERROR_NOT_ENOUGH_GOLD()
    {
        this.ShowErrorPopup(920890002, 501, new System.Action(this.ChangeIntroScene), UISystemPopUp.ButtonTextCode.OK);
    }

    /// <summary>
    /// Does not show an error number. It opens the not-enough-gem popup with PopupGemShop as its
    /// action.
    /// </summary>
    public void ERROR_NOT_ENOUGH_CASH()
    {
        UISystemPopUp.ShowNotEnoughGem(new System.Action(UICashShop.PopupGemShop));
    }

    public void ERROR_NOT_ENOUGH_COIN()
    {
        this.ShowErrorPopup(920890002, 503, new System.Action(this.ChangeIntroScene), UISystemPopUp.ButtonTextCode.OK);
    }

    public void ERROR_NOT_ENOUGH_STAMINA()
    {
        this.ShowErrorPopup(920890002, 510, new System.Action(this.ChangeIntroScene), UISystemPopUp.ButtonTextCode.OK);
    }

    public void ERROR_NOT_ENOUGH_LEVEL()
    {
        this.ShowErrorPopup(920890002, 511, new System.Action(this.ChangeIntroScene), UISystemPopUp.ButtonTextCode.OK);
    }

    public void ERROR_NOT_ENOUGH_TICKET()
    {
        this.ShowErrorPopup(920890002, 512, new System.Action(this.ChangeIntroScene), UISystemPopUp.ButtonTextCode.OK);
    }

    public void ERROR_NOT_ENOUGH_BOX()
    {
        this.ShowErrorPopup(920890002, 513, new System.Action(this.ChangeIntroScene), UISystemPopUp.ButtonTextCode.OK);
    }

    /// <summary>
    /// Plain notice. Unlike most other not-enough codes, it keeps the current screen.
    /// </summary>
    public void ERROR_NOT_ENOUGH_COUNT()
    {
        SystemPopupInfo info = new SystemPopupInfo(920890023, null, UISystemPopUp.ButtonTextCode.OK);
        UISystemPopUp.Show(info, false);
    }

    /// <summary>
    /// Warning only, with its own message.
    /// </summary>
    public void ERROR_NOT_ENOUGH_NAME()
    {
        UISystemFadeOutPopUp.Warning(920860103, null, new string[0]);
    }

    /// <summary>
    /// OK refreshes the today shop container. ERROR_ALREADY_BUYITEM does the same with another
    /// message.
    /// </summary>
    public void ERROR_NOT_ENOUGH_REFRESHCOUNT()
    {
        SystemPopupInfo info = new SystemPopupInfo(920842003, delegate
        {
            SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UITodayShop.GetDefaultName());
        }, UISystemPopUp.ButtonTextCode.OK);
        UISystemPopUp.Show(info, false);
    }

    /// <summary>
    /// Same leave-boss-raid action as ERROR_ALREADY_BRRREWARD, with its own message.
    /// </summary>
    public void ERROR_CANT_PROCESS_THAT()
    {
        SystemPopupInfo info = new SystemPopupInfo(920878013, delegate
        {
            if (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.BossRaid)
            {
                SingletonGameObjectBase<SceneManager>.Instance.ChangeState(SceneType.Square);
            }
            else
            {
                SingletonGameObjectBase<UIControlManager>.Instance.CloseUIContainer(UIBossRaid.GetDefaultName());
                SingletonGameObjectBase<ModeInfoManager>.Instance.RequestInforms(ModeInfoManager.ModeType.Raid, 1, 1);
            }
        }, UISystemPopUp.ButtonTextCode.OK);
        UISystemPopUp.Show(info, false);
    }

    /// <summary>
    /// Shows number 601 and returns to intro. ERROR_CANT_LEVEL_UP uses 605 the same way.
    /// </summary>
    public void ERROR_CANT_CONNECT_SERVER()
    {
        this.ShowErrorPopup(920890002, 601, new System.Action(this.ChangeIntroScene), UISystemPopUp.ButtonTextCode.OK);
    }

    public void ERROR_CANT_SEND_POST()
    {
    }

    public void ERROR_CANT_DELETE_CHARACTER()
    {
        SystemPopupInfo info = new SystemPopupInfo(920860011, null, UISystemPopUp.ButtonTextCode.OK);
        UISystemPopUp.Show(info, false);
    }

    /// <summary>
    /// Sends the wait-list request right after showing the popup, without waiting for OK.
    /// </summary>
    public void ERROR_CANT_ACCEPT_INVITE()
    {
        SystemPopupInfo info = new SystemPopupInfo(920821105, null, UISystemPopUp.ButtonTextCode.OK);
        UISystemPopUp.Show(info, false);
        ProtocolManager.Instance.friendProtocol.RequestInformWait(null);
    }

    public void ERROR_CANT_LEVEL_UP()
    {
        this.ShowErrorPopup(920890002, 605, new System.Action(this.ChangeIntroScene), UISystemPopUp.ButtonTextCode.OK);
    }

    public void ERROR_CANT_SEND_INVITE()
    {
        SystemPopupInfo info = new SystemPopupInfo(920815026, null, UISystemPopUp.ButtonTextCode.OK);
        UISystemPopUp.Show(info, false);
    }

    public void ERROR_CANT_RECOMMEND_ME()
    {
        SystemPopupInfo info = new SystemPopupInfo(920873003, null, UISystemPopUp.ButtonTextCode.OK);
        UISystemPopUp.Show(info, false);
    }

    /// <summary>
    /// Shows 700 or 701 for the two count limits here and returns to intro. The other too-many
    /// codes below only show notices.
    /// </summary>
    public void ERROR_SO_MANY_PET()
    {
        this.ShowErrorPopup(920890002, 700, new System.Action(this.ChangeIntroScene), UISystemPopUp.ButtonTextCode.OK);
    }

    public void ERROR_SO_MANY_KATORY()
    {
        this.ShowErrorPopup(920890002, 701, new System.Action(this.ChangeIntroScene), UISystemPopUp.ButtonTextCode.OK);
    }

    public void ERROR_SO_MANY_INVITE()
    {
        SystemPopupInfo info = new SystemPopupInfo(920815015, null, UISystemPopUp.ButtonTextCode.OK);
        UISystemPopUp.Show(info, false);
    }

    public void ERROR_SO_MANY_MYFRIEND()
    {
        SystemPopupInfo info = new SystemPopupInfo(920821202, null, UISystemPopUp.ButtonTextCode.OK);
        UISystemPopUp.Show(info, false);
    }

    public void ERROR_SO_MANY_YOURFRIEND()
    {
        SystemPopupInfo info = new SystemPopupInfo(920821102, null, UISystemPopUp.ButtonTextCode.OK);
        UISystemPopUp.Show(info, false);
    }

    /// <summary>
    /// Warning only. The player stays where they are.
    /// </summary>
    public void ERROR_SO_MANY_RUNE()
    {
        UISystemFadeOutPopUp.Warning(920854101, null, new string[0]);
    }

    public void ERROR_SO_MANY_USER()
    {
    }

    public void ERROR_SO_MANY_CHANNEL()
    {
    }

    public void ERROR_SO_MANY_SENDREWARD()
    {
        SystemPopupInfo info = new SystemPopupInfo(920815004, null, UISystemPopUp.ButtonTextCode.OK);
        UISystemPopUp.Show(info, false);
    }

    public void ERROR_SO_MANY_DROPFRIEND()
    {
        SystemPopupInfo info = new SystemPopupInfo(920815008, null, UISystemPopUp.ButtonTextCode.OK);
        UISystemPopUp.Show(info, false);
    }

    public void ERROR_SO_MANY_COUPON()
    {
        SystemPopupInfo info = new SystemPopupInfo(920871006, null, UISystemPopUp.ButtonTextCode.OK);
        UISystemPopUp.Show(info, false);
    }

    /// <summary>
    /// Reuses the invalid-coupon popup, so both codes look the same to the player.
    /// </summary>
    public void ERROR_NO_START_COUPON()
    {
        this.ERROR_INVALID_COUPON();
    }

    public void ERROR_SO_MANY_USE_COUPON()
    {
        SystemPopupInfo info = new SystemPopupInfo(920871007, null, UISystemPopUp.ButtonTextCode.OK);
        UISystemPopUp.Show(info, false);
    }

    public void ERROR_SO_MANY_MEMBER()
    {
        SystemPopupInfo info = new SystemPopupInfo(920875051, null, UISystemPopUp.ButtonTextCode.OK);
        UISystemPopUp.Show(info, false);
    }

    /// <summary>
    /// OK first looks for a loading screen and destroys it if one is found, then forces the intro
    /// scene. The order keeps the loading screen from remaining over the new scene.
    /// </summary>
    public void ERROT_PROBLEM_OLDPACKET()
    {
        SystemPopupInfo info = new SystemPopupInfo(920890013, delegate
        {
            UICtnLoadingScene3 loadingScene = UnityEngine.Object.FindObjectOfType<UICtnLoadingScene3>();
            if (loadingScene != null)
            {
                SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(loadingScene.gameObject, 0f);
            }
            SingletonGameObjectBase<SceneManager>.Instance.AbsoluteChangeState(SceneType.Intro);
        }, UISystemPopUp.ButtonTextCode.OK);
        UISystemPopUp.Show(info, false);
    }

    /// <summary>
    /// Maintenance handler. error.data is parsed as JSON, and a popup appears only when it has a
    /// Message entry; otherwise the handler only logs.
    /// </summary>
    public void ERROR_PROBLEM_INSPECT(NetworkError error)
    {
        JSONNode inspectData = JSON.Parse(error.data);
        if (inspectData["Message"] == null)
        {
            Debug.LogError("inspectMessage is not contains");
            return;
        }
        string message = string.Empty;
        if (inspectData["Message"] != null)
        {
            message = Convert.ToString((string)inspectData["Message"]);
        }
        System.Action okAction = null;
        // OK quits the application, so no retry or scene change follows.
        okAction = delegate ()
        {
            Application.Quit();
        };
        // An empty Message falls back to the localized message. Otherwise the server text is shown
        // under the localized title.
        if (string.IsNullOrEmpty(message))
        {
            UISystemPopUp.Show(new SystemPopupInfo(920101003, okAction, UISystemPopUp.ButtonTextCode.OK), false);
        }
        else
        {
            UISystemPopUp.Show(new SystemPopupInfo(LocalizationUtil.GetSubTitle(920101003), message, okAction, null, UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode.None, null, null, -1, 0, null), false);
        }
    }

    /// <summary>
    /// Text comes from built-in constants rather than data-table codes. OK returns to intro.
    /// </summary>
    public void ERROR_PROBLEM_CERTIFY()
    {
        SystemPopupInfo info = new SystemPopupInfo(StringConstants.StringConst.DataException, StringConstants.StringConst.SensedHacking, new System.Action(this.ChangeIntroScene), null, UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode.None, null, null, -1, 0, null);
        UISystemPopUp.Show(info, false);
    }

    public void ERROR_PROBLEM_CREATE()
    {
    }

    /// <summary>
    /// Same reconnect popup as ERROR_ALREADY_KICK: reconnect title and text, OK to intro.
    /// </summary>
    public void ERROR_PROBLEM_SAMEPACKET()
    {
        SystemPopupInfo info = new SystemPopupInfo(StringConstants.StringConst.ReConnet, StringConstants.StringConst.ReConnetServer, new System.Action(this.ChangeIntroScene), null, StringConstants.StringConst.Ok, string.Empty, null, null, -1, 0, null);
        UISystemPopUp.Show(info, false);
    }

    /// <summary>
    /// Shows 122, and the next handler shows 123. Error reports both codes before calling these.
    /// </summary>
    public void ERROR_MYSQL_DATABASE()
    {
        this.ShowErrorPopup(920890002, 122, new System.Action(this.ChangeIntroScene), UISystemPopUp.ButtonTextCode.OK);
    }

    public void ERROR_MYSQL_DATANONE()
    {
        this.ShowErrorPopup(920890002, 123, new System.Action(this.ChangeIntroScene), UISystemPopUp.ButtonTextCode.OK);
    }

    /// <summary>
    /// Needs a block_date array with exactly one element. A missing entry, a non-array value or any
    /// other length only logs, and no popup is shown. The single element's text becomes the format
    /// argument of the chat-block message, and OK returns to intro.
    /// </summary>
    public void ERROR_BLOCK_CHAT(NetworkError error)
    {
        JSONNode blockData = JSON.Parse(error.data);
        if (blockData["block_date"] == null)
        {
            Debug.LogError("blockDate is not contains");
            return;
        }
        JSONArray blockDate = blockData["block_date"].AsArray;
        if (blockDate == null)
        {
            Debug.LogError("blockDate is null");
            return;
        }
        if (blockDate.Count != 1)
        {
            Debug.LogError("blockDate.Count != 1");
            return;
        }
        string mentCode = blockDate[0].ToString();
        SystemPopupInfo info = new SystemPopupInfo(StringConstants.StringConst.SystemPopup.BlockChatTitle, StringConstants.StringConst.SystemPopup.BlockChat, new System.Action(this.ChangeIntroScene), null, StringConstants.StringConst.Ok, string.Empty, null, new string[]
        {
            mentCode
        }, -1, 0, null);
        UISystemPopUp.Show(info, false);
    }

    public void ERROR_OUTSIDE_CONNECT(NetworkError error)
    {
    }

    /// <summary>
    /// Fixed message. OK returns to intro.
    /// </summary>
    public void ERROR_BLOCK_CHARACTER()
    {
        SystemPopupInfo info = new SystemPopupInfo(920892004, new System.Action(this.ChangeIntroScene), UISystemPopUp.ButtonTextCode.OK);
        UISystemPopUp.Show(info, false);
    }

    /// <summary>
    /// The NetworkError is not read; the same fixed message is shown each time, and OK returns to
    /// intro.
    /// </summary>
    public void ERROR_BLOCK_USER(NetworkError error)
    {
        SystemPopupInfo info = new SystemPopupInfo(920892001, new System.Action(this.ChangeIntroScene), UISystemPopUp.ButtonTextCode.OK);
        UISystemPopUp.Show(info, false);
    }

    /// <summary>
    /// Shows 800 or 801 for these two codes and returns to intro.
    /// </summary>
    public void ERROR_WRONG_VIP()
    {
        this.ShowErrorPopup(920890002, 800, new System.Action(this.ChangeIntroScene), UISystemPopUp.ButtonTextCode.OK);
    }

    public void ERROR_WRONG_GACHATYPE()
    {
        this.ShowErrorPopup(920890002, 801, new System.Action(this.ChangeIntroScene), UISystemPopUp.ButtonTextCode.OK);
    }

    public void ERROR_LOG_DATANONE()
    {
        this.ShowErrorPopup(920890002, 133, new System.Action(this.ChangeIntroScene), UISystemPopUp.ButtonTextCode.OK);
    }

    public void ERROR_MEM_CONNECT()
    {
        this.ShowErrorPopup(920890002, 141, new System.Action(this.ChangeIntroScene), UISystemPopUp.ButtonTextCode.OK);
    }

    public void ERROR_MEM_DATABASE()
    {
        this.ShowErrorPopup(920890002, 142, new System.Action(this.ChangeIntroScene), UISystemPopUp.ButtonTextCode.OK);
    }

    public void ERROR_MEM_DATANONE()
    {
        this.ShowErrorPopup(920890002, 143, new System.Action(this.ChangeIntroScene), UISystemPopUp.ButtonTextCode.OK);
    }

    public void ERROR_REDIS_CONNECT()
    {
        this.ShowErrorPopup(920890002, 151, new System.Action(this.ChangeIntroScene), UISystemPopUp.ButtonTextCode.OK);
    }

    public void ERROR_REDIS_DATABASE()
    {
        this.ShowErrorPopup(920890002, 152, new System.Action(this.ChangeIntroScene), UISystemPopUp.ButtonTextCode.OK);
    }

    public void ERROR_MONGO_CONNECT()
    {
        this.ShowErrorPopup(920890002, 160, new System.Action(this.ChangeIntroScene), UISystemPopUp.ButtonTextCode.OK);
    }

    public void ERROR_INVALID_CHANNEL()
    {
    }

    /// <summary>
    /// Same leave-boss-raid action as ERROR_ALREADY_BRRREWARD, with its own message.
    /// </summary>
    public void ERROR_INVALID_DATATABLE()
    {
        SystemPopupInfo info = new SystemPopupInfo(920878017, delegate
        {
            if (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.BossRaid)
            {
                SingletonGameObjectBase<SceneManager>.Instance.ChangeState(SceneType.Square);
            }
            else
            {
                SingletonGameObjectBase<UIControlManager>.Instance.CloseUIContainer(UIBossRaid.GetDefaultName());
                SingletonGameObjectBase<ModeInfoManager>.Instance.RequestInforms(ModeInfoManager.ModeType.Raid, 1, 1);
            }
        }, UISystemPopUp.ButtonTextCode.OK);
        UISystemPopUp.Show(info, false);
    }

    /// <summary>
    /// Shows 219 here and 220 for league type. Error reports both codes first.
    /// </summary>
    public void ERROR_INVALID_RUNE()
    {
        this.ShowErrorPopup(920890002, 219, new System.Action(this.ChangeIntroScene), UISystemPopUp.ButtonTextCode.OK);
    }

    public void ERROR_INVALID_LEAGUETYPE()
    {
        this.ShowErrorPopup(920890002, 220, new System.Action(this.ChangeIntroScene), UISystemPopUp.ButtonTextCode.OK);
    }

    /// <summary>
    /// The wrong-id and wrong-name codes share the plain notice used by the non-3103 branch of the
    /// invalid-id handlers.
    /// </summary>
    public void ERROR_WRONG_ID()
    {
        SystemPopupInfo info = new SystemPopupInfo(920801013, null, UISystemPopUp.ButtonTextCode.OK);
        UISystemPopUp.Show(info, false);
    }

    public void ERROR_WRONG_NAME()
    {
        SystemPopupInfo info = new SystemPopupInfo(920801013, null, UISystemPopUp.ButtonTextCode.OK);
        UISystemPopUp.Show(info, false);
    }

    /// <summary>
    /// Reached when the server answers that a purchase is already complete. The product ID is read
    /// before it is cleared, then passed to ConsumePurchase. No popup is shown.
    /// </summary>
    public void ERROR_PURCHASE_COMPLETE()
    {
        string lastAuthRequestProductID = this.purchaseProtocol.GetLastAuthRequestProductID();
        this.purchaseProtocol.ClearLastAuthRequestProductID();
        SingletonGameObjectBase<PurchaseManager>.Instance.ConsumePurchase(lastAuthRequestProductID);
    }

    public void ERROR_PURCHASE_PRODUCT()
    {
    }

    public void ERROR_PURCHASE()
    {
    }

    public void ERROR_PURCHASE_TSTORE()
    {
    }

    /// <summary>
    /// OK button of the withdrawal popup. It asks the server to cancel the withdrawal and, only on
    /// success, logs in again with the info from UICtnLogin. On failure nothing more happens.
    /// </summary>
    public void WithdrawalOk()
    {
        ProtocolManager.Instance.userProtocol.RequestCancelWithdrawer(delegate (bool isSuccess)
        {
            if (isSuccess)
            {
                ProtocolManager.Instance.userProtocol.RequestLogin(UICtnLogin.CallGetInfo(true), UICtnLogin.CallGetInfo(false), null);
            }
        });
    }

    /// <summary>
    /// Cancel button of the withdrawal popup. It shows the rejoin message, and closing that message
    /// forces the intro scene.
    /// </summary>
    public void WithdrawalCancel()
    {
        SystemPopupInfo info = new SystemPopupInfo(StringConstants.StringConst.RejoinTitle, StringConstants.StringConst.RejoinMent, delegate
        {
            SingletonGameObjectBase<SceneManager>.Instance.AbsoluteChangeState(SceneType.Intro);
        }, null, StringConstants.StringConst.Ok, string.Empty, null, null, -1, 0, null);
        UISystemPopUp.Show(info, false);
    }

    /// <summary>
    /// Two-button popup. OK runs WithdrawalOk, which cancels the withdrawal and logs back in;
    /// Cancel runs WithdrawalCancel.
    /// </summary>
    public void ERROR_WITHDRAWAL_USER()
    {
        SystemPopupInfo info = new SystemPopupInfo(StringConstants.StringConst.WidrawalTitle, StringConstants.StringConst.WidrawalMent, new System.Action(this.WithdrawalOk), new System.Action(this.WithdrawalCancel), StringConstants.StringConst.Ok, StringConstants.StringConst.Cancel, null, null, -1, 0, null);
        UISystemPopUp.Show(info, false);
    }

    /// <summary>
    /// Same message as ERROR_EXIST_ID, but OK only closes.
    /// </summary>
    public void ERROR_ALREADY_REGIST_USER()
    {
        SystemPopupInfo info = new SystemPopupInfo(920891001, null, UISystemPopUp.ButtonTextCode.OK);
        UISystemPopUp.Show(info, false);
    }

    public void ERROR_ALREADY_BUYITEM()
    {
        SystemPopupInfo info = new SystemPopupInfo(920842007, delegate
        {
            SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UITodayShop.GetDefaultName());
        }, UISystemPopUp.ButtonTextCode.OK);
        UISystemPopUp.Show(info, false);
    }

    public void ERROR_INVALID_NPSN()
    {
    }

    private void NPTokenRejectProcess()
    {
    }

    private void KakaoLogoutComplete(bool isSuccess)
    {
        SingletonGameObjectBase<SceneManager>.Instance.AbsoluteChangeState(SceneType.Intro);
    }

    /// <summary>
    /// Same reconnect popup as ERROR_PROBLEM_SAMEPACKET. OK forces intro.
    /// </summary>
    private void ERROR_ALREADY_KICK()
    {
        SystemPopupInfo info = new SystemPopupInfo(StringConstants.StringConst.ReConnet, StringConstants.StringConst.ReConnetServer, new System.Action(this.ChangeIntroScene), null, StringConstants.StringConst.Ok, string.Empty, null, null, -1, 0, null);
        UISystemPopUp.Show(info, false);
    }

    /// <summary>
    /// The guild notices from here only show a message and keep the current screen, except
    /// ERROR_INVALID_GOLD.
    /// </summary>
    private void ERROR_ALREADY_GUILD()
    {
        SystemPopupInfo info = new SystemPopupInfo(920875044, null, UISystemPopUp.ButtonTextCode.OK);
        UISystemPopUp.Show(info, false);
    }

    private void ERROR_ALREADY_GUILDOFFER()
    {
        SystemPopupInfo info = new SystemPopupInfo(920275503, null, UISystemPopUp.ButtonTextCode.OK);
        UISystemPopUp.Show(info, false);
    }

    private void ERROR_ALREADY_GUILDCLOSE()
    {
        SystemPopupInfo info = new SystemPopupInfo(920875015, null, UISystemPopUp.ButtonTextCode.OK);
        UISystemPopUp.Show(info, false);
    }

    private void ERROR_ALREADY_GUILDNAME()
    {
        SystemPopupInfo info = new SystemPopupInfo(920875004, null, UISystemPopUp.ButtonTextCode.OK);
        UISystemPopUp.Show(info, false);
    }

    /// <summary>
    /// Unlike the guild notices around it, OK returns to intro.
    /// </summary>
    private void ERROR_INVALID_GOLD()
    {
        SystemPopupInfo info = new SystemPopupInfo(920890004, new System.Action(this.ChangeIntroScene), UISystemPopUp.ButtonTextCode.OK);
        UISystemPopUp.Show(info, false);
    }

    private void ERROR_INVALID_GUILD()
    {
        SystemPopupInfo info = new SystemPopupInfo(920875045, null, UISystemPopUp.ButtonTextCode.OK);
        UISystemPopUp.Show(info, false);
    }

    private void ERROR_INVALID_GUILDOFFER()
    {
        SystemPopupInfo info = new SystemPopupInfo(920875048, null, UISystemPopUp.ButtonTextCode.OK);
        UISystemPopUp.Show(info, false);
    }

    private void ERROR_INVALID_MEMBER()
    {
        SystemPopupInfo info = new SystemPopupInfo(920875050, null, UISystemPopUp.ButtonTextCode.OK);
        UISystemPopUp.Show(info, false);
    }

    /// <summary>
    /// Same leave-boss-raid action as ERROR_ALREADY_BRRREWARD, with its own message.
    /// </summary>
    private void ERROR_INVALID_RAIDSEQ()
    {
        SystemPopupInfo info = new SystemPopupInfo(920878014, delegate
        {
            if (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.BossRaid)
            {
                SingletonGameObjectBase<SceneManager>.Instance.ChangeState(SceneType.Square);
            }
            else
            {
                SingletonGameObjectBase<UIControlManager>.Instance.CloseUIContainer(UIBossRaid.GetDefaultName());
                SingletonGameObjectBase<ModeInfoManager>.Instance.RequestInforms(ModeInfoManager.ModeType.Raid, 1, 1);
            }
        }, UISystemPopUp.ButtonTextCode.OK);
        UISystemPopUp.Show(info, false);
    }

    /// <summary>
    /// The four permission codes share one message.
    /// </summary>
    private void ERROR_CANT_PERMIT_GUILDOFFER()
    {
        SystemPopupInfo info = new SystemPopupInfo(920875046, null, UISystemPopUp.ButtonTextCode.OK);
        UISystemPopUp.Show(info, false);
    }

    private void ERROR_CANT_PERMIT_GUILDDENY()
    {
        SystemPopupInfo info = new SystemPopupInfo(920875046, null, UISystemPopUp.ButtonTextCode.OK);
        UISystemPopUp.Show(info, false);
    }

    private void ERROR_CANT_PERMIT_GUILDEXPEL()
    {
        SystemPopupInfo info = new SystemPopupInfo(920875046, null, UISystemPopUp.ButtonTextCode.OK);
        UISystemPopUp.Show(info, false);
    }

    private void ERROR_CANT_PERMIT_GUILDGRADE()
    {
        SystemPopupInfo info = new SystemPopupInfo(920875046, null, UISystemPopUp.ButtonTextCode.OK);
        UISystemPopUp.Show(info, false);
    }

    private void ERROR_CANT_LEAVE_GUILDMASTER()
    {
        SystemPopupInfo info = new SystemPopupInfo(920875022, null, UISystemPopUp.ButtonTextCode.OK);
        UISystemPopUp.Show(info, false);
    }

    private void ERROR_CANT_DELETE_INGUILD()
    {
        SystemPopupInfo info = new SystemPopupInfo(920870009, null, UISystemPopUp.ButtonTextCode.OK);
        UISystemPopUp.Show(info, false);
    }

    private void ERROR_CANT_EXPEL_MYSELF()
    {
    }

    private void ERROR_CANT_OFFER_24H()
    {
        SystemPopupInfo info = new SystemPopupInfo(920875013, null, UISystemPopUp.ButtonTextCode.OK);
        UISystemPopUp.Show(info, false);
    }

    /// <summary>
    /// Plain notice with its own message. OK only closes.
    /// </summary>
    private void ERROR_MOD_SETTLEMENTING()
    {
        SystemPopupInfo info = new SystemPopupInfo(920833002, null, UISystemPopUp.ButtonTextCode.OK);
        UISystemPopUp.Show(info, false);
    }

    /// <summary>
    /// Clears the static cache before destroying the GameObject, so Instance stops returning this
    /// object. The next access finds or creates another component and initializes it.
    /// </summary>
    public void Release()
    {
        _instance = null;
        Destroy(gameObject);
    }

    /// <summary>
    /// Does nothing when no instance is cached. Otherwise it clears the cache and destroys the
    /// cached component's GameObject through Release.
    /// </summary>
    public static void ReleaseInstance()
    {
        if (_instance != null)
        {
            _instance.Release();
        }
    }
}
