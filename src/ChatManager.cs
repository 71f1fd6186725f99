using Nettention.Proud;

/// <summary>
/// Keeps the chat lines of every tab, shows them in the chat window that is open (the large one,
/// UIChatLarge), and sends the hero's lines: the megaphone to the world chat server, whispers and
/// square lines through the channel connection. Lines arriving from the servers come in through
/// the Received methods and ChatUtil.
/// </summary>
public class ChatManager : SingletonGameObjectBase<ChatManager>
{
    /// <summary>
    /// Item code of the megaphone, the consumable that a world chat line costs.
    /// </summary>
    public static readonly int _MegaPhoneCode = UICashShopExpendSlotBase._MegaPhoneCode;

    /// <summary>
    /// Text code whose text, found in a megaphone line during the chatting event, enters the event.
    /// </summary>
    public static readonly int _MegaphoneEventComparerTextCode = 920263501;

    /// <summary>
    /// Realtime (seconds since start) until which the hero may not chat; 0 when not blocked.
    /// </summary>
    public static float _BlockTimeSeconds = 0f;

    public Chat.ChatTab _CurTab = Chat.ChatTab.WorldChat;

    public ChatLogList _ChatLogList { get; private set; }

    public bool _IsNewSecret { get; private set; }

    public bool _IsNewGuild { get; private set; }

    public bool _IsMegaphoneEventTarget { get; private set; }

    public Chat.ChatSize _CurSize { get; private set; }

    public SceneType _EnterSceneType { get; private set; }

    private IChat _chatUI = null;

    protected override void _Awake()
    {
        _ChatLogList = new ChatLogList();
        _CurSize = Chat.ChatSize.None;
    }

    /// <summary>
    /// Called when a scene with chat starts. Square lines belong to the square's channel, so they
    /// are dropped when a scene other than the square is entered. The window of the scene before
    /// went with that scene's screens (UIControlManager.Cleans), so it is let go, as a stage lets go
    /// of its own when it ends (StageController), and the scene opens its window anew.
    /// </summary>
    public void Enter(SceneType sceneType)
    {
        DestroyUI();
        if (sceneType != SceneType.Square)
        {
            _ChatLogList.Clear(Chat.ChatTab.Square);
        }
        _EnterSceneType = sceneType;
    }

    /// <summary>
    /// Opens the chat window of the size: the large window (UIChatLarge) or the small line that
    /// opens it (UIChatSmall).
    /// </summary>
    public void CreateUI(Chat.ChatSize size, bool isVisible)
    {
        if (_chatUI == null && size == Chat.ChatSize.Large)
        {
            _chatUI = UIChatLarge.Create();
        }
        else if (_chatUI == null && size == Chat.ChatSize.Small)
        {
            _chatUI = UIChatSmall.Create();
        }
        if (_chatUI != null)
        {
            _chatUI.SetActive(isVisible);
        }
        _CurSize = size;
    }

    public void ChangeSize(Chat.ChatSize size, bool isVisible)
    {
        if (_CurSize == size && _chatUI != null)
        {
            if (_chatUI != null)
            {
                _chatUI.SetActive(isVisible);
            }
            return;
        }
        DestroyUI();
        CreateUI(size, isVisible);
    }

    public void DestroyUI()
    {
        if (_chatUI != null)
        {
            IChat ui = _chatUI;
            _chatUI = null;
            ui.Destroy();
        }
        _CurSize = Chat.ChatSize.None;
    }

    /// <summary>
    /// Keeps the line in the tab's log and shows it in the open window. A whisper or guild line
    /// arriving while its tab is not shown raises the tab's new mark.
    /// </summary>
    public void InsertMessage(Chat.ChatTab tab, ChatInfo info)
    {
        if (info == null)
        {
            return;
        }

        _ChatLogList.Add(tab, info);

        if (_chatUI != null)
        {
            _chatUI.InsertChat(tab, info);
        }

        if (tab != _CurTab || _chatUI == null)
        {
            if (info._Type == Chat.MessageType.Secret)
            {
                SetNewSecret(true);
            }
            else if (info._Type == Chat.MessageType.GuildChat && tab == Chat.ChatTab.Guild)
            {
                SetNewGuild(true);
            }
        }
    }

    /// <summary>
    /// The notices shown once when the village is first entered after choosing a character.
    /// </summary>
    public void InsertDefaultMessage()
    {
        ChatUtil.InsertBlockRule();
        ChatUtil.InsertNoticeMegaphone();
        ChatUtil.InsertNoticeSecret();
        ChatUtil.InsertNoticeChannel();
    }

    public void SetNewSecret(bool isNew)
    {
        _IsNewSecret = isNew;
        if (_chatUI != null)
        {
            _chatUI.SetEnableNewSecret(isNew);
        }
    }

    public void SetNewGuild(bool isNew)
    {
        _IsNewGuild = isNew;
        if (_chatUI != null)
        {
            _chatUI.SetEnableNewGuild(isNew);
        }
    }

    public void SetMegaphoneTarget(bool isTarget)
    {
        _IsMegaphoneEventTarget = isTarget;
    }

