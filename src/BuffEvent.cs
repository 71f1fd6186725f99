using UnityEngine;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using Constants;

//CLIENT_NEW_EVENT v2
public class BuffEventInfo
{
	/// <summary>
	/// 버프 효과를 주는 기본 코드
	/// </summary>
	public int						_MakeBaseCode;
	/// <summary>
	/// 버프 효과를 주는 버프 코드
	/// </summary>
	public int						_BuffCode;
	/// <summary>
	/// 버프 주기마다 유형
	/// </summary>
	public float					_BuffTickTime = 0.0f;
	/// <summary>
	/// 버프 설정 전체 시간
	/// </summary>
	public float					_BuffTotalTime;
	/// <summary>
	/// 버프 타켓 상태에 영향을 주는 값
	/// </summary>
	public float					_BuffValue;
	/// <summary>
	/// 영향을 줄 값 타입 ( EEventValueType )
	/// </summary>
	public BuffValueType			_BuffValueType;
	/// <summary>
	/// 타겟 영역을 설정하는 기준 ( EEventEventAreaType )
	/// </summary>
	public BuffAreaType				_BuffAreaType;
	/// <summary>
	/// 범위, 도달 거리
	/// </summary>
	public float					_BuffReach;
	/// <summary>
	/// 범위, 각도 값
	/// </summary>
	public float					_BuffAngle;
	/// <summary>
	/// 범위, 부채꼴 시작 각도
	/// </summary>
	public float					_BuffStartAngle;
	/// <summary>
	/// 범위, 파티클등 완성된 범위가 존재할 경우 범위 지정
	/// </summary>
	public float					_BuffScope;
	/// <summary>
	/// 타겟 팀 설정, 아군 / 적군
	/// </summary>
	public BuffTargrtType			_TargetType = BuffTargrtType.Enemy;
	/// <summary>
	/// 버퍼 종류
	/// </summary>
	public BuffSourceType			_SourceType;
	/// <summary>
	/// 타겟 선정 방식에 종속적일 수 있으나 기본적으로는 key Object
	/// </summary>
	public ObjectBase				_Owner;
	/// <summary>
	/// 타겟 Object
	/// </summary>
	public ObjectBase				_Target;
	/// <summary>
	/// 버프 지속시간 종료 후 다음에 올 버프 이벤트, Ex) 옷이 타다가 불이 붙는다, 아.. 이거 차운 물에 담궈지면 꺼지겠다.. 이런 느낌..
	/// </summary>
	public BuffEvent				_NextEvent;
	/// <summary>
	/// 타겟 포지션
	/// </summary>
	public Vector3?					_TargetPos = null;
	/// <summary>
	/// 버프 중첩 정보
	/// </summary>
	public BuffOverlap				_BuffOverlap = null;

	/// <summary>
	/// Only the base code is required up front; every other field keeps its initializer until the
	/// caller assigns it.
	/// </summary>
	public BuffEventInfo( int makeBaseCode ) { _MakeBaseCode = makeBaseCode; }
}

//CLIENT_NEW_EVENT v2
public class DamageEventInfo : BuffEventInfo
{
	/// <summary>
	/// 데미지 계산에서 defense 계산 대신 사용할 힘
	/// </summary>
	public float					_DownValue = 0.0f;
	/// <summary>
	/// Down 야률
	/// </summary>
	public ProgressDirection		_Direction = ProgressDirection.None;
	/// <summary>
	/// NextState 처리 방식
	/// </summary>
	public bool						_IsStateChange = true;
	/// <summary>
	/// 공격 사운드
	/// </summary>
	public int						_HitSoundPathKey = -1;
	/// <summary>
	/// 피격 이펙트 정보
	/// </summary>
	public string					_HitTypeName = string.Empty;
	/// <summary>
	/// 수식에 들어갈 값
	/// </summary>
	public float					_FomulaValue = 1.0f;
	/// <summary>
	/// 방어구 파괴력
	/// </summary>
	public float					_ArmorBreakPower = 0.0f;
	/// <summary>
	/// 일반 공격 min
	/// </summary>
	public float					_NormalAtkMin = 0.0f;
	/// <summary>
	/// 일반 공격 max
	/// </summary>
	public float					_NormalAtkMax = 0.0f;
	/// <summary>
	/// 스킬 데미지 추가 비율
	/// </summary>
	public float					_SkillAtkAddRatio = 0.0f;
	/// <summary>
	/// 크리 확률
	/// </summary>
	public float					_CriProbability = 0.0f;
	/// <summary>
	/// 크리 데미지 추가 비율
	/// </summary>
	public float					_CriAtkAddRatio = 0.0f;
	/// <summary>
	/// 방어력 무시
	/// </summary>
	public float					_IgnoreDefenseValue = 0.0f;
	/// <summary>
	/// 오브젝트 파괴 위력
	/// </summary>
	public int						_ObjectBreakPower = 0;

	/// <summary>
	/// Adds damage-formula inputs; DamageEvent(DamageEventInfo) copies each of them, so a new field
	/// here needs a matching copy there.
	/// </summary>
	public DamageEventInfo( int makeBaseCode ) : base( makeBaseCode ) { }
}

