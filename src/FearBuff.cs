/// <summary>
/// Ailment: fears the receiver for the buff time (StateChangeBuff picks the state by who is hit).
/// </summary>
public class FearBuff : StateChangeBuff
{
	public FearBuff(BuffEvent buffEvent, ObjectBase receiver) : base(buffEvent, receiver)
	{
		_state = Constants.ObjectState.ActorFear;
		_autoState = Constants.ObjectState.AutoPlayerFear;
		_autoBattleState = Constants.ObjectState.AutoPlayerFear;
	}
}
