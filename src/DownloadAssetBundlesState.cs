/// <summary>
/// Downloads the data file and every pack whose version changed, with the loading screen up;
/// IntroMain drives the download each frame while that screen exists. Then the tables load.
/// </summary>
public class DownloadAssetBundlesState : IntroStateBase
{
    private bool _isComplete;

    public DownloadAssetBundlesState(IntroMain owner) : base(owner)
    {
    }

    public override void Enter()
    {
        _isComplete = false;
        _owner.CreateLoadingState();
        SingletonGameObjectBase<PackDownLoadManager>.Instance.Setup();
        SingletonGameObjectBase<PackDownLoadManager>.Instance._Start(() => { _isComplete = true; });
    }

    public override void Update()
    {
        if (_isComplete)
        {
            _owner.ChangeState(IntroMain.IntroStep.LoadTable);
        }
    }

    public override void Leave()
    {
        _owner.DestroyLoadingState();
        // The manager keeps one download's packs and its finished flag: the next intro (after a
        // logout or an error) downloads with a new one.
        SingletonGameObjectBase<PackDownLoadManager>.ReleaseInstance();
    }
}