public class ProjDamageEventInfo : DamageEventInfo
{
	/// <summary> 투사체 타입 </summary>
	public Proj.Type							_ProjType = Proj.Type.Normal;

	/// <summary> 투사체 생명 방식 </summary>
	public Proj.LifeType						_ProjLifeType;

	/// <summary> 투사체 생명 횟수 ( count ) </summary>
	public int									_ProjLifeCount = 0;

	/// <summary> 투사체 생명 체력 ( life ) </summary>
	public float								_ProjLifeValue = 0.0f;

	/// <summary> 투사체 데미지 주기 </summary>
	public float								_ProjAtkTick = 0.0f;

	/// <summary> 투사체 이동속도 ( can none ) </summary>
	public float								_ProjSpeed = 0.0f;

	/// <summary> 투사체 명중 방식 ( 한 대상에게 여러 번 맞고, 한 대상에게 최소 어느 시간 간격을 두고 맞을 수 있도록 한다 )</summary>
	public Proj.HitType							_ProjHitType;

	public ProjDamageEventInfo( int makeBaseCode ) : base( makeBaseCode ) { }
}

/// <summary>
/// Stacking record shared by reference: BuffEvent copies pass the same instance, so _Count changes
/// are seen by every copy.
/// </summary>
public class BuffOverlap
{
	public BuffOverlapType					_Type = new BuffOverlapType();
	public BuffOverlapKey					_Key = new BuffOverlapKey();
	public float							_MaxValue = 0.0f;
	public int								_Count = 0;
	public System.Action					_DestroyAction = null;

	/// <summary>
	/// _Count starts at 1 because constructing the record stands for the first stack.
	/// </summary>
	public BuffOverlap( BuffOverlapType type, BuffOverlapKey key, float maxValue, System.Action destroyAction )
	{ _Type = type; _Key = key; _MaxValue = maxValue; _Count = 1; _DestroyAction = destroyAction; }
}

/// <summary>
/// 이벤트 정보에 쓰일 클래스
/// </summary>
public class BuffEvent : BaseEvent
{
	/// <summary>
	/// 버프 효과를 주는 기본 코드
	/// </summary>
	public int										_MakeBaseCode = 0;

	/// <summary>
	/// 버프 효과를 주는 버프 코드
	/// </summary>
	public int										_BuffCode = 0;

	/// <summary>
	/// 버프 주기마다 유형
	/// </summary>
	public float									_BuffTickTime = 0.0f;

	/// <summary>
	/// 버프 설정 전체 시간
	/// </summary>
	public float									_BuffTotalTime = 0.0f;

	/// <summary>
	/// 버프 타켓 상태에 영향을 주는 값
	/// </summary>
	public float									_BuffValue = 0.0f;

	/// <summary>
	/// 영향을 줄 값 타입 ( EEventValueType )
	/// </summary>
	public BuffValueType							_BuffValueType = BuffValueType.None;

	/// <summary>
	/// 타겟 영역을 설정하는 기준 ( EEventEventAreaType )
	/// </summary>
	public BuffAreaType								_BuffAreaType = BuffAreaType.Circle;

	/// <summary>
	/// 범위, 도달 거리
	/// </summary>
	public float									_BuffReach = 0.0f;

	/// <summary>
	/// 범위, 각도 값
	/// </summary>
	public float									_BuffAngle = 0.0f;

	/// <summary>
	/// 범위, 부채꼴 시작 각도
	/// </summary>
	public float									_BuffStartAngle = 0.0f;

	/// <summary>
	/// 범위, 파티클등 완성된 범위가 존재할 경우 범위 지정
	/// </summary>
	public float									_BuffScope = 0.0f;

	/// <summary>
	/// 타겟 팀 설정, 아군 / 적군
	/// </summary>
	public BuffTargrtType							_TargetType = BuffTargrtType.Enemy;

	/// <summary>
	/// 버퍼 종류
	/// </summary>
	public BuffSourceType							_SourceType = BuffSourceType.None;

	/// <summary>
	/// 타겟 선정 방식에 종속적일 수 있으나 기본적으로는 key Object
	/// </summary>
	public ObjectBase								_Owner = null;

	/// <summary>
	/// 타겟 Object
	/// </summary>
	public ObjectBase								_Target = null;

	/// <summary>
	/// 버프 이벤트 종류...
	/// </summary>
	public BuffEventType							_BuffEventType = BuffEventType.None;

	/// <summary>
	/// 버프 중첩
	/// </summary>
	public BuffOverlap								_BuffOverlap = null;

	/// <summary>
	/// 타겟의 포지션 ( none )
	/// </summary>
	public Vector3?									_TargetPos = null;

	/// <summary>
	/// 해당 버프 이벤트를 받았을 시 Invoke 되는 Passive Event 처리 여부 ( default = false )
	/// </summary>
	public bool										_DiscardPassiveInvoke = false;

