/// <summary>
/// Magnet: pulls the receiver towards the sender by the buff value and holds it in the magnet state.
/// </summary>
public class MagnetBuff : KnockBackBuff
{
	public MagnetBuff(BuffEvent buffEvent, ObjectBase receiver) : base(buffEvent, receiver)
	{
		_isPull = true;
		_state = Constants.ObjectState.ActorMagnet;
		_autoState = Constants.ObjectState.AutoPlayerMagnet;
		_autoBattleState = Constants.ObjectState.AutoPlayerMagnet;
	}
}
