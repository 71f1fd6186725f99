/// <summary>
/// Infinity mode starts: input opens, the floor starts to burn, and the round's monsters are
/// loaded; then play begins.
/// </summary>
public class ModeInfinityStartState : ModeInfinityState
{
    public override void Enter()
    {
        SingletonGameObjectBase<InputController>.Instance.SetAllowedInput(AllowInputType.All);
        SingletonGameObjectBase<ModeInfinityManager>.Instance.ArenaFloorAtkEnable(true);
        SingletonGameObjectBase<ModeInfinityManager>.Instance.AwakeMonster(() =>
        {
            SingletonGameObjectBase<ModeInfinityManager>.Instance.ChangeState(ModeInfinityStateType.Play);
        });
    }
}