	/// <summary>
	/// Plain buff event; _MakeBaseCode and _DiscardPassiveInvoke keep their field initializers, 0
	/// and false.
	/// </summary>
	public BuffEvent()
	{
		_commonEventType = CommonEventType.BuffEvent;
		_BuffEventType = BuffEventType.None;
		_BuffCode = 0;
		_BuffTickTime = 0.0f;
		_BuffTotalTime = 0.0f;
		_BuffValue = 0.0f;
		_BuffValueType = BuffValueType.None;
		_BuffAreaType = BuffAreaType.Circle;
		_BuffReach = 0.0f;
		_BuffAngle = 0.0f;
		_BuffStartAngle = 0.0f;
		_BuffScope = 0.0f;
		_TargetType = BuffTargrtType.Enemy;
		_SourceType = BuffSourceType.None;
		_Owner = null;
		_Target = null;
		_TargetPos = null;
		_BuffOverlap = null;
	}

	/// <summary>
	/// _BuffEventType is reset to None rather than taken from info; _NextEvent is not carried over.
	/// </summary>
	public BuffEvent( BuffEventInfo info )
	{
		_commonEventType = CommonEventType.BuffEvent;
		_BuffEventType = BuffEventType.None;
		_MakeBaseCode = info._MakeBaseCode;
		_BuffCode = info._BuffCode;
		_BuffTickTime = info._BuffTickTime;
		_BuffTotalTime = info._BuffTotalTime;
		_BuffValue = info._BuffValue;
		_BuffValueType = info._BuffValueType;
		_BuffAreaType = info._BuffAreaType;
		_BuffReach = info._BuffReach;
		_BuffAngle = info._BuffAngle;
		_BuffStartAngle = info._BuffStartAngle;
		_BuffScope = info._BuffScope;
		_TargetType = info._TargetType;
		_SourceType = info._SourceType;
		_Owner = info._Owner;
		_Target = info._Target;
		_TargetPos = info._TargetPos;
		_BuffOverlap = info._BuffOverlap;
	}

	/// <summary>
	/// Shallow copy: _Owner, _Target and _BuffOverlap stay shared with rhs. _DiscardPassiveInvoke
	/// is not copied and returns to false.
	/// </summary>
	public BuffEvent( BuffEvent rhs )
	{
		_commonEventType = CommonEventType.BuffEvent;
		_BuffEventType = BuffEventType.None;
		_MakeBaseCode = rhs._MakeBaseCode;
		_BuffCode = rhs._BuffCode;
		_BuffTickTime = rhs._BuffTickTime;
		_BuffTotalTime = rhs._BuffTotalTime;
		_BuffValue = rhs._BuffValue;
		_BuffValueType = rhs._BuffValueType;
		_BuffAreaType = rhs._BuffAreaType;
		_BuffReach = rhs._BuffReach;
		_BuffAngle = rhs._BuffAngle;
		_BuffStartAngle = rhs._BuffStartAngle;
		_BuffScope = rhs._BuffScope;
		_TargetType = rhs._TargetType;
		_SourceType = rhs._SourceType;
		_Owner = rhs._Owner;
		_Target = rhs._Target;
		_TargetPos = rhs._TargetPos;
		_BuffOverlap = rhs._BuffOverlap;
	}

	#region 멤버 함수

	/// <summary>
	/// Returns true when the buff code is a state-changing debuff; for a DamageEvent it also zeroes
	/// _DownValue in place. A null evt returns false.
	/// </summary>
	public static bool ClearChangeStateDebuff( BuffEvent evt )
	{
		bool removeHitAnimation = false;
		if( evt != null )
		{
			if( Buff.IsChangeStateDeBuff( evt._BuffCode ) )
			{
				removeHitAnimation = true;
			}

			DamageEvent dmgEvt = ( evt as DamageEvent );
			if( dmgEvt != null )
			{
				dmgEvt._DownValue = 0.0f;
			}
		}

		return removeHitAnimation;
	}

	public void SetCommonEventType( CommonEventType type )
	{
		this._commonEventType = type;
	}

	public virtual BuffEvent Clone()
	{
		return new BuffEvent( this );
	}

	// CLIENT_NEW_EVENT v2
	/// <summary>
	/// Buff 일 경우, 실제 버프 주체를 반환 ( 투사체가 실제 버프를 일으켰을 경우 )
	/// </summary>
	public ObjectBase GetRealOwner()
	{
		if( this._Owner == null )
		{
			return null;
		}

		// A projectile owner is resolved to its shooter. If the type flag is set but the cast
		// fails, the owner itself is returned.
		if( ( _Owner._ObjectType & Constants.ObjectType.Projectile ) != 0 )
		{
			Projectile proj = _Owner as Projectile;
			if( proj != null )
			{
				return proj._ShootingOwner;
			}
		}

		return _Owner;
	}

	public void InfoLog()
	{
		StringBuilder sb = new StringBuilder();
		// The enum cast only changes how the code prints; unknown codes print as the number.
		sb.Append( "Event Type : " + _BuffEventType + " , Code : " + (BuffCodes)_BuffCode + " , Tick : " + _BuffTickTime +" , TotalTime : " + _BuffTotalTime + " , "
					+ "Value : " + _BuffValue + " , ValueType : " + _BuffValueType + " , AreaType : "+ _BuffAreaType + " , "
					+ "Reach : "+ _BuffReach + " , Angle : " + _BuffAngle + " , StartAngle : " + _BuffStartAngle + " , Scope : " + _BuffScope + " , TargetType : " + _TargetType + " , "
					+ "SourceType : " + _SourceType );

		if( _Owner != null )
		{
			sb.Append( " , Owner : " + _Owner + " , ");
		}
		if( _Target != null )
		{
			sb.Append( " , Target : " + _Target + " , ");
		}
		if( _TargetPos.HasValue )
		{
			sb.Append( " , TargetPos : " + new Vector3( _TargetPos.Value.x, _TargetPos.Value.y, _TargetPos.Value.z ) + " , ");
		}
	}

