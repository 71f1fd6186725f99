/// <summary>
/// The round's time ran out: the run is over once the notice has shown.
/// </summary>
public class ModeInfinityTimeOverState : ModeInfinityState
{
    public override void Enter()
    {
        SingletonGameObjectBase<ModeInfinityManager>.Instance.SetRoundResultState(ModeInfinityManager.RoundResult.TimeOver);
        SingletonGameObjectBase<InputController>.Instance.SetAllowedInput(AllowInputType.None);
        UIModeNotice.Create(UIModeNotice.NoticeType.TimeOver, 3.0f, delegate
        {
            SingletonGameObjectBase<ModeInfinityManager>.Instance.ChangeState(ModeInfinityStateType.GameOver);
        });
    }
}
