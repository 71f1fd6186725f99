/*
 * Buff that shifts one or two status values on the receiver through _StatusRenewal and keeps the
 * amount currently applied in _totalDeltaValue. Apply takes the sign from the buff code, applies
 * the first amount and picks a time mode. ManualUpdate, driven by Time.deltaTime, counts down the
 * tick and total timers and grows the applied amount on each tick. SetTick removes the old total
 * before adding the new one, so UnApply can undo the current total with one negative call per
 * status.
 */
using UnityEngine;

public class StatChangeBuff : Buff
{
	protected StatChangeBuff.TimeType _timeType;

	protected ObjectStatusType _firstTargetStatType;
	protected ObjectStatusType _secondTargetStatType;
	protected Constants.ObjectStatValueType _TargetStatValueType = Constants.ObjectStatValueType.None;
	
	/// <summary>
	/// Net amount currently added to each target status. SetTick changes it only between an unapply
	/// and a reapply, so the receiver's status keeps matching it.
	/// </summary>
	protected float _totalDeltaValue;
	protected float _tickValue;
	protected float _tickTime;
	protected bool	_isUnapplyProcess = false;
	
	public StatChangeBuff( BuffEvent buffEvent, ObjectBase receiver, Constants.ObjectStatType firstStatType, Constants.ObjectStatType secondStatType = Constants.ObjectStatType.None ) : base( buffEvent, receiver )
	{
	}

	public StatChangeBuff( BuffEvent buffEvent, ObjectBase receiver, ObjectStatusType firstStatType, ObjectStatusType secondStatType = ObjectStatusType.None ) : base( buffEvent, receiver )
	{
		_firstTargetStatType = firstStatType;
		_secondTargetStatType = secondStatType;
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
		
		SignSet();
		
		// The first application already counts as one tick's worth.
		_totalDeltaValue = _tickValue;
		_tickTime = _BuffTickTime;
		
		// A positive tick time turns on repeated ticks. The total-time check of -10 after it
		// overrides that and makes the buff last until it is removed. Otherwise the mode stays at
		// the enum default, Normal.
		if( _BuffTickTime > 0.0f ) 
		{
			_timeType = StatChangeBuff.TimeType.Tick;
		}
		
		if( _BuffTotalTime == - 10.0f )
		{
			_timeType = StatChangeBuff.TimeType.NonTime;
		}
		
		ApplyStat();
	}

	protected void ApplyStat()
	{
		if( _firstTargetStatType != ObjectStatusType.None )
		{
			_Receiver._StatusRenewal.AddStatus( _firstTargetStatType, _totalDeltaValue );
		}
		
		if( _secondTargetStatType != ObjectStatusType.None )
		{
			_Receiver._StatusRenewal.AddStatus( _secondTargetStatType, _totalDeltaValue );
		}
	}
	
	protected void UnapplyStat()
	{
		if( _firstTargetStatType != ObjectStatusType.None )
		{
			_Receiver._StatusRenewal.AddStatus( _firstTargetStatType, -_totalDeltaValue );
		}
		
		if( _secondTargetStatType != ObjectStatusType.None )
		{
			_Receiver._StatusRenewal.AddStatus( _secondTargetStatType, -_totalDeltaValue );
		}
	}

	public override void UnApply()
	{
		base.UnApply();
		
		UnapplyStat();
	}

	protected virtual void SignSet()
	{
		//음수가 있으면 음수만큼 까감.
		int buffcodefloor = int.Parse( ( _BuffCode * 0.0001f ).ToString( "0.0000" ).Split( '.' )[ 0 ] ) % 10;
		if( buffcodefloor == 2 )
		{
			_tickValue = -_BuffValue;
		}
		else
		{
			_tickValue = _BuffValue;
		}
	}
	
	public virtual float GetChangeValue( Constants.ObjectStatType targetStatType, Constants.ObjectStatValueType targetStatValueType ) 
	{
		if( _TargetStatValueType != targetStatValueType )
		{
			return 0;
		}
		
		return _totalDeltaValue;
	}
	
	public virtual float GetChangeValue( ObjectStatusType targetStatusType ) 
	{
		// Matches when either of the two target status types equals the requested one.
		if( _firstTargetStatType != targetStatusType && _secondTargetStatType != targetStatusType )
		{
			return 0;
		}
		
		return _totalDeltaValue;
	}
	
	public override void ManualUpdate()
	{
		if( _IsFinished == true )
		{
			return;
		}

		// In field, mode, PvP and boss raid scenes, both timers pause while a stage controller
		// exists and its state is not Play.
		if( SingletonGameObjectBase<SceneManager>.Instance.IsFieldScene() == true 
		   || SingletonGameObjectBase<SceneManager>.Instance.IsModeScene() == true
		   || SingletonGameObjectBase<SceneManager>.Instance.IsPVPScene() == true
		   || SingletonGameObjectBase<SceneManager>.Instance.IsBossRaid() == true )
		{
			if( SingletonGameObjectBase<FieldPlayManager>.Instance._currentStageController != null && SingletonGameObjectBase<FieldPlayManager>.Instance._currentStageController._StageState != Constants.StageState.Play )
			{
				return;	
			}
		}

		if( _timeType == StatChangeBuff.TimeType.Tick )
		{
			if( _BuffTickTime > 0.0f ) 
			{
				// When the countdown drops below zero, it restarts from the full tick time and one
				// tick is applied; any overshoot is dropped. For example, with a tick time of 1, a
				// 0.3-second frame arriving at 0.2 remaining leaves -0.1, so the tick fires and
				// the timer resets to 1.
				_tickTime -= Time.deltaTime;
				if( _tickTime < 0.0f ) 
				{
					_tickTime = _BuffTickTime;
					SetTick();
				}
			}
		}
		
		if( _timeType != StatChangeBuff.TimeType.NonTime )
		{
			// Counts down the event's own total time, so AddBuffTotalTime, SetBuffTotalTime or a
			// merge changes how long the running buff lasts.
			_buffEvent._BuffTotalTime -= Time.deltaTime;
			if( _buffEvent._BuffTotalTime < 0.0f || _Receiver._IsDie )
			{
				_IsFinished = true;
			}
		}
	}
	
	protected virtual void SetTick()
	{
		// For example, with a tick value of 5 and 10 already applied, the status loses 10, the
		// total becomes 15 and the status gains 15, a net change of +5.
		UnapplyStat();
		_totalDeltaValue += _tickValue;
		ApplyStat();
	}

	public override bool Merge( Buff newBuff )
	{
		if( newBuff._BuffOverlap == null )
		{
			Debug.LogError( "new buff overlap is null" );
			return false;
		}
		if( _BuffOverlap == null )
		{
			Debug.LogError( "this buff overlap is null" );
			return false;
		}
		
		// Unlike the base, this starts from the amount already accumulated rather than the event
		// value, and caps it at the new buff's overlap maximum. For example, 30 applied plus 25
		// with a maximum of 40 gives 40.
		float mergedDeltaValue = this._totalDeltaValue + newBuff._BuffValue;
		
		if( newBuff._BuffOverlap._MaxValue < mergedDeltaValue )    // 최대수치
		{
			mergedDeltaValue = newBuff._BuffOverlap._MaxValue;
		}
		
		_totalDeltaValue = mergedDeltaValue;

		// The base merge then replaces this buff's event with the new buff's, which also updates
		// the event value and stack count.
		return base.Merge( newBuff );
	}
	
	// 시간조절
	public enum TimeType
	{
		Normal		= 0,
		Tick		= 1,
		NonTime		= 2,	// 시간제한 없음
	}
}
