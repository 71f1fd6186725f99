/// <summary>
/// Shows the server list; its start button points the client at the chosen server.
/// </summary>
public class SelectServerState : IntroStateBase
{
    private bool _isSelected;

    public SelectServerState(IntroMain owner) : base(owner)
    {
    }

    public override void Enter()
    {
        _isSelected = false;
        UIServerList.Create(() =>
        {
            WebCommunicator.SetAddress(SingletonBase<ServerListManager>.Instance.CurSelectInfo);
            _isSelected = true;
        });
    }

    public override void Update()
    {
        if (_isSelected)
        {
            _owner.ChangeState(IntroMain.IntroStep.ShowStartGame);
        }
    }
}
