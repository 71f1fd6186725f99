/*
 * Runs the village state for interacting with a selected object. Enter deactivates the hero, stops
 * movement and input, switches the camera through the overridable SetCameraMode, and hides
 * transparent objects and nicknames. Leave restores input, transparent objects and nicknames, but
 * not hero activity or the camera mode, because it does not call base.Leave.
 */
using UnityEngine;

public class InterectionObjectVillageMode : VillageMode
{
	public override void Enter()
	{
		SingletonGameObjectBase<InputController>.Instance.DestroyMoveController();
		SingletonGameObjectBase<InputController>.Instance.SetAllowedInput(AllowInputType.None);
		SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.SetActivity(false);
		this.SetCameraMode();
		SingletonGameObjectBase<VillageManager>.Instance.SetVisibleTransparentObject(false);
		// Nicknames are toggled only when the village controller is a MyVillageController; any
		// other controller skips this step.
		VillageManager.MyVillageController myVillageController = SingletonGameObjectBase<VillageManager>.Instance._VillageController as VillageManager.MyVillageController;
		if (myVillageController != null)
		{
			myVillageController.VisibleNick(false);
		}
	}

	public override void Leave()
	{
		SingletonGameObjectBase<InputController>.Instance.SetAllowedInput(AllowInputType.All);
		SingletonGameObjectBase<VillageManager>.Instance.SetVisibleTransparentObject(true);
		VillageManager.MyVillageController myVillageController = SingletonGameObjectBase<VillageManager>.Instance._VillageController as VillageManager.MyVillageController;
		if (myVillageController != null)
		{
			myVillageController.VisibleNick(true);
		}
	}

	/// <summary>
	/// Subclasses override this to choose another camera mode while keeping the rest of Enter.
	/// </summary>
	protected virtual void SetCameraMode()
	{
		SingletonBase<CameraManager>.Instance._mainCamera.ChangeMode(Constants.CameraModeState.ObjectInterection, new object[0]);
	}
}
