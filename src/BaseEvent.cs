using UnityEngine;

/// <summary>
/// Root of every event; subclasses set _commonEventType in their constructors so receivers can
/// switch on it before casting.
/// </summary>
public class BaseEvent {
	// 공용 이벤트 형식
	public CommonEventType _commonEventType { get; protected set; }

	public BaseEvent()
	{
	}
}
