/// <summary>
/// On entry, turns auto play and arena floor attacks off, then moves the manager straight to the
/// Result state.
/// </summary>
public class AsyncPvpNextRoundThinkState : AsyncPvpState
{
    public override void Enter()
    {
        base.Enter();

        SingletonGameObjectBase<AsyncPvpManager>.Instance.ToggleAuto(false);

        SingletonGameObjectBase<AsyncPvpManager>.Instance.ArenaFloorAtkEnable(false);

        SingletonGameObjectBase<AsyncPvpManager>.Instance.ChangeState(AsyncPvpStateType.Result);
    }
}
