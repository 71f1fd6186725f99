using UnityEngine;

/// <summary>
/// Base of the shields. A shield takes hits for its receiver until its strength is used up or its
/// time runs out (a total time of -10 never runs out). The strength is the buff value, or that
/// share of the receiver's max HP for a percent buff.
/// </summary>
public class ShieldBuff : Buff
{
	protected float _remainShield;

	public ShieldBuff(BuffEvent buffEvent, ObjectBase receiver) : base(buffEvent, receiver)
	{
	}

	public override void Apply()
	{
		base.Apply();
		if (IsDie())
		{
			return;
		}
		_remainShield = (_BuffVauleType == BuffValueType.Percent) ? _Receiver._MaxHp * _BuffValue : _BuffValue;
	}

	public override void ManualUpdate()
	{
		if (_IsFinished)
		{
			return;
		}
		if (_BuffTotalTime != -10f)
		{
			_buffEvent._BuffTotalTime -= Time.deltaTime;
			if (_buffEvent._BuffTotalTime < 0f)
			{
				_IsFinished = true;
			}
		}
		if (_Receiver == null || _Receiver._IsDie)
		{
			_IsFinished = true;
		}
	}

	/// <summary>
	/// The damage left after the shield: the shield takes as much as its strength allows and is
	/// finished when nothing is left of it.
	/// </summary>
	public virtual float CalcReduceDamage(float damage)
	{
		if (_IsFinished || damage <= 0f)
		{
			return damage;
		}
		float absorbed = Mathf.Min(damage, _remainShield);
		_remainShield -= absorbed;
		if (_remainShield <= 0f)
		{
			_IsFinished = true;
		}
		return damage - absorbed;
	}

	/// <summary>
	/// Whether the shield also keeps ailments off its receiver.
	/// </summary>
	public virtual bool IsCCImmune()
	{
		return false;
	}
}
