/// <summary>
/// The shield an item or passive invokes: it also keeps every ailment off while it lasts.
/// </summary>
public class InvokeShieldBuff : ShieldBuff
{
	public InvokeShieldBuff(BuffEvent buffEvent, ObjectBase receiver) : base(buffEvent, receiver)
	{
	}

	public override bool IsCCImmune()
	{
		return !_IsFinished;
	}
}
