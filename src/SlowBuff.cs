/*
 * Slows the receiver by changing its stats: applying sets the slowed-animation flag, unapplying
 * clears it once and resets the nav agent speed to run speed, and each update reports the buff's
 * total time to a Player receiver.
 */
using UnityEngine;

public class SlowBuff : StatChangeBuff
{
	public SlowBuff(BuffEvent buffEvent, ObjectBase receiver, Constants.ObjectStatType firstStatType, Constants.ObjectStatType secondStatType = Constants.ObjectStatType.None)
		: base(buffEvent, receiver, firstStatType, secondStatType) { }

	public SlowBuff(BuffEvent buffEvent, ObjectBase receiver, ObjectStatusType firstStatType, ObjectStatusType secondStatType = ObjectStatusType.None)
		: base(buffEvent, receiver, firstStatType, secondStatType) { }

	public override void Apply()
	{
		base.Apply();

		_ReceiveActor._bSlowAnimation = true;
	}

	public override void UnApply()
	{
		base.UnApply();

		// _isUnapplyProcess makes the restore run once, even if UnApply is called again.
		if (false == _isUnapplyProcess)
		{
			_ReceiveActor._bSlowAnimation = false;

			if (_ReceiveActor._NavAgentController != null)
				_ReceiveActor._NavAgentController.speed = _ReceiveActor._RunSpeed;

			_isUnapplyProcess = true;
		}
	}

	protected override void SignSet()
	{
		// Forces the tick value to be zero or negative, so a value of 30 and a value of -30 both
		// become -30.
		if (_BuffValue > 0)
			_tickValue = -_BuffValue;

		else
			_tickValue = _BuffValue;
	}

	public override void ManualUpdate()
	{
		base.ManualUpdate();

		if (_Receiver is Player)
		{
			Player receiver = _Receiver as Player;
			receiver.SetCurAbnormalTime(_buffEvent._BuffTotalTime);
		}
	}

	/// <summary>
	/// Copies the incoming fields into the existing event rather than replacing the reference.
	/// </summary>
	public override void ChangeBuffData(BuffEvent buffEvent)
	{
		_buffEvent._BuffTotalTime = buffEvent._BuffTotalTime;
		_buffEvent._BuffTickTime = buffEvent._BuffTickTime;
		_buffEvent._BuffValue = buffEvent._BuffValue;
		_buffEvent._BuffValueType = buffEvent._BuffValueType;
	}
}
