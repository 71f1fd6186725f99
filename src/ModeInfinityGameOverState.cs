/// <summary>
/// The run ended before the last round: the remaining monsters go, the game-over screen shows,
/// and the result is sent.
/// </summary>
public class ModeInfinityGameOverState : ModeInfinityState
{
    public override void Enter()
    {
        ModeInfinityManager manager = SingletonGameObjectBase<ModeInfinityManager>.Instance;
        manager.ArenaFloorAtkEnable(false);
        manager.ClearAllActor();
        manager.CreateUIModeGameOver();
        manager.ChangeState(ModeInfinityStateType.Result);
    }
}
