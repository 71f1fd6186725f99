/// <summary>
/// Popup about a character picked in the chat: its name and class, closed by a tap.
/// </summary>
public class UIChatCharacterInfo : UIContainerBase
{
    protected SpriteText _txtName;

    public int _userSeq;
    public int _charSeq;
    public int _classCode;
    public string _nickName = string.Empty;

    public static string GetDefaultName()
    {
        return "UIChatCharacterInfo";
    }

    public static UIChatCharacterInfo Create(int userSeq, int charSeq, int classCode, string nickName)
    {
        UIChatCharacterInfo ui = Create<UIChatCharacterInfo>(GetDefaultName(), 351205, false);
        ui.Setup(userSeq, charSeq, classCode, nickName);
        return ui;
    }

    protected override void SetActivatedInputBack()
    {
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
    }

    protected override void CloseProccess()
    {
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
    }

    public void Setup(int userSeq, int charSeq, int classCode, string nickName)
    {
        _userSeq = userSeq;
        _charSeq = charSeq;
        _classCode = classCode;
        _nickName = nickName;
        _txtName.Text = nickName;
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
