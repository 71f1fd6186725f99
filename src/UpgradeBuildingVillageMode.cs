/*
 * Runs the village state for building upgrades: Enter deactivates the hero and switches to the
 * upgrade camera, and Leave reactivates the hero without resetting the camera mode.
 */
using UnityEngine;

public class UpgradeBuildingVillageMode : VillageMode
{
	public override void Enter()
	{
		SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.SetActivity(false);
		SingletonBase<CameraManager>.Instance._mainCamera.ChangeMode(Constants.CameraModeState.BuildingUpgrade, new object[0]);
	}

	public override void Leave()
	{
		SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.SetActivity(true);
	}
}
