/// <summary>
/// Water shield: takes hits until its strength is used up.
/// </summary>
public class WaterShieldBuff : ShieldBuff
{
	public WaterShieldBuff(BuffEvent buffEvent, ObjectBase receiver) : base(buffEvent, receiver)
	{
	}
}
