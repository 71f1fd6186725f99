/// <summary>
/// The game starts: the intro screen closes and the user's characters are asked for.
/// </summary>
public class ShowStartGameState : IntroStateBase
{
    public ShowStartGameState(IntroMain owner) : base(owner)
    {
    }

    public override void Enter()
    {
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIIntroMain.GetDefaultName()))
        {
            SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(UIIntroMain.GetDefaultName());
        }
        _owner.ChangeState(IntroMain.IntroStep.RequestUserInfoState);
    }
}
