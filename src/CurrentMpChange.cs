/*
 * Changes the receiver's current MP once on Apply and again on each tick. It uses StatChangeBuff's
 * timers with SetTick redirected to the actor's AddMp. After base.Apply the event value replaces
 * the signed tick value, so the value's own sign decides gain or loss.
 */
using UnityEngine;

public class CurrentMpChange : StatChangeBuff
{
	public CurrentMpChange( BuffEvent buffEvent, ObjectBase receiver, Constants.ObjectStatType statType ) : base( buffEvent, receiver, statType, Constants.ObjectStatType.None )
	{
	}
	
	public CurrentMpChange( BuffEvent buffEvent, ObjectBase receivere )
		: base( buffEvent, receivere, ObjectStatusType.None, ObjectStatusType.None )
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
	
	protected void AddMp( float delta )
	{
		if( _TargetStatValueType == Constants.ObjectStatValueType.Percent )
		{
			// A percent value is read as a whole percent, so 10 with 200 max MP gives 20. The
			// result is truncated to an int.
			delta = _ReceiveActor._MaxMp * ( delta * 0.01f );
		}
		
		_ReceiveActor.AddMp( (int)delta );
	}
	
	protected override void SetTick()
	{
		AddMp( _tickValue );
	}
}
