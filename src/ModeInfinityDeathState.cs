/// <summary>
/// The hero died: the run is over once the notice has shown.
/// </summary>
public class ModeInfinityDeathState : ModeInfinityState
{
    public override void Enter()
    {
        SingletonGameObjectBase<ModeInfinityManager>.Instance.SetRoundResultState(ModeInfinityManager.RoundResult.Death);
        SingletonGameObjectBase<InputController>.Instance.SetAllowedInput(AllowInputType.None);
        UIModeNotice.Create(UIModeNotice.NoticeType.PlayerDie, 3.0f, delegate
        {
            SingletonGameObjectBase<ModeInfinityManager>.Instance.ChangeState(ModeInfinityStateType.GameOver);
        });
    }
}
