using UnityEngine;

/// <summary>
/// Unholy shield: for its whole time it cuts every hit by the buff value as a share (0.3 takes
/// 30% off), whatever the hits add up to.
/// </summary>
public class UnholyShieldBuff : ShieldBuff
{
	public UnholyShieldBuff(BuffEvent buffEvent, ObjectBase receiver) : base(buffEvent, receiver)
	{
	}

	public override float CalcReduceDamage(float damage)
	{
		if (_IsFinished || damage <= 0f)
		{
			return damage;
		}
		return damage * (1f - Mathf.Clamp01(_BuffValue));
	}
}
