/// <summary>
/// The second oust: the push of OustBuff with only a hit reaction.
/// </summary>
public class Oust2Buff : OustBuff
{
	public Oust2Buff(BuffEvent buffEvent, ObjectBase receiver) : base(buffEvent, receiver)
	{
		_state = Constants.ObjectState.ActorDamaged;
		_autoState = Constants.ObjectState.AutoPlayerDamaged;
		_autoBattleState = Constants.ObjectState.AutoPlayerDamaged;
	}
}
