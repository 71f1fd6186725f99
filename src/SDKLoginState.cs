using NtUniSdk.Unity3d;

/// <summary>
/// Signs in through the SDK and the game server; once the server accepts the session, the
/// server list is fetched from the game-login server and the player picks a server.
/// </summary>
public class SDKLoginState : IntroStateBase
{
    private bool _isReceivedServerList;

    public SDKLoginState(IntroMain owner) : base(owner)
    {
    }

    public override void Enter()
    {
        _isReceivedServerList = false;
        SingletonBase<ZenvaLorAccessManager>.Instance.Access(OnLoginDone);
    }

    public override void Update()
    {
        if (_isReceivedServerList)
        {
            _owner.ChangeState(IntroMain.IntroStep.SelectServer);
        }
    }

    private void OnLoginDone()
    {
        SingletonGameObjectBase<SdkU3dCallbackMessage>.Instance.ConnectServer(WebCommunicator.GameLoginURL(), WebCommunicator.GameLoginPort(), -1, () => { _isReceivedServerList = true; });
    }
}