	#endregion
}

/// <summary>
/// 네트워크 버프 이벤트
/// </summary>
public class NetBuffEvent : BuffEvent
{
	public int                         _OwnerUniqueCode;    // Owner의 고유 코드
	public int                         _TargetUniqueCode;   // Target 고유 코드

	public NetBuffEvent() {}
	/// <summary>
	/// A NetBuffEvent rhs passes on its stored codes. Otherwise rhs._Owner must not be null here,
	/// while a null target leaves _TargetUniqueCode at 0.
	/// </summary>
	public NetBuffEvent( BuffEvent rhs ) : base( rhs )
	{
		NetBuffEvent netRhs = rhs as NetBuffEvent;
		if( netRhs != null )
		{
			_OwnerUniqueCode = netRhs._OwnerUniqueCode;
			_TargetUniqueCode = netRhs._TargetUniqueCode;
			return;
		}

		_OwnerUniqueCode = _Owner._UniqueCode;
		if( _Target != null )
			_TargetUniqueCode = _Target._UniqueCode;
	}

	public override BuffEvent Clone()
	{
		return new NetBuffEvent( this );
	}

	/// <summary>
	/// Unique code 0 means unset, so those references stay as copied from this event. A lookup that
	/// finds nothing replaces them with whatever GetObject returns.
	/// </summary>
	public BuffEvent ConvertToBuffEvent()
	{
		BuffEvent ToRet = new BuffEvent( this );
		if( _TargetUniqueCode != 0 )
			ToRet._Target = ObjectManager.Instance.GetObject( _TargetUniqueCode );
		if( _OwnerUniqueCode != 0 )
			ToRet._Owner = ObjectManager.Instance.GetObject( _OwnerUniqueCode );

		return ToRet;
	}
}

public class DamageEvent : BuffEvent
{
	/// <summary>
	/// 데미지 계산에서 defense 계산 대신 사용할 힘
	/// </summary>
	public float									_DownValue = 0.0f;

	/// <summary>
	/// Down 야률
	/// </summary>
	public ProgressDirection						_Direction = ProgressDirection.None;

	/// <summary>
	/// 방어구 파괴력
	/// </summary>
	public float									_ArmorBreakPower = 0.0f;

	/// <summary>
	/// 피해 사운드 정보
	/// </summary>
	public int										_HitSoundPathKey = 0;

	/// <summary>
	/// 피격 이펙트 정보
	/// </summary>
	public string									_HitTypeName = string.Empty;

	/// <summary>
	/// 수식에 들어갈 값
	/// </summary>
	public float									_FomulaValue = 1.0f;

	/// <summary>
	/// 일반 공격 min
	/// </summary>
	public float									_NormalAtkMin = 0.0f;

	/// <summary>
	/// 일반 공격 max
	/// </summary>
	public float									_NormalAtkMax = 0.0f;

	/// <summary>
	/// 스킬 데미지 추가 비율
	/// </summary>
	public float									_SkillAtkAddRatio = 0.0f;

	/// <summary>
	/// 크리 확률
	/// </summary>
	public float									_CriProbability = 0.0f;

	/// <summary>
	/// 크리 데미지 추가 비율
	/// </summary>
	public float									_CriAtkAddRatio = 0.0f;

	/// <summary>
	/// 오브젝트 파괴 위력
	/// </summary>
	public int										_ObjectBreakPower = 0;

	/// <summary>
	/// 방어력 무시
	/// </summary>
	public float									_IgnoreDefenseValue = 0.0f;

	/// <summary>
	/// _BuffEventType is set after the base constructor reset it to None, which is how damage
	/// events are told apart.
	/// </summary>
	public DamageEvent()
	{
		_commonEventType = CommonEventType.BuffEvent;
		_BuffEventType = BuffEventType.Damage;

		_Direction = ProgressDirection.None;

		_DownValue = 0.0f;
		_ArmorBreakPower = 0.0f;
		_HitSoundPathKey = 0;
		_HitTypeName = string.Empty;
		_FomulaValue = 1.0f;

		_NormalAtkMin = 0.0f;
		_NormalAtkMax = 0.0f;
		_SkillAtkAddRatio = 0.0f;
		_CriProbability = 0.0f;
		_CriAtkAddRatio = 0.0f;
		_IgnoreDefenseValue = 0.0f;

		_ObjectBreakPower = 0;
	}

	public DamageEvent( DamageEvent rhs ) : base( rhs )
	{
		_commonEventType = CommonEventType.BuffEvent;
		_BuffEventType = BuffEventType.Damage;

		_Direction = rhs._Direction;

		_DownValue = rhs._DownValue;
		_ArmorBreakPower = rhs._ArmorBreakPower;
		_HitSoundPathKey = rhs._HitSoundPathKey;
		_HitTypeName = rhs._HitTypeName;
		_FomulaValue = rhs._FomulaValue;

		_NormalAtkMin = rhs._NormalAtkMin;
		_NormalAtkMax = rhs._NormalAtkMax;
		_SkillAtkAddRatio = rhs._SkillAtkAddRatio;
		_CriProbability = rhs._CriProbability;
		_CriAtkAddRatio = rhs._CriAtkAddRatio;
		_IgnoreDefenseValue = rhs._IgnoreDefenseValue;

		_ObjectBreakPower = rhs._ObjectBreakPower;
	}

