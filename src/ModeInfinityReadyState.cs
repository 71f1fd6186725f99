/// <summary>
/// Infinity mode before a fight: shows the round and the "ready" notice, then starts.
/// </summary>
public class ModeInfinityReadyState : ModeInfinityState
{
    public override void Enter()
    {
        ModeInfinityManager manager = SingletonGameObjectBase<ModeInfinityManager>.Instance;
        manager.CreateCurrentRoundUI(manager._CurRound, Constants.ModeUIType.ModeInfinity);
        UIModeNotice.Create(UIModeNotice.NoticeType.ReadyFight, 3.0f, delegate
        {
            SingletonGameObjectBase<ModeInfinityManager>.Instance.ChangeState(ModeInfinityStateType.Start);
        });
    }
}
