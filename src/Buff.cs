/*
 * Base type for effects held by game objects. A buff clones the event that created it, and its
 * timing, value, area and overlap properties all read from that copy. Static helpers sort a
 * numeric buff code into groups by casting it to BuffCodes, and GetChangeStat adds up the
 * contributions of each StatChangeBuff an actor holds. Apply, ManualUpdate and UnApply are hooks
 * for subclasses. The base Apply only caches the receiver as an Actor, and IsDie lets a subclass
 * stop early once the receiver is dead. Merge combines an overlapping buff by summing values up to
 * a cap.
 */
using UnityEngine;

public class Buff
{
	public bool _IsFinished;

	protected BuffEvent _buffEvent;
	protected Actor _ReceiveActor;
	
	/// <summary>
	/// The event is cloned so that later edits to this buff's time and value fields do not reach
	/// the caller's event. A null event leaves every event-backed property below unusable.
	/// </summary>
	protected Buff( BuffEvent buffEvent, ObjectBase receiver )
	{
		if(buffEvent != null)
		{
			_buffEvent = buffEvent.Clone();
			_RealSender = _buffEvent.GetRealOwner();
		}
		
		if( receiver != null ) 
		{
			_Receiver = receiver;
		}

		_IsFinished = false;
	}

	public static bool IsChangeStateDeBuff( int buffCode )
	{
		bool isSuccess = false;

		switch( ( BuffCodes )buffCode )
		{
		case BuffCodes.Fear:
		case BuffCodes.Stone:
		case BuffCodes.Magnet:
		case BuffCodes.Magnet2:
		case BuffCodes.Stun:
		case BuffCodes.Sleep:
		case BuffCodes.Frozen:
			isSuccess = true;
			break;
		}

		// Bash and the knockback codes also count as state-changing debuffs, on top of the codes
		// listed in the switch.
		if( isSuccess == false )
		{
			isSuccess = IsDamageMotionBuff( buffCode );
		}

		if( isSuccess == false )
		{
			isSuccess = IsKnockBackBuff( buffCode );
		}

		return isSuccess;

	}

	public static bool IsNonMotionDeBuff( int buffCode )
	{
		bool isSuccess = false;
		
		switch( ( BuffCodes )buffCode )
		{
		case BuffCodes.Poison:
		case BuffCodes.Slow:
		case BuffCodes.Bleeding:
		case BuffCodes.Slow_Ice:
		case BuffCodes.Slow_Tree:
		case BuffCodes.Poison2:
		case BuffCodes.FireDot:
			isSuccess = true;
			break;
		}

		return isSuccess;
	}

	public static bool IsBeneficialBuff( int buffcode )
	{
		bool isSuccess = false;

		switch( (BuffCodes)buffcode )
		{
		case BuffCodes.Hp_Up:
		case BuffCodes.Maxhp_Up:
		case BuffCodes.Mp_Up:
		case BuffCodes.MaxMp_Up:
		case BuffCodes.Attack_Up:
		case BuffCodes.Defense_Up:
		case BuffCodes.Critical_Up:
		case BuffCodes.AttackSpeed_Up:
		case BuffCodes.MovementSpeed_Up:
		case BuffCodes.AngerTime_Up:
		case BuffCodes.GoldReward_Up:
		case BuffCodes.ExpReward_Up:
		case BuffCodes.Drop_Up:
		case BuffCodes.UnholyShield:
		case BuffCodes.CriticalAtk_Up:
		case BuffCodes.SkillAttack_Up:
		case BuffCodes.WaterShield:
		case BuffCodes.InvokeShield:
		case BuffCodes.ManaShield:
		case BuffCodes.CoolTime_Down:
		case BuffCodes.MpCost_Down:
		case BuffCodes.Fake:
		case BuffCodes.MovementSpeed_Clear:
		case BuffCodes.ExpReward_Up_Fishing:
			isSuccess = true;
			break;
		}

		return isSuccess;
	}

	public static bool IsOustBuff( int buffcode )
	{
		bool isSuccess = false;
		
		switch( (BuffCodes)buffcode )
		{
		case BuffCodes.Oust:
		case BuffCodes.Oust2:
			isSuccess = true;
			break;
		}

		return isSuccess;
	}

	public static bool IsKnockBackBuff( int buffcode )
	{
		bool isSuccess = false;

		switch ( ( BuffCodes ) buffcode )
		{
		case BuffCodes.KnockBack:
		case BuffCodes.KnockBackWeaken:
			isSuccess = true;
			break;
		}

		return isSuccess;
	}

	public static bool IsDamageMotionBuff( int buffcode )
	{
		bool isSuccess = false;
		
		switch ( ( BuffCodes ) buffcode )
		{
		case BuffCodes.Bash:
			isSuccess = true;
			break;
		}
		
		return isSuccess;
	}

	/// <summary>
	/// Adds GetChangeValue from each StatChangeBuff the actor holds and skips other buff kinds. A
	/// receiver that is not an Actor gives 0.
	/// </summary>
	public static float GetChangeStat( ObjectBase obj, Constants.ObjectStatType targetStatType, Constants.ObjectStatValueType targetStatValueType ) 
	{
		float result = 0;
		Actor actor = obj as Actor;
		
		if( actor != null )
		{
			for( int i = 0; i < actor._MyBuffs.Count; i++ )
			{
				StatChangeBuff changeBuff = actor._MyBuffs[ i ] as StatChangeBuff;
				if( changeBuff == null ) 
				{
					continue;
				}

				result += changeBuff.GetChangeValue( targetStatType, targetStatValueType );
			}
		}
		
		return result;
	}

