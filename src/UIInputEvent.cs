/*
 * Pairs a UI button with a pointer input event in a BaseEvent tagged CommonEventType.UIInputEvent.
 */
using UnityEngine;

public class UIInputEvent : BaseEvent
{
	public POINTER_INFO.INPUT_EVENT			_InputEvent;
	public UIButton							_targetButton;

	public UIInputEvent( UIButton targetButton, POINTER_INFO.INPUT_EVENT inputEvent )
	{
		_commonEventType = CommonEventType.UIInputEvent;
		_targetButton = targetButton;
		_InputEvent = inputEvent;
	}
}
