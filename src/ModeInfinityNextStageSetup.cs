/// <summary>
/// Moves on to the next round (or to the jump target, crediting the rounds jumped over), shows
/// it, and loads its monsters before play goes on.
/// </summary>
public class ModeInfinityNextStageSetup : ModeInfinityState
{
    public override void Enter()
    {
        ModeInfinityManager manager = SingletonGameObjectBase<ModeInfinityManager>.Instance;
        if (manager._IsJump)
        {
            manager.CalculateJumpReward();
        }
        manager.NextRoundInfinity();
        manager.SetFirstRound(false);
        manager.CreateCurrentRoundUI(manager._CurRound, Constants.ModeUIType.ModeInfinity);
        manager.ResetJump();

        manager.AwakeMonster(() =>
        {
            SingletonGameObjectBase<ModeInfinityManager>.Instance.ChangeState(ModeInfinityStateType.Play);
        });
    }
}