	public DamageEvent( DamageEventInfo info ) : base( info )
	{
		_commonEventType = CommonEventType.BuffEvent;
		_BuffEventType = BuffEventType.Damage;

		_Direction = info._Direction;

		_DownValue = info._DownValue;
		_ArmorBreakPower = info._ArmorBreakPower;
		_HitSoundPathKey = info._HitSoundPathKey;
		_HitTypeName = info._HitTypeName;
		_FomulaValue = info._FomulaValue;

		_NormalAtkMin = info._NormalAtkMin;
		_NormalAtkMax = info._NormalAtkMax;
		_SkillAtkAddRatio = info._SkillAtkAddRatio;
		_CriProbability = info._CriProbability;
		_CriAtkAddRatio = info._CriAtkAddRatio;
		_IgnoreDefenseValue = info._IgnoreDefenseValue;

		_ObjectBreakPower = info._ObjectBreakPower;
	}

	/// <summary>
	/// Copies only the shared buff fields. _MakeBaseCode, _BuffStartAngle and _BuffOverlap are left
	/// as they were, and damage-only fields are untouched.
	/// </summary>
	public void SetData( BuffEvent buffEvt )
	{
		_BuffEventType = BuffEventType.Damage;

		_BuffCode = buffEvt._BuffCode;
		_BuffTickTime = buffEvt._BuffTickTime;
		_BuffTotalTime = buffEvt._BuffTotalTime;
		_BuffValue = buffEvt._BuffValue;
		_BuffValueType = buffEvt._BuffValueType;
		_BuffAreaType = buffEvt._BuffAreaType;
		_BuffReach = buffEvt._BuffReach;
		_BuffAngle = buffEvt._BuffAngle;
		_BuffScope = buffEvt._BuffScope;
		_TargetType = buffEvt._TargetType;
		_SourceType = buffEvt._SourceType;
		_Owner = buffEvt._Owner;
		_Target = buffEvt._Target;
		_TargetPos = buffEvt._TargetPos;
	}

	public override BuffEvent Clone()
	{
		return new DamageEvent( this );
	}
}


// 옵션에서 클라이언트가 데미지를 적용할지 안할지..
/// <summary>
/// 네트워크 데미지 이벤트
/// </summary>
public class NetDamageEvent : DamageEvent
{
	public int                         _OwnerUniqueCode;    // Owner의 고유 코드
	public int                         _TargetUniqueCode;   // Target 고유 코드

	/// <summary>
	/// Carries whether the receiving client should apply this damage, defaulting to true.
	/// </summary>
	public bool                        _ApplyDamage = true;                // 적용할지 안할지

	public NetDamageEvent() {}
	/// <summary>
	/// Same rule as NetBuffEvent: a NetDamageEvent rhs passes on its codes and apply flag; otherwise
	/// the owner is required and a missing target leaves its code at 0.
	/// </summary>
	public NetDamageEvent( DamageEvent rhs ) : base( rhs )
	{
		NetDamageEvent netRhs = rhs as NetDamageEvent;
		if( netRhs != null )
		{
			_OwnerUniqueCode = netRhs._OwnerUniqueCode;
			_TargetUniqueCode = netRhs._TargetUniqueCode;
			_ApplyDamage = netRhs._ApplyDamage;
			return;
		}

		_OwnerUniqueCode = _Owner._UniqueCode;
		if( _Target != null )
			_TargetUniqueCode = _Target._UniqueCode;
	}

	public override BuffEvent Clone()
	{
		return new NetDamageEvent( this );
	}

	/// <summary>
	/// Result is a plain DamageEvent, so _ApplyDamage and the unique codes are dropped.
	/// </summary>
	public DamageEvent ConvertToDamageEvent()
	{
		DamageEvent ToRet = new DamageEvent( this );
		if( _TargetUniqueCode != 0 )
			ToRet._Target = ObjectManager.Instance.GetObject( _TargetUniqueCode );
		if( _OwnerUniqueCode != 0 )
			ToRet._Owner = ObjectManager.Instance.GetObject( _OwnerUniqueCode );

		return ToRet;
	}
}

/// <summary>
/// 투사체 이벤트에 관한 정보
/// </summary>
public class ProjDamageEvent : DamageEvent
{
	/// <summary> 투사체 타입 </summary>
	public Proj.Type							_ProjType = Proj.Type.Normal;

	/// <summary> 투사체 생명 방식 </summary>
	public Proj.LifeType						_ProjLifeType = Proj.LifeType.None;

	/// <summary> 투사체 생명 횟수 ( count ) </summary>
	public int									_ProjLifeCount = 0;

	/// <summary> 투사체 생명 체력 ( life ) </summary>
	public float								_ProjLifeValue = 0.0f;

	/// <summary> 투사체 데미지 주기 </summary>
	public float								_ProjAtkTick = 0.0f;

