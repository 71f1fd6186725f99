/// <summary>
/// Popup about a character picked in the chat: its name; as the user menu of the square
/// (UISquareSelectUserMenu) it offers the character's info (modeProtocol 161100, which opens the
/// other player's windows) and a whisper to it, and closes by a tap.
/// </summary>
public class UIChatCharacterInfo : UIContainerBase
{
    protected SpriteText _txtName;

    /// <summary>
    /// Filled by Setup; the info request sends _charSeq.
    /// </summary>
    public int _userSeq;
    public int _charSeq;
    public int _classCode;
    /// <summary>
    /// Target of a whisper; it stays empty until Setup runs.
    /// </summary>
    public string _nickName = string.Empty;

    public static string GetDefaultName()
    {
        return "UIChatCharacterInfo";
    }

    public static UIChatCharacterInfo Create(int userSeq, int charSeq, int classCode, string nickName)
    {
        // Setup also opens the popup, so the returned instance is already showing the name.
        UIChatCharacterInfo ui = Create<UIChatCharacterInfo>(GetDefaultName(), 351205, false);
        ui.Setup(userSeq, charSeq, classCode, nickName);
        return ui;
    }

    protected override void SetActivatedInputBack()
    {
        // With this flag set, the manager's InputBack can pass the back key to this popup.
        _IsActivatedInputBack = true;
    }

    protected override void _Awake()
    {
        BackStepUI();
    }

    protected override void SetChild()
    {
        _txtName = FindChildComponent<SpriteText>(transform, "_txtName");
        AddInputDelegate<UIButton>(transform, "_btnClose", OnClickClose);
        AddInputDelegate<UIButton>(transform, "_btnInfo", OnClickInfo);
        AddInputDelegate<UIButton>(transform, "_btnWhisper", OnClickWhisper);
    }

    private void OnClickInfo(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            PlayUISound(UIConstants.UISound.button_basic);
            // The request goes out by character sequence, and the popup closes at once without
            // waiting for the reply.
            ProtocolManager.Instance.modeProtocol.RequestOtherPlayerList(_charSeq);
            Close();
        }
    }

    private void OnClickWhisper(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            PlayUISound(UIConstants.UISound.button_basic);
            UIChatLarge chatLarge = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIChatLarge.GetDefaultName()) as UIChatLarge;
            // The whisper only works while the large chat window is registered. It switches that
            // window to the secret tab, addressed to this nickname. Otherwise the tap just closes
            // the popup.
            if (chatLarge != null)
            {
                chatLarge.SetAttribute(Chat.ChatTab.Secret, _nickName);
            }
            Close();
        }
    }

    protected override void CloseProccess()
    {
        // Closing destroys the container, so each Create builds a new popup.
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
    }

    public void Setup(int userSeq, int charSeq, int classCode, string nickName)
    {
        _userSeq = userSeq;
        _charSeq = charSeq;
        _classCode = classCode;
        _nickName = nickName;
        // The nickname is stored for whispers and also shown as given in the name label.
        _txtName.Text = nickName;
        // Open is the last step, after every field has been set.
        Open();
    }

    private void OnClickClose(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            PlayUISound(UIConstants.UISound.button_basic);
            Close();
        }
    }
}
