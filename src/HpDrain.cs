/// <summary>
/// Drains HP: the receiver takes the buff's damage and its sender heals by what was taken.
/// </summary>
public class HpDrain : Buff
{
	public HpDrain(BuffEvent buffEvent, ObjectBase receiver) : base(buffEvent, receiver)
	{
	}

	public override void Apply()
	{
		base.Apply();
		if (IsDie())
		{
			return;
		}
		DamageEvent damageEvent = _buffEvent as DamageEvent;
		if (damageEvent != null)
		{
			float hpBefore = _Receiver._CurrentHp;
			damageEvent._Target = _Receiver;
			_Receiver.TakeDamage(damageEvent, true);
			int drained = (int)(hpBefore - _Receiver._CurrentHp);
			ObjectBase drainer = _RealSender;
			if (drained > 0 && drainer != null && !drainer._IsDie)
			{
				drainer.AddHp(drained, false);
			}
		}
		_IsFinished = true;
	}
}