	/// <summary>
	/// Does the same walk as the overload above, but asks each buff to match by status type.
	/// </summary>
	public static float GetChangeStat( ObjectBase obj, ObjectStatusType targetStatType ) 
	{
		float result = 0;
		Actor actor = obj as Actor;
		
		if( actor != null )
		{
			for( int i = 0; i < actor._MyBuffs.Count; i++ )
			{
				StatChangeBuff changeBuff = actor._MyBuffs[ i ] as StatChangeBuff;
				if( changeBuff == null ) 
				{
					continue;
				}
				
				result += changeBuff.GetChangeValue( targetStatType );
			}
		}
		
		return result;
	}

	#region Prperty
	
	public int _BuffCode
	{
		get
		{
			return _buffEvent._BuffCode;
		}
	}
	
	public float _BuffTickTime
	{
		get
		{
			return _buffEvent._BuffTickTime;
		}
	}
	
	public float _BuffTotalTime
	{
		get
		{
			return _buffEvent._BuffTotalTime;
		}
	}
	
	public float _BuffValue
	{
		get
		{
			return _buffEvent._BuffValue;
		}
	}
	
	public BuffValueType _BuffVauleType
	{
		get
		{
			return _buffEvent._BuffValueType;
		}
	}
	
	public BuffAreaType _BuffAreaType
	{
		get
		{
			return _buffEvent._BuffAreaType;
		}
	}
	
	public float _BuffReach
	{
		get
		{
			return _buffEvent._BuffReach;
		}
	}
	
	public float _BuffAngle
	{
		get
		{
			return _buffEvent._BuffAngle;
		}
	}
	
	public float _BuffScope
	{
		get
		{
			return _buffEvent._BuffScope;
		}
	}

	public BuffTargrtType _TargetType
	{
		get
		{
			return _buffEvent._TargetType;
		}
	}
	
	public ObjectBase _Sender
	{
		get
		{
			return _buffEvent._Owner;
		}
	}
	
	/// <summary>
	/// Set in the constructor only when a receiver is given. IsDie tolerates it being null.
	/// </summary>
	public ObjectBase _Receiver
	{
		get; protected set;
	}
	
	public ObjectBase _Target
	{
		get
		{
			return _buffEvent._Target;
		}
	}
	
	public Vector3? _TargetPos
	{
		get
		{
			return _buffEvent._TargetPos;
		}
	}
	
	public BuffOverlap _BuffOverlap
	{
		get
		{
			return _buffEvent._BuffOverlap;
		}
	}

	/// <summary>
	/// Taken once from the cloned event's GetRealOwner, whereas _Sender reads the event's _Owner on
	/// each access.
	/// </summary>
	public ObjectBase _RealSender
	{
		get; protected set;
	}

	
	#endregion
	
	public virtual bool IsOnlyActor()
	{
		return true;
	}
	
	public BuffEvent GetBuffEvent()
	{
		return _buffEvent;
	}
	
	public virtual void ChangeBuffData( BuffEvent buffEvent )
	{
	}
	
	public void ResetBuffData( BuffResetValues resetData )
	{
		// Only the time and area fields are reset. The value, tick time and overlap count are
		// kept.
		_buffEvent._BuffTotalTime = resetData._BuffTime;
		_buffEvent._BuffScope = resetData._BuffScope;
		_buffEvent._BuffAngle = resetData._BuffAngle;
		_buffEvent._BuffReach = resetData._BuffReach;
	}

	/// <summary>
	/// A dead receiver also marks the buff finished, so a caller can return right after this check.
	/// </summary>
	public bool IsDie()
	{
		if( _Receiver != null && _Receiver._IsDie )
		{
			_IsFinished = true;
			return true;
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// Leaves _ReceiveActor null when the receiver is not an Actor or when IsOnlyActor is
	/// overridden to return false.
	/// </summary>
	public virtual void Apply()
	{
		if( IsOnlyActor() )
		{
			_ReceiveActor = _Receiver as Actor;
		}
	}
	
	public virtual void UnApply()
	{
	}
	
	public virtual void ManualUpdate()
	{
	}
	
	/// <summary>
	/// Only the hero's input is restricted; for any other receiver this does nothing. By default it
	/// allows all input.
	/// </summary>
	protected void InputBlock( AllowInputType allowInputType = AllowInputType.All )
	{
		if ( _Receiver.IsHero() == true )
		{
			SingletonGameObjectBase<InputController>.Instance.SetAllowedInput( allowInputType );
		}
	}
	
	public virtual int SetValues( params object[] args )
	{
		return 0;
	}

	public virtual bool Merge( Buff newBuff )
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

		// Both event values are summed. If the sum exceeds the new buff's maximum, it is clamped
		// and the stack count stays the same; otherwise the count rises by one. For example, 10 +
		// 15 with a maximum of 20 gives 20 and leaves the count unchanged.
		float mergedDeltaValue = this._BuffValue + newBuff._BuffValue;
		int mergeCount = this._BuffOverlap._Count;

		if( newBuff._BuffOverlap._MaxValue < mergedDeltaValue )    // 최대수치
		{
			mergedDeltaValue = newBuff._BuffOverlap._MaxValue;
		}
		else
		{
			mergeCount++;
		}

		// Adopts the new buff's event object itself, so from here on both buffs share it and
		// timers continue from the new buff's values.
		this._buffEvent = newBuff.GetBuffEvent();
		this._buffEvent._BuffValue = mergedDeltaValue;
		this._buffEvent._BuffOverlap._Count = mergeCount;

		return true;
	}

	public void AddBuffTotalTime( float time )	// 기존 스킬 + 버프가 겹쳤을때 버프시간 늘려주는것
	{
		this._buffEvent._BuffTotalTime += time;
	}

	public void SetBuffTotalTime( float time ) // 버프 풀갱신
	{
		this._buffEvent._BuffTotalTime = time;
	}
}
