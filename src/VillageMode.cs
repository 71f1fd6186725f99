/*
 * Base village state: each LateUpdate counts the current touches and sends a frame with exactly
 * one or two touches to the matching virtual handler, which does nothing here. Frames with zero
 * touches, or with three or more, are ignored. Subclasses override the handlers, can call
 * TwoTouchCameraZoomProcess for pinch zoom, and inherit a Leave that resets the main camera mode
 * to None.
 */
using UnityEngine;

public class VillageMode : State<Object>
{
	public override void LateUpdate()
	{
		this.InputProcess();
	}

	protected void InputProcess()
	{
		switch (SingletonGameObjectBase<TouchManager>.Instance._touches.Count)
		{
		case 1:
			this.OneTouchInputProcess();
			break;
		case 2:
			this.TwoTouchInputProcess();
			break;
		}
	}

	protected virtual void OneTouchInputProcess()
	{
		
	}

	protected virtual void TwoTouchInputProcess()
	{

	}

	/// <summary>
	/// Reads touches 0 and 1 directly, so it must only be called when at least two touches exist,
	/// as they do in TwoTouchInputProcess.
	/// </summary>
	protected void TwoTouchCameraZoomProcess()
	{
		CameraZoomEvent e = new CameraZoomEvent(SingletonGameObjectBase<TouchManager>.Instance._touches[0]._prevPosition, SingletonGameObjectBase<TouchManager>.Instance._touches[1]._prevPosition, SingletonGameObjectBase<TouchManager>.Instance._touches[0]._currentPosition, SingletonGameObjectBase<TouchManager>.Instance._touches[1]._currentPosition);
		SingletonBase<CameraManager>.Instance._mainCamera.OnMessage(null, e);
	}

	public override void Leave()
	{
		SingletonBase<CameraManager>.Instance._mainCamera.ChangeMode(Constants.CameraModeState.None, new object[0]);
	}
}
