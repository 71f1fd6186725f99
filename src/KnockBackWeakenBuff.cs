/// <summary>
/// A weak knock-back: half the push, and only a hit reaction instead of the knock-back state.
/// </summary>
public class KnockBackWeakenBuff : KnockBackBuff
{
	public KnockBackWeakenBuff(BuffEvent buffEvent, ObjectBase receiver) : base(buffEvent, receiver)
	{
		_state = Constants.ObjectState.ActorDamaged;
		_autoState = Constants.ObjectState.AutoPlayerDamaged;
		_autoBattleState = Constants.ObjectState.AutoPlayerDamaged;
	}

	protected override float GetPushLength()
	{
		return base.GetPushLength() * 0.5f;
	}
}
