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
        // AwakeMonster answers only after unloading a loaded zone set, which the square leaves
        // empty: the round's monster is loaded first, so the set is never empty.
        OBTARIX.Assets.Instance.PrepareDynamicMonsterAssets(SingletonGameObjectBase<ModeInfinityManager>.Instance._TableInfo._MonsterCode);
        OBTARIX.Assets.Instance.LoadDynamicStageZoneAssets(() => SingletonGameObjectBase<ModeInfinityManager>.Instance.AwakeMonster(() =>
        {
            SingletonGameObjectBase<ModeInfinityManager>.Instance.ChangeState(ModeInfinityStateType.Play);
        }));
    }
}
