/// <summary>
/// A round is cleared: its reward drops and the time left counts; after the last round the run
/// ends with its result, otherwise the next round is set up.
/// </summary>
public class ModeInfinityNextStageThinkState : ModeInfinityState
{
    public override void Enter()
    {
        ModeInfinityManager manager = SingletonGameObjectBase<ModeInfinityManager>.Instance;
        manager.SpawnWad();
        manager.AddTimeBonusScore();

        if (manager.IsLastRound() || manager._CurRound >= manager._MaxRound)
        {
            manager.ChangeState(ModeInfinityStateType.Result);
        }
        else
        {
            manager.ChangeState(ModeInfinityStateType.NextStageSetup);
        }
    }
}
