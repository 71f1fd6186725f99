/// <summary>
/// Reads the game data from the downloaded data file, then goes on to the sign-in.
/// </summary>
public class LoadTableState : IntroStateBase
{
    private bool _isComplete;

    public LoadTableState(IntroMain owner) : base(owner)
    {
    }

    public override void Enter()
    {
        _isComplete = false;
        SingletonGameObjectBase<OBTARIX.DataTable>.Instance.LoadDataTables(() => { _isComplete = true; });
    }

    public override void Update()
    {
        if (_isComplete)
        {
            _owner.ChangeState(IntroMain.IntroStep.SDKLogin);
        }
    }
}