	/// <summary> 투사체 이동속도 ( can none ) </summary>
	public float								_ProjSpeed = 0.0f;

	/// <summary> 투사체 명중 방식 ( 한 대상에게 여러 번 맞고, 한 대상에게 최소 어느 시간 간격을 두고 맞을 수 있도록 한다 )</summary>
	public Proj.HitType							_ProjHitType = Proj.HitType.Once;

	/// <summary>
	/// _ProjType and _ProjLifeType keep their field initializers, Normal and None.
	/// </summary>
	public ProjDamageEvent()
	{
		_commonEventType = CommonEventType.BuffEvent;
		_BuffEventType = BuffEventType.ProjectileDamage;

		_ProjLifeCount = 0;
		_ProjLifeValue = 0.0f;
		_ProjAtkTick = 0.0f;
		_ProjSpeed = 0.0f;
		_ProjHitType = Proj.HitType.Once;
	}

	public ProjDamageEvent( ProjDamageEvent rhs ) : base( rhs )
	{
		_commonEventType = CommonEventType.BuffEvent;
		_BuffEventType = BuffEventType.ProjectileDamage;

		_ProjType = rhs._ProjType;
		_ProjLifeType = rhs._ProjLifeType;
		_ProjLifeCount = rhs._ProjLifeCount;
		_ProjLifeValue = rhs._ProjLifeValue;
		_ProjAtkTick = rhs._ProjAtkTick;
		_ProjSpeed = rhs._ProjSpeed;
		_ProjHitType = rhs._ProjHitType;
	}

	public ProjDamageEvent( ProjDamageEventInfo info ) : base( info )
	{
		_commonEventType = CommonEventType.BuffEvent;
		_BuffEventType = BuffEventType.ProjectileDamage;

		_ProjType = info._ProjType;
		_ProjLifeType = info._ProjLifeType;
		_ProjLifeCount = info._ProjLifeCount;
		_ProjLifeValue = info._ProjLifeValue;
		_ProjAtkTick = info._ProjAtkTick;
		_ProjSpeed = info._ProjSpeed;
		_ProjHitType = info._ProjHitType;
	}

	public override BuffEvent Clone()
	{
		return new ProjDamageEvent( this );
	}
}

/// <summary>
/// 애니메이션 이벤트에 관한 정보
/// </summary>
public class AnimationEvent : BaseEvent
{
	public string								_AniName;
	public AnimationEventType					_AniEventType;
	public int									_KeyIndex;
	public string								_KeyName;
	public float								_KeyValue;

	/// <summary>
	/// Three overloads each fill only one key field: index, name or value. The others stay at their
	/// defaults.
	/// </summary>
	public AnimationEvent( string aniName, AnimationEventType aniEventType, int keyIndex )
	{
		_commonEventType = CommonEventType.AnimationEvent;
		_AniName = aniName;
		_AniEventType = aniEventType;
		_KeyIndex = keyIndex;
	}
	public AnimationEvent( string aniName, AnimationEventType aniEventType, string keyName )
	{
		_commonEventType = CommonEventType.AnimationEvent;
		_AniName = aniName;
		_AniEventType = aniEventType;
		_KeyName = keyName;
	}
	public AnimationEvent( string aniName, AnimationEventType aniEventType, float keyValue )
	{
		_commonEventType = CommonEventType.AnimationEvent;
		_AniName = aniName;
		_AniEventType = aniEventType;
		_KeyValue = keyValue;
	}
}

/// <summary>
/// 이동 이벤트에 관한 정보
/// </summary>
public class MoveEvent : BaseEvent
{
	public MoveEventType						_moveEventType;

	public MoveEvent( MoveEventType eventType )
	{
		_commonEventType = CommonEventType.MoveEvent;
		_moveEventType = eventType;
	}
}

/// <summary>
/// 입력 이벤트에 관한 정보
/// </summary>
public class InputActionEvnet : BaseEvent
{
	public int							_actionCode = -1;

	public InputActionEvnet( int actionCode )
	{
		_commonEventType = CommonEventType.InputActionEvent;
		_actionCode = actionCode;
	}
}

/// <summary>
/// 터치 이동 이벤트에 관한 정보
/// </summary>
public class TouchMoveEvent : BaseEvent
{
	public object							_TouchMoveValue;
	public TouchMoveType					_TouchMoveType;

	public TouchMoveEvent( object touchMoveValue, TouchMoveType touchMoveType )
	{
		_commonEventType = CommonEventType.TouchMoveEvent;
		_TouchMoveType = touchMoveType;
		_TouchMoveValue = touchMoveValue;
	}
}

/// <summary>
/// 오브젝트 생성에 관한 이벤트 정보
/// </summary>
public class SpawnObjectEvent : BaseEvent
{
	public ObjectBase							_Obj;

	public SpawnObjectEvent( ObjectBase obj )
	{
		_commonEventType = CommonEventType.SpawnObject;
		_Obj = obj;
	}
}

/// <summary>
/// 몬스터 사망 이벤트
/// </summary>
public class MonsterDieEvent : BaseEvent
{
	public int									_objectCode;

	public MonsterDieEvent( int objectCode )
	{
		_commonEventType = CommonEventType.MonsterDie;
		_objectCode = objectCode;
	}
}

