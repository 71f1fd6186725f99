/// <summary>
/// The same stage played again (retry): loads like a field; FieldPlayManager.RetryStage restores
/// the stage code once it has loaded.
/// </summary>
public class RestartFieldScene : FieldScene
{
    public RestartFieldScene()
    {
    }
}
