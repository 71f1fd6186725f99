/// <summary>
/// Opens the intro screen with the client version, then asks for the asset version.
/// </summary>
public class ShowIntroState : IntroStateBase
{
    public ShowIntroState(IntroMain owner) : base(owner)
    {
    }

    public override void Enter()
    {
        UIIntroMain uiIntroMain = UIIntroMain.Create();
        uiIntroMain.SetVersion(SingletonGameObjectBase<ClientInfo>.Instance._Version);
        _owner.ChangeState(IntroMain.IntroStep.RequestAssetVersion);
    }
}
