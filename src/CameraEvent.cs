using UnityEngine;

/// <summary>
/// 카메라 이벤트 Move (이전 마우스(터치)의 위치 - 현재 마우스(터치)의 위치).
/// </summary>
public class CameraMoveEvent : CameraEventBase
{
	public Vector2 _deltaForce { get; private set; }

	/// <summary>
	/// The deltaTime argument is accepted but not stored; only the raw screen delta reaches
	/// consumers.
	/// </summary>
	public CameraMoveEvent(Vector2 deltaPosition, float deltaTime)
	{
		_cameraEventType = CameraEventType.Move;

		_deltaForce = deltaPosition;
	}
}

/// <summary>
/// 카메라 이벤트 StartMoving 카메라 무브 시작 이벤트.
/// </summary>
public class CameraStartMoving : CameraEventBase
{
	public CameraStartMoving()
	{
		_cameraEventType = CameraEventType.StartMoving;
	}
}

/// <summary>
/// 카메라 이벤트 Zoom (이전 마우스(터치) - 현재 마우스(터치)) + 드래그인지 클릭인지 구분.
/// </summary>
public class CameraZoomEvent : CameraEventBase
{
	public float _deltaZoom { get; private set; }
	
	public CameraZoomEvent(Vector2 prevPosition1, Vector2 prevPosition2, Vector2 currentPosition1, Vector2 currentPosition2)
	{
		_cameraEventType = CameraEventType.Zoom;
		
		// Squared distances avoid a square root, so the delta is in squared pixels: fingers moving
		// from 100 to 110 apart gives 12100 - 10000 = 2100, not 10.
		float preV = Vector2.SqrMagnitude(prevPosition1 - prevPosition2);
		float nextV = Vector2.SqrMagnitude(currentPosition1 - currentPosition2);
		
		// Positive means the fingers spread apart, negative means they pinched together.
		_deltaZoom = nextV - preV;
	}
	
	/// <summary>
	/// Takes an already computed zoom delta, for sources without two touch points.
	/// </summary>
	public CameraZoomEvent(float deltaZoom)
	{
		_cameraEventType = CameraEventType.Zoom;
		
		_deltaZoom = deltaZoom;
	}
}

/// <summary>
/// 정해진 카메라 연출을 처리하하는 것을 처리한다.
/// </summary>
public class CameraDirectionEvent : CameraEventBase
{
	/// <summary>
	/// 값 변경 연출의 종류
	/// </summary>
	public enum DirectionType
	{
		/// <summary>
		/// 없음.
		/// </summary>
		None = 0,
		/// <summary>
		/// 위치 이동
		/// </summary>
		Position,
		/// <summary>
		/// 회전
		/// </summary>
		Rotation,
		/// <summary>
		/// 특정 타겟을 바라보기
		/// </summary>
		LookTo,
		/// <summary>
		/// 애니메이션 재생
		/// </summary>
		PlayAnimation,
	}

	/// <summary>
	/// 목표 지옛 타입
	/// </summary>
	public enum TargetType
	{
		/// <summary>
		/// 대상 오브젝트
		/// </summary>
		TargetObject = 0,
		/// <summary>
		/// 대상 벡터
		/// </summary>
		TargetVector,
		/// <summary>
		/// 없음
		/// </summary>
		None,
	}

	/// <summary>
	/// 대상 정보 .
	/// </summary>
	public class TargetInfo
	{
		public TargetInfo(TargetType targetType, Transform targetObject, Vector3 targetVector)
		{
			_TargetType = targetType;
			_TargetObject = targetObject;
			_TargetVector = targetVector;
		}

		public TargetType _TargetType { get; protected set; }
		public Transform _TargetObject { get; protected set; }
		public Vector3 _TargetVector { get; protected set; }
		
		/// <summary>
		/// The base type always yields the zero vector, so a plain TargetInfo carries data but no
		/// usable target.
		/// </summary>
		public virtual Vector3 GetTargetValue()
		{
			return new Vector3(0f, 0f, 0f);
		}
	}

	/// <summary>
	/// 대상 정보, 위치 델타
	/// </summary>
	public class PositionTargetInfo : TargetInfo
	{
		public PositionTargetInfo(TargetType targetType, Transform targetObject, Vector3 targetVector) 
			: base(targetType, targetObject, targetVector) { }

