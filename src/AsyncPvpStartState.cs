/// <summary>
/// On entry, marks the step ended and turns on all input, auto play and arena floor attacks. On
/// each Update it has the manager check the time.
/// </summary>
public class AsyncPvpStartState : AsyncPvpState
{
	public override void Enter()
	{
        SingletonGameObjectBase<AsyncPvpManager>.Instance._isStepEnd = true;
		SingletonGameObjectBase<InputController>.Instance.SetAllowedInput(AllowInputType.All);
		SingletonGameObjectBase<AsyncPvpManager>.Instance.ToggleAuto(true);
        SingletonGameObjectBase<AsyncPvpManager>.Instance.ArenaFloorAtkEnable(true);
	}

	public override void Update()
	{
		SingletonGameObjectBase<AsyncPvpManager>.Instance.TimeCheck();
	}
}
