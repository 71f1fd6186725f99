/// <summary>
/// Binds one server row to a ServerInfo and shows its display name and a state sprite. Awake binds
/// the child widgets before Setup runs. Tapping the row's radio button stores its ServerInfo as the
/// current selection in ServerListManager and closes the full server list if that container is
/// open.
/// </summary>
public class UIServerInfo : UIContainerRoot
{
    #region Fields
    protected UIRadioBtn _btnServerInfo;
    protected PackedSprite _imgServerState;
    protected SpriteText _txtServerName;

    private ServerInfo _serverInfo;
    #endregion

    #region Properties

    #endregion
    #region Methods
    public static string GetDefaultName()
    {
        return "UIServerInfo";
    }

    /// <summary>
    /// Loads the row prefab by resource id, parents it under target at the given local offset with
    /// unit scale, and fills it through Setup.
    /// </summary>
    public static UIServerInfo Create(UnityEngine.Transform target, UnityEngine.Vector3 offset, ServerInfo info)
    {
        UnityEngine.GameObject rootObj = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(980002, null, true) as UnityEngine.GameObject;

        rootObj.transform.parent = target;
        rootObj.transform.localPosition = offset;
        rootObj.transform.localScale = new UnityEngine.Vector3(1.0f, 1.0f, 1.0f);

        UIServerInfo serverInfo = rootObj.GetComponent<UIServerInfo>();
        serverInfo.Setup(info);

        return null;
    }

    /// <summary>
    /// Binding children in Awake means they exist before Create calls Setup on the loaded object.
    /// </summary>
    void Awake()
    {
        SetChild();
    }

    protected void SetChild()
    {
        _btnServerInfo = FindChildComponent<UIRadioBtn>(transform, "_btnServerInfo");
        _btnServerInfo.SetInputDelegate(OnClickServerBtn);
        // Puts the button in radio group 20, shared with other buttons that use that group number.
        _btnServerInfo.SetGroup(20);
        _imgServerState = FindChildComponent<PackedSprite>(transform, "_imgServerState");
        _txtServerName = FindChildComponent<SpriteText>(transform, "_txtServerName");
    }

    /// <summary>
    /// A null info is still stored, but the name text and state sprite keep whatever they showed
    /// before.
    /// </summary>
    public void Setup(ServerInfo info)
    {
        _serverInfo = info;
        if(_serverInfo != null)
        {
            _txtServerName.Text =_serverInfo.display_name;
            // The server state enum value is used directly as the animation index, so its values
            // must match the sprite's animation order.
            _imgServerState.PlayAnim((int)_serverInfo.server_state);
        }
    }

    void OnClickServerBtn(ref POINTER_INFO ptr)
    {
        if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            // Records the selection before closing the list, so code reacting to the close can
            // read CurSelectInfo.
            SingletonBase<ServerListManager>.Instance.CurSelectInfo = _serverInfo;
            if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIServerList.GetDefaultName()) == true)
            {
                UIServerList serverList = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIServerList.GetDefaultName()) as UIServerList;
                if (serverList != null)
                {
                    serverList.CloseTotalServer();
                }
            }   
            
        }
    }
    #endregion
}
