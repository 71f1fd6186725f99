using UnityEngine;

/// <summary>
/// Damage over time (burning): hits its receiver with the buff's damage once every tick time
/// until the buff time is over. While it burns, the receiver's critical chance goes up (Actor
/// reads the mark).
/// </summary>
public class DotDamageBuff : Buff
{
	protected Constants.DotDamagelType _dotDamageType = Constants.DotDamagelType.FireDot;

	protected float _tickTime;

	public DotDamageBuff(BuffEvent buffEvent, ObjectBase receiver) : base(buffEvent, receiver)
	{
	}

	public override void Apply()
	{
		base.Apply();
		if (IsDie())
		{
			return;
		}
		_tickTime = _BuffTickTime;
		if (_ReceiveActor != null)
		{
			_ReceiveActor.SetCurDotDamage(_dotDamageType, true);
		}
	}

	public override void ManualUpdate()
	{
		if (_IsFinished || IsDie())
		{
			return;
		}
		if (_BuffTickTime > 0f)
		{
			_tickTime -= Time.deltaTime;
			if (_tickTime <= 0f)
			{
				_tickTime = _BuffTickTime;
				Tick();
			}
		}
		_buffEvent._BuffTotalTime -= Time.deltaTime;
		if (_buffEvent._BuffTotalTime < 0f)
		{
			_IsFinished = true;
		}
	}

	/// <summary>
	/// One hit of the buff's damage, as its own event so the buff's copy is left untouched.
	/// </summary>
	protected virtual void Tick()
	{
		DamageEvent damageEvent = _buffEvent.Clone() as DamageEvent;
		if (damageEvent == null)
		{
			return;
		}
		damageEvent._Target = _Receiver;
		_Receiver.TakeDamage(damageEvent, false);
	}
}
