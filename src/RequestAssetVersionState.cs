/// <summary>
/// Sends the asset version (command 1); the reply sets the server addresses and the pack
/// versions, and then the app version is asked for.
/// </summary>
public class RequestAssetVersionState : IntroStateBase
{
    private bool _isReceived;

    public RequestAssetVersionState(IntroMain owner) : base(owner)
    {
    }

    public override void Enter()
    {
        _isReceived = false;
        ProtocolManager.Instance.RequestVersion(() => { _isReceived = true; });
    }

    public override void Update()
    {
        if (_isReceived)
        {
            _owner.ChangeState(IntroMain.IntroStep.RequestVersion);
        }
    }
}
