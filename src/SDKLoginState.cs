using NtUniSdk.Unity3d;

/// <summary>
/// Signs in through the SDK and the game server; once the server accepts the session (or the
/// login after a withdrawal is cancelled, ProtocolManager.WithdrawalOk), the intro offers the
/// SDK's account centre and the server list is fetched from the game-login server for the player
/// to pick a server.
/// </summary>
public class SDKLoginState : IntroStateBase
{
    private bool _isConnecting;
    private bool _isReceivedServerList;

    public SDKLoginState(IntroMain owner) : base(owner)
    {
    }

    public override void Enter()
    {
        _isConnecting = false;
        _isReceivedServerList = false;
        SingletonBase<ZenvaLorAccessManager>.Instance.Access(null);
    }

    public override void Update()
    {
        if (!_isConnecting && SingletonBase<GameInfo>.Instance._IsLogin)
        {
            _isConnecting = true;
            OnLoginDone();
        }
        if (_isReceivedServerList)
        {
            _owner.ChangeState(IntroMain.IntroStep.SelectServer);
        }
    }

    private void OnLoginDone()
    {
        UIIntroMain uiIntroMain = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIIntroMain.GetDefaultName()) as UIIntroMain;
        if (uiIntroMain != null)
        {
            uiIntroMain.ShowAccountCenterBtn(true);
        }
        SingletonGameObjectBase<SdkU3dCallbackMessage>.Instance.ConnectServer(WebCommunicator.GameLoginURL(), WebCommunicator.GameLoginPort(), -1, () => { _isReceivedServerList = true; });
    }
}
