using UnityEngine;

/// <summary>
/// Knock-back: pushes the receiver away from the sender by the buff value over the buff time
/// (less the receiver's knock-back resistance) and puts it into the knock-back state. The other
/// push buffs (oust, bash, magnet ...) change direction, length and state.
/// </summary>
public class KnockBackBuff : StateChangeBuff
{
	/// <summary>
	/// Pull towards the sender instead of pushing away.
	/// </summary>
	protected bool _isPull;

	public KnockBackBuff(BuffEvent buffEvent, ObjectBase receiver) : base(buffEvent, receiver)
	{
		_state = Constants.ObjectState.ActorKnockBack;
		_autoState = Constants.ObjectState.AutoPlayerKnockback;
		_autoBattleState = Constants.ObjectState.AutoPlayerKnockback;
	}

	public override void Apply()
	{
		if (IsOnlyActor())
		{
			_ReceiveActor = _Receiver as Actor;
		}
		if (IsDie())
		{
			return;
		}
		Push();
		base.Apply();
	}

	protected virtual float GetPushLength()
	{
		float length = _BuffValue;
		if (_ReceiveActor != null)
		{
			length *= Mathf.Clamp01(1f - _ReceiveActor._KnockBackResistance);
		}
		return length;
	}

	protected void Push()
	{
		if (_ReceiveActor == null || _ReceiveActor._MoveController == null)
		{
			return;
		}
		ObjectBase sender = _RealSender ?? _Sender;
		Vector3 direction = (sender != null) ? _Receiver.transform.position - sender.transform.position : -_Receiver.transform.forward;
		direction.y = 0f;
		if (direction.sqrMagnitude < 0.000001f)
		{
			direction = -_Receiver.transform.forward;
		}
		float length = GetPushLength();
		if (_isPull)
		{
			// A pull stops at the sender instead of passing through it.
			length = Mathf.Min(length, direction.magnitude);
			direction = -direction;
		}
		if (length <= 0f)
		{
			return;
		}
		int senderID = (sender != null) ? sender._UniqueCode : 0;
		_ReceiveActor._MoveController.AddOutsideForce(false, direction, length, Mathf.Max(_BuffTotalTime, 0.1f), senderID, OutsideForce.MoveType.Decelerate);
	}
}
