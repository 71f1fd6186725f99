/// <summary>
/// The same stage played again (retry): a new entry of the stage, whose start (90001) takes its
/// stamina and gives its drops, as the prepare screen's start does; then it loads like a field.
/// FieldPlayManager.RetryStage restores the stage code once it has loaded.
/// </summary>
public class RestartFieldScene : FieldScene
{
    public RestartFieldScene()
    {
    }

    protected override void AddStageStartStep()
    {
        Step step = new Step();
        step.EnterAction = () =>
        {
            int stageCode = SingletonGameObjectBase<StageManager>.Instance._CurrentStageCode;
            ++step._CompleteStep;
            SingletonGameObjectBase<StageManager>.Instance.SendStartStage(0, 0, stageCode, 0, isStart =>
            {
                SingletonGameObjectBase<StageManager>.Instance.EnterStaminaAply(stageCode);
                ++step._CurrentStep;
            });
        };
        step.UpdateAction = () =>
        {
        };
        _stepController.AddStep(step);
    }
}
