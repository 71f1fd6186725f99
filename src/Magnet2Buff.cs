/// <summary>
/// The second magnet: the pull of MagnetBuff with only a hit reaction.
/// </summary>
public class Magnet2Buff : MagnetBuff
{
	public Magnet2Buff(BuffEvent buffEvent, ObjectBase receiver) : base(buffEvent, receiver)
	{
		_state = Constants.ObjectState.ActorDamaged;
		_autoState = Constants.ObjectState.AutoPlayerDamaged;
		_autoBattleState = Constants.ObjectState.AutoPlayerDamaged;
	}
}
