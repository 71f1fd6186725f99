/// <summary>
/// Ailment: freezes the receiver for the buff time (StateChangeBuff picks the state by who is hit).
/// </summary>
public class FrozenBuff : StateChangeBuff
{
	public FrozenBuff(BuffEvent buffEvent, ObjectBase receiver) : base(buffEvent, receiver)
	{
		_state = Constants.ObjectState.ActorFrozen;
		_autoState = Constants.ObjectState.AutoPlayerFrozen;
		_autoBattleState = Constants.ObjectState.AutoPlayerFrozen;
	}
}
