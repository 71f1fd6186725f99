/// <summary>
/// Damage over time (bleeding): the tick damage of DotDamageBuff, marked as bleeding on the receiver.
/// </summary>
public class BleedingBuff : DotDamageBuff
{
	public BleedingBuff(BuffEvent buffEvent, ObjectBase receiver) : base(buffEvent, receiver)
	{
		_dotDamageType = Constants.DotDamagelType.Bleeding;
	}
}
