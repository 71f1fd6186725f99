/// <summary>
/// Creates a ReadyFight notice with a 3.0f argument; its callback switches the manager to the Start
/// state.
/// </summary>
public class AsyncPvpReadyState : AsyncPvpState
{
    public override void Enter()
    {
        UIModeNotice.Create(UIModeNotice.NoticeType.ReadyFight, 3.0f, delegate
        {
            SingletonGameObjectBase<AsyncPvpManager>.Instance.ChangeState(AsyncPvpStateType.Start);
        });
    }
}
