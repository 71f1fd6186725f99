/// <summary>
/// Bash: a short push with a hit reaction.
/// </summary>
public class BashBuff : KnockBackBuff
{
	public BashBuff(BuffEvent buffEvent, ObjectBase receiver) : base(buffEvent, receiver)
	{
		_state = Constants.ObjectState.ActorDamaged;
		_autoState = Constants.ObjectState.AutoPlayerDamaged;
		_autoBattleState = Constants.ObjectState.AutoPlayerDamaged;
	}
}
