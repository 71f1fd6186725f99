/// <summary>
/// Sign-in with an ID and password instead of the SDK: after a successful login the user's
/// characters are fetched and the character selection opens.
/// </summary>
public class LoginScene : SceneStateBase
{
    public LoginScene()
    {
    }

    public override void InitSteps()
    {
        _stepController = new StepController();

        Step step = new Step();
        step.EnterAction = () =>
        {
            UICtnLogin.Create(() =>
            {
                ProtocolManager.Instance.characterProtocol.RequestInformCharacters((bool isSuccess) =>
                {
                    if (isSuccess)
                    {
                        SingletonGameObjectBase<SceneManager>.Instance.ChangeState(SceneType.CharacterSelect);
                    }
                });
            });
        };
        step.UpdateAction = () =>
        {
        };
        _stepController.AddStep(step);

        _stepController.StartStep();
    }

    public override void Leave()
    {
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UICtnLogin.GetDefaultName()))
        {
            SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(UICtnLogin.GetDefaultName());
        }
    }
}
