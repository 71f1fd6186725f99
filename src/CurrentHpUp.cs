/*
 * Changes the receiver's current HP once on Apply and again on each tick. It reuses
 * StatChangeBuff's timers but overrides SetTick, so each tick calls the actor's AddHp instead of
 * adjusting a status, and no status type is targeted. The event value is used as is, so its own
 * sign decides gain or loss.
 */
using UnityEngine;

public class CurrentHpUp : StatChangeBuff
{
	public CurrentHpUp( BuffEvent buffEvent, ObjectBase receiver, Constants.ObjectStatType statType ) : base( buffEvent, receiver, statType, Constants.ObjectStatType.None )
	{
	}
	
	public CurrentHpUp( BuffEvent buffEvent, ObjectBase receiver ) : base( buffEvent, receiver, ObjectStatusType.None, ObjectStatusType.None )
	{
	}
	
	public override void Apply()
	{
		base.Apply();
		
		if( IsDie() ) return;
		
		switch( _BuffVauleType )
		{
		case BuffValueType.None:
			case BuffValueType.Constant:
			_TargetStatValueType = Constants.ObjectStatValueType.Constant;
			break;
		case BuffValueType.Percent:
			_TargetStatValueType = Constants.ObjectStatValueType.Percent;
			break;
		}
		
		_tickValue = _BuffValue;
		_tickTime = _BuffTickTime;
		
		SetTick();
	}
	
	protected void AddHp( float delta, bool dontSendToNetwork )
	{
		if( _TargetStatValueType == Constants.ObjectStatValueType.Percent )
		{
			// A percent value multiplies max HP directly, so 0.1 with 500 max HP gives 50. The
			// result is truncated to an int.
			delta = _ReceiveActor._MaxHp * delta;
		}
		
		_ReceiveActor.AddHp( (int)delta, dontSendToNetwork );
	}

	protected override void SetTick()
	{
		AddHp( _tickValue, false );
	}
}