/// <summary>
/// 트리거 충돌 이벤트 정보
/// </summary>
public class ColliderTriggeredEvent : BaseEvent
{
    public ColliderTriggerState					_ColliderTriggerState;
    public Collider								_triggeredCollider;

	public ColliderTriggeredEvent( ColliderTriggerState collierTriggerState, Collider triggeredCollider )
	{
		_commonEventType = CommonEventType.ColliderTriggered;
		_ColliderTriggerState = collierTriggerState;
		_triggeredCollider = triggeredCollider;
	}
}

/// <summary>
/// 오브젝트를 찾는 이벤트 정보
/// </summary>
public class FindObjectEvent : BaseEvent
{
	public ObjectBase							_Obj;

	public FindObjectEvent( ObjectBase obj )
	{
		_commonEventType = CommonEventType.FindObject;
		_Obj = obj;
	}
}

/// <summary>
/// UIContainer를 찾는 이벤트 정보
/// </summary>
public class FindUIContainerEvent : BaseEvent
{
	public UIContainerBase						_uiCon;

	public FindUIContainerEvent( UIContainerBase uiCon )
	{
		_commonEventType = CommonEventType.FindUIContainer;
		_uiCon = uiCon;
	}
}

/// <summary>
/// 퀘스트를 주는 이벤트 정보
/// </summary>
public class GiveQuestEvent : BaseEvent
{
	public int		_QuestSeq;

	public GiveQuestEvent( int questSeq )
	{
		_commonEventType = CommonEventType.GiveQuestEvent;
		_QuestSeq = questSeq;
	}
}

/// <summary>
/// 퀘스트를 승낙하는 이벤트 정보
/// </summary>
public class ConfirmQuestEvent : BaseEvent
{
	public int		_QuestSeq;

	public ConfirmQuestEvent( int questSeq )
	{
		_commonEventType = CommonEventType.ConfirmQuestEvent;
		_QuestSeq = questSeq;
	}
}

/// <summary>
/// 퀘스트를 완료하는 이벤트 정보
/// </summary>
public class CompleteQuestEvent : BaseEvent
{
	public int		_QuestSeq;

	public CompleteQuestEvent( int questSeq )
	{
		_commonEventType = CommonEventType.CompleteQuestEvent;
		_QuestSeq = questSeq;
	}
}

/// <summary>
/// 스테이지 입장하는 이벤트 정보
/// </summary>
public class EnterStageEvent : BaseEvent
{
	public int		_StageCode;

	public EnterStageEvent( int stageCode )
	{
		_commonEventType = CommonEventType.EnterStageEvent;
		_StageCode = stageCode;
	}
}

/// <summary>
/// 스테이지를 떠난 이벤트 정보
/// </summary>
public class LeaveStageEvent : BaseEvent
{
	public int		_StageCode;

	public LeaveStageEvent( int stageCode )
	{
		_commonEventType = CommonEventType.LeaveStageEvent;
		_StageCode = stageCode;
	}
}

/// <summary>
/// UIContainer 를 만들라는 이벤트 정보
/// </summary>
public class CreateUIContainerEvent : BaseEvent
{
	public UIContainerBase						_UIContainer;

	public CreateUIContainerEvent( UIContainerBase uiContainer )
	{
		_commonEventType = CommonEventType.CreateUIContainer;
		_UIContainer = uiContainer;
	}
}

/// <summary>
/// UIContainer 를 파괴하라는 이벤트 정보
/// </summary>
public class DestroyUIContainerEvent : BaseEvent
{
	public string					_UIContainerName;

	public DestroyUIContainerEvent( string uiContainerName )
	{
		_commonEventType = CommonEventType.DestroyUIContainer;
		_UIContainerName = uiContainerName;
	}
}

/// <summary>
/// 스테이지 단계를 변경하는 이벤트 베이스
/// </summary>
public class StageCommandBase : BaseEvent
{
	public StageCommandType						_StageCommandType	{ get; protected set; }

	public StageCommandBase( StageCommandType stageCommandType )
	{
		_commonEventType	= CommonEventType.StageCommand;
		_StageCommandType	= stageCommandType;
	}
}

/// <summary>
/// Stage 에게 Pause, Play, Menu 등의 행동을 요청합니다.
/// </summary>
public class StageCommandEvent : StageCommandBase
{
	public int									_ToUID		{ get; protected set; }

	public StageCommandEvent( int toUID, StageCommandType stageCommandType ) : base( stageCommandType )
	{
		_ToUID				= toUID;
	}
}

/// <summary>
/// Stage가 완료됨을 통지합니다.
/// </summary>
public class StageCompleteEvent : StageCommandBase
{
	public int									_StageCode	{ get; protected set; }

	public StageCompleteEvent( int _stageCode, StageCommandType stageCommandType ) : base( stageCommandType )
	{
		_StageCode			= _stageCode;
	}
}

/// <summary>
/// 퀘스트를 초기화 하라는 이벤트 정보
/// </summary>
public class InitQuestEvent : BaseEvent
{
	public InitQuestEvent()
	{
		_commonEventType = CommonEventType.InitQuest;
	}
}

