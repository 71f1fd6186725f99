/// <summary>
/// The first stage, played as the tutorial: loads like a field, with the tutorial's assets.
/// </summary>
public class TutorialFieldScene : FieldScene
{
    public TutorialFieldScene()
    {
    }

    public override void InitSteps()
    {
        SingletonGameObjectBase<OBTARIX.Assets>.Instance.PrepareTutorialAssets();
        base.InitSteps();
    }
}
