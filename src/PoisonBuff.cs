/// <summary>
/// Damage over time (poison): the tick damage of DotDamageBuff, marked as poison on the receiver.
/// </summary>
public class PoisonBuff : DotDamageBuff
{
	public PoisonBuff(BuffEvent buffEvent, ObjectBase receiver) : base(buffEvent, receiver)
	{
		_dotDamageType = Constants.DotDamagelType.Poison;
	}
}