/// <summary>
/// 퀘스트 트리거 발동 이벤트 정보
/// </summary>
public class StartQuestTriggerEvent : BaseEvent
{
	public StartQuestTriggerEvent()
	{
		_commonEventType = CommonEventType.StartQuestTrigger;
	}
}

/// <summary>
/// 대화 이벤트 정보
/// </summary>
public class TalkEvent : BaseEvent
{
	public Actor				_Actor				{ get; protected set; }

	public TalkEvent( Actor actor )
	{
		_commonEventType = CommonEventType.Talk;
		_Actor		= actor;
	}
}

public class AppriseDamagedEvent : BaseEvent
{
	// 주체가 누군가요?
	public ObjectBase			_Attacker			{ get; protected set; }

	public AppriseDamagedEvent( ObjectBase attacker )
	{
		_commonEventType = CommonEventType.AppriseDamagedEvent;
		_Attacker		= attacker;
	}
}

/// <summary>
/// 퀘스트 보상 이벤트 정보
/// </summary>
public class RewardQuestEvent : BaseEvent
{
	private ProtectedInt		_questSeq = new ProtectedInt();

	/// <summary>
	/// The quest number is kept inside ProtectedInt and read and written only through this
	/// property.
	/// </summary>
	public int					_QuestSeq { get{ return _questSeq._Value; } protected set{ _questSeq._Value = value; } }

	public RewardQuestEvent( int questSeq )
	{
		_commonEventType = CommonEventType.RewardQuestEvent;
		_QuestSeq = questSeq;
	}
}

/// <summary>
/// 퀘스트 스킵 이벤트 정보
/// </summary>
public class SkipQuestEvent : BaseEvent
{
	public int		_QuestSeq			{ get; protected set; }

	public SkipQuestEvent( int questSeq )
	{
		_commonEventType = CommonEventType.SkipQuestEvent;
		_QuestSeq = questSeq;
	}
}

public class ItemDecomposeEvent : BaseEvent
{
	public ItemProtocol.DecomposeResultType			_ResultType		{ get; protected set; }
	public List<int>								_ItemCodeList	{ get; protected set; }

	/// <summary>
	/// A missing "disassemble_result" leaves _ResultType at its default and _ItemCodeList null.
	/// Receivers must handle both.
	/// </summary>
	public ItemDecomposeEvent( Dictionary<string, object> data )
	{
		_commonEventType = CommonEventType.DecomposeItem;

		if( !data.ContainsKey( "disassemble_result" ) )
			return;

		_ResultType = (ItemProtocol.DecomposeResultType)System.Convert.ToInt32( data[ "disassemble_result" ] );

		if( data.ContainsKey( "item_remove" ) )
		{
			ArrayList list = null;
			// A value that is not an ArrayList also leaves the list null, not empty.
			list = data[ "item_remove" ] as ArrayList;
			if( null == list )
				return;

			_ItemCodeList = new List<int>();
			int heroSeq = CharacterManager.Instance._HeroSeq;
			for( int i = 0; i < list.Count; i++ )
			{
				if( null == list[ i ] )
					continue;

				// Entries are serials looked up in the hero's inventory, and unknown ones are
				// skipped. The list can therefore be shorter than the payload.
				ItemBase item = ItemManager.Instance.GetItem( heroSeq, list[ i ].ToString() );
				if( null == item )
					continue;

				_ItemCodeList.Add( item._ItemCode );
			}
		}
	}
}

public class ModeInfinityEventBase : BaseEvent
{
	public ModeInfinityEventType				_ModeInfinityType	= ModeInfinityEventType.None;

	public ModeInfinityEventBase()
	{
		_commonEventType = CommonEventType.ModeInfinityEvent;
	}
}

public class ModeInfinityResultEvent : ModeInfinityEventBase
{
	public ModeInfinityResultEvent()
	{
		_ModeInfinityType = ModeInfinityEventType.Result;
	}
}

public class PvpEventBase : BaseEvent
{
	public PvpEventType		_PvpEventType = PvpEventType.None;

	public PvpEventBase()
	{
		_commonEventType = CommonEventType.PvpEvent;
	}
}

public class PvpResultEvent : PvpEventBase
{
	public PvpResultEvent()
	{
		_PvpEventType = PvpEventType.Result;
	}
}

public class ObjectInterectionEvent : BaseEvent
{
	public Constants.InterectionEventType					_InterectionEventType	{ get; protected set; }
	public List<Constants.InterectionType>					_InterectionTypes		{ get; protected set; }

	public ObjectInterectionEvent( Constants.InterectionEventType interectionEventType, List<Constants.InterectionType> interectionTypes )
	{
		_commonEventType			= CommonEventType.ObjectInterectionEvent;
		_InterectionEventType		= interectionEventType;
		// Copies the list so later changes to the caller's list do not reach this event. A null
		// argument gives an empty list.
		_InterectionTypes			= new List<Constants.InterectionType>();

		// ref 이므로 일단 복사에서 난감해지긴 했는데, 어차피 깊은복사 하면 메모리 소비도 엄청날게 뻔해서 이름 리스트만.. 정돈 인정해주겠어 ㅠㅠㅠㅠㅠ
		if( interectionTypes != null )
		{
			for( int i = 0; i < interectionTypes.Count; ++i )
			{
				_InterectionTypes.Add( interectionTypes[i] );
			}
		}
	}
}