		public override Vector3 GetTargetValue()
		{
			switch (_TargetType)
			{
				case TargetType.TargetObject:
					// A destroyed or unset target falls through to the zero vector rather than
					// throwing.
					if (_TargetObject != null)
					{
						return _TargetObject.transform.position;
					}
					break;
				case TargetType.TargetVector:
					return _TargetVector;
				default:
					break;
			}

			// Reached for TargetType.None and for a missing target object; callers cannot tell
			// this apart from a real origin target.
			return new Vector3(0f, 0f, 0f);
		}
	}

	/// <summary>
	/// 대상 정보, 회전 델타
	/// </summary>
	public class RotationTargetInfo : TargetInfo
	{
		public RotationTargetInfo(TargetType targetType, Transform targetObject, Vector3 targetVector)
			: base(targetType, targetObject, targetVector) { }

		public override Vector3 GetTargetValue()
		{
			switch (_TargetType)
			{
				case TargetType.TargetObject:
					if (_TargetObject != null)
					{
						// Returns Euler angles in degrees, so the same rotation may come back with
						// different component values than were set.
						return _TargetObject.transform.rotation.eulerAngles;
					}
					break;
				case TargetType.TargetVector:
					return _TargetVector;
				default:
					break;
			}

			return new Vector3(0f, 0f, 0f);
		}
	}

	/// <summary>
	/// 대상 정보, 타겟을 바라보는 각도 필요.
	/// </summary>
	public class LookToTargetInfo : TargetInfo
	{
		public LookToTargetInfo(TargetType targetType, Transform targetObject, Vector3 targetVector)
			: base(targetType, targetObject, targetVector) { }

		public override Vector3 GetTargetValue()
		{
			switch (_TargetType)
			{
				case TargetType.TargetObject:
					if (_TargetObject != null)
					{
						// Returns the target's position, not an angle; turning it into a look
						// direction is left to the consumer.
						return _TargetObject.transform.position;
					}
					break;
				case TargetType.TargetVector:
					return _TargetVector;
				default:
					break;
			}

			return new Vector3(0f, 0f, 0f);
		}
	}

	/// <summary>
	/// 값 변경 정보
	/// </summary>
	[System.Serializable]
	public class ChangeValueInfo
	{
		/// <summary>
		/// 속도 기반 인지(true : speed, false : second)
		/// </summary>
		public bool _IsSpeedBase;
		/// <summary>
		/// 값
		/// </summary>
		public float _Value;

		/// <summary>
		/// moveValueType true means value is a speed, false means it is a duration in seconds.
		/// </summary>
		public ChangeValueInfo(bool moveValueType, float value)
		{
			_IsSpeedBase = moveValueType;
			_Value = value;
		}
	}

	/// <summary>
	/// 연출 타입.
	/// </summary>
	public DirectionType _DirectionType;

	/// <summary>
	/// 대상 정보.
	/// </summary>
	public TargetInfo _TargetInfo;

	/// <summary>
	/// 값 변화 정보
	/// </summary>
	public ChangeValueInfo _MoveValueInfo;

	/// <summary>
	/// 지연시간
	/// </summary>
	public float _DelayTime;

	/// <summary>
	/// Ease타입
	/// </summary>
	public Holoville.HOTween.EaseType _EasingType;

	/// <summary>
	/// Only meaningful for PlayAnimation; defaults to 0 for the other direction types.
	/// </summary>
	public int _animaitionKey;
	
	public CameraDirectionEvent(DirectionType directionType, TargetInfo targetInfo, ChangeValueInfo moveValueInfo, float delayTime, Holoville.HOTween.EaseType easingType, int animationKey = 0)
	{
		_cameraEventType = CameraEventType.Direction;

		_DirectionType = directionType;

		_TargetInfo = targetInfo;

		_MoveValueInfo = moveValueInfo;

		_DelayTime = delayTime;

		_EasingType = easingType;

		_animaitionKey = animationKey;
	}
}

/// <summary>
/// 카메라 이벤트 DirectionEnd.
/// </summary>
public class CameraDirectionEndEvent : CameraEventBase
{
	public CameraDirectionEndEvent()
	{
		_cameraEventType = CameraEventType.DirectionEnd;
	}
}
