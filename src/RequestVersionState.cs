/// <summary>
/// Sends the app version and store (command 9, whose reply tells whether app security is used),
/// then starts the asset download.
/// </summary>
public class RequestVersionState : IntroStateBase
{
    public RequestVersionState(IntroMain owner) : base(owner)
    {
    }

    public override void Enter()
    {
        ProtocolManager.Instance.RequestAskUsingAppsecure();
        _owner.CallDownloadAssetbundle();
    }
}