    private static string HeroName()
    {
        Hero hero = SingletonGameObjectBase<CharacterManager>.Instance._Hero;
        return hero == null ? string.Empty : hero._Info._Name;
    }

    /// <summary>
    /// True, after showing the block notice, while the hero is blocked from chatting.
    /// </summary>
    private static bool IsBlocked()
    {
        if (_BlockTimeSeconds > UnityEngine.Time.realtimeSinceStartup)
        {
            ChatUtil.InsertBlock();
            return true;
        }
        return false;
    }

    private static int GetMegaphoneCount()
    {
        Inventory inventory = SingletonBase<ItemManager>.Instance.GetInventory(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
        if (inventory == null)
        {
            return 0;
        }

        int count = 0;
        System.Collections.Generic.List<ItemBase> itemList = inventory.GetItemList();
        for (int i = 0; i < itemList.Count; ++i)
        {
            if (itemList[i]._ItemCode == _MegaPhoneCode)
            {
                count += itemList[i]._Amount;
            }
        }
        return count;
    }

    /// <summary>
    /// A world chat line costs a megaphone: without one the megaphone notice is shown instead. The
    /// line comes back from the world chat server (NotifyMegaphone), which uses up the item.
    /// </summary>
    public void SendChatMegaPhone(string message)
    {
        if (string.IsNullOrEmpty(message) || IsBlocked())
        {
            return;
        }
        if (GetMegaphoneCount() <= 0)
        {
            ChatUtil.InsertNoticeMegaphone();
            return;
        }

        WorldChatNetClient client = SingletonGameObjectBase<WorldChatNetClient>.Instance;
        if (!client._IsConnected)
        {
            return;
        }
        client._C2SProxy.RequestMegaphone(HostID.HostID_Server, RmiContext.ReliableSend, HeroName(), WordFilterManager.Instance.Replace(message));
    }

    /// <summary>
    /// Whispers to the named character through the channel server and shows the hero's own line.
    /// </summary>
    public void SendChatSecret(string message, string toName)
    {
        if (string.IsNullOrEmpty(message) || string.IsNullOrEmpty(toName) || IsBlocked())
        {
            return;
        }

        string heroName = HeroName();
        if (toName == heroName)
        {
            ChatUtil.InsertSecretForMe();
            return;
        }

        string filtered = WordFilterManager.Instance.Replace(message);
        SingletonGameObjectBase<ChannelNetClient>.Instance.RequestSecret(toName, heroName, filtered);
        InsertMessage(Chat.ChatTab.Secret, ChatInfo.CreateInfo(toName, filtered, Chat.MessageType.SecretMyChat));
    }

    /// <summary>
    /// Guild lines have no connection to go out on (GuildNetClient connects nowhere), so the line
    /// is only shown in the guild tab.
    /// </summary>
    public void SendChatGuild(string message)
    {
        if (string.IsNullOrEmpty(message) || IsBlocked())
        {
            return;
        }
        InsertMessage(Chat.ChatTab.Guild, GuildChatInfo.CreateInfo((int)Chat.ChatGuildMemberGrade.Member, HeroName(), WordFilterManager.Instance.Replace(message), Chat.MessageType.GuildChat));
    }

    /// <summary>
    /// Tells the world chat server that the hero got the item at the place, and shows the notice.
    /// </summary>
    public void SendGetItem(string place, ItemBase item)
    {
        if (item == null)
        {
            return;
        }

        string heroName = HeroName();
        WorldChatNetClient client = SingletonGameObjectBase<WorldChatNetClient>.Instance;
        if (client._IsConnected)
        {
            client._C2SProxy.RequestGetItem(HostID.HostID_Server, RmiContext.ReliableSend, heroName, item._ItemCode.ToString(), place);
        }

        string text = LocalizationUtil.GetMent((int)Chat.MessageType.GetItem);
        text = GameUtil.InsertName(text, Chat.ChatColor._SystemUserNick + heroName + Chat.ChatColor._System);
        text = GameUtil.InsertName(text, Chat.ChatColor._SystemStage + place + Chat.ChatColor._System);
        InsertMessage(Chat.ChatTab.WorldChat, ChatInfo.CreateInfo(heroName, Chat.ChatColor._System + text, item, Chat.MessageType.GetItem));
    }

    public void ReceivedSecret(string fromName, string message)
    {
        InsertMessage(Chat.ChatTab.Secret, ChatInfo.CreateInfo(fromName, message, Chat.MessageType.Secret));
    }

    public void ReceivedSquare(string name, string message)
    {
        ChatUtil.InsertSquare(name, message);
    }

    public void ReceivedCreateGuild(string guildName, string masterName)
    {
        ChatUtil.InsertCreateGuild(guildName, masterName);
    }

    /// <summary>
    /// A new square channel: the old channel's lines go, and the notice of the new one is shown.
    /// </summary>
    public void ReceivedJoinChannel(int channel)
    {
        _ChatLogList.Clear(Chat.ChatTab.Square);
        ChatUtil.InsertNoticeSquare();
        UIChatLarge ui = _chatUI as UIChatLarge;
        if (ui != null)
        {
            ui.Refresh();
        }
    }
}
