/// <summary>
/// Ailment: petrifys the receiver for the buff time (StateChangeBuff picks the state by who is hit).
/// </summary>
public class StoneBuff : StateChangeBuff
{
	public StoneBuff(BuffEvent buffEvent, ObjectBase receiver) : base(buffEvent, receiver)
	{
		_state = Constants.ObjectState.ActorStone;
		_autoState = Constants.ObjectState.AutoPlayerStone;
		_autoBattleState = Constants.ObjectState.AutoPlayerStone;
	}
}
