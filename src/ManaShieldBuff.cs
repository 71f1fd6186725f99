using UnityEngine;

/// <summary>
/// Mana shield: hits are paid with the receiver's MP instead of HP, the buff value being the MP
/// spent per point of damage; what the MP cannot pay goes through. The shield breaks at 0 MP.
/// </summary>
public class ManaShieldBuff : ShieldBuff
{
	public ManaShieldBuff(BuffEvent buffEvent, ObjectBase receiver) : base(buffEvent, receiver)
	{
	}

	public override float CalcReduceDamage(float damage)
	{
		if (_IsFinished || damage <= 0f || _ReceiveActor == null)
		{
			return damage;
		}
		float mpPerDamage = (_BuffValue > 0f) ? _BuffValue : 1f;
		float payableDamage = Mathf.Min(damage, _ReceiveActor._CurrentMp / mpPerDamage);
		int mpCost = Mathf.CeilToInt(payableDamage * mpPerDamage);
		_ReceiveActor.AddMp(-mpCost);
		if (_ReceiveActor._CurrentMp <= 0f)
		{
			_IsFinished = true;
		}
		return damage - payableDamage;
	}
}
