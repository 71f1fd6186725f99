using UnityEngine;

/// <summary>
/// Oust: throws the receiver out by the buff value, or by its own default oust distance when the
/// buff gives none, into the knock-back state. Resistance does not shorten it.
/// </summary>
public class OustBuff : KnockBackBuff
{
	public OustBuff(BuffEvent buffEvent, ObjectBase receiver) : base(buffEvent, receiver)
	{
	}

	protected override float GetPushLength()
	{
		if (_BuffValue > 0f || _ReceiveActor == null)
		{
			return _BuffValue;
		}
		return _ReceiveActor._DefaultOustDistance;
	}
}
