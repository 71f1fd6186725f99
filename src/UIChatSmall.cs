/// <summary>
/// The small chat of the village and the fields (ChatManager's small size, view 351073): the last
/// chat line, and a tap on it opens the large chat window in its place, as the large one's close
/// button goes back to the small size.
/// </summary>
public class UIChatSmall : UIContainerBase, IChat
{
    protected SpriteText _txtChat;

    public static string GetDefaultName()
    {
        return "UIChatSmall";
    }

    public static UIChatSmall Create()
    {
        UIChatSmall ui = Create<UIChatSmall>(GetDefaultName(), 351073, false, null);
        ui.Open();
        return ui;
    }

    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = false;
    }

    protected override void SetChild()
    {
        UIButton btnChat = AddInputDelegate<UIButton>(transform, "_btnChat", OnClickChat);
        _txtChat = FindChildComponent<SpriteText>(btnChat.transform, "_txtChat");
    }

    protected override void CloseProccess()
    {
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
    }

    public void InsertChat(Chat.ChatTab tab, ChatInfo info)
    {
        _txtChat.Text = string.IsNullOrEmpty(info._Name) ? info._Message : info._Name + " : " + info._Message;
    }

    public void Destroy()
    {
        Close();
    }

    public void SetActive(bool active)
    {
        gameObject.SetActive(active);
    }

    public void SetEnableNewSecret(bool isEnable)
    {
    }

    public void SetEnableNewGuild(bool isEnable)
    {
    }

    private void OnClickChat(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            PlayUISound(UIConstants.UISound.button_basic);
            SingletonGameObjectBase<ChatManager>.Instance.ChangeSize(Chat.ChatSize.Large, true);
        }
    }
}
