/// <summary>
/// Ailment: sleeps the receiver for the buff time (StateChangeBuff picks the state by who is hit).
/// </summary>
public class SleepBuff : StateChangeBuff
{
	public SleepBuff(BuffEvent buffEvent, ObjectBase receiver) : base(buffEvent, receiver)
	{
		_state = Constants.ObjectState.ActorSleep;
		_autoState = Constants.ObjectState.AutoPlayerSleep;
		_autoBattleState = Constants.ObjectState.AutoPlayerSleep;
	}
}
