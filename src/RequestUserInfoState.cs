/// <summary>
/// Asks for the user's characters; with them the character selection opens.
/// </summary>
public class RequestUserInfoState : IntroStateBase
{
    private bool _isReceived;

    public RequestUserInfoState(IntroMain owner) : base(owner)
    {
    }

    public override void Enter()
    {
        _isReceived = false;
        ProtocolManager.Instance.characterProtocol.RequestInformCharacters((bool isSuccess) =>
        {
            _isReceived = isSuccess;
        });
    }

    public override void Update()
    {
        if (_isReceived)
        {
            _isReceived = false;
            SingletonGameObjectBase<SceneManager>.Instance.ChangeState(SceneType.CharacterSelect);
        }
    }
}
