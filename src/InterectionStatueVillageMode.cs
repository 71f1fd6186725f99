/*
 * Keeps the base interaction state unchanged except that the camera switches to the statue
 * interaction mode.
 */
using UnityEngine;

public class InterectionStatueVillageMode : InterectionObjectVillageMode
{
	protected override void SetCameraMode()
	{
		SingletonBase<CameraManager>.Instance._mainCamera.ChangeMode(Constants.CameraModeState.StatueInterection, new object[0]);
	}
}
